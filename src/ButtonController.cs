/*
 * Makes sure the object has a Button and routes its clicks through a coroutine. The coroutine
 * plays sfx, waits delay seconds of real time, then invokes onClick, or logs the object's name if
 * onClick is null.
 */
using System.Collections;
using System.Collections.Generic;
using Dalsaza;
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour
{
    public UnityAction onClick;
    public Button btn;
    public Dalsaza.SpecialData.Sound.SFx sfx;
    public float delay = 0.5f;

    public void OnEnable() {
        btn = GetComponent<Button>();
        if (btn == null)
        {
            btn=gameObject.AddComponent<Button>();
        }
            
        // Listeners are cleared on every enable so that re-enabling the object does not add a
        // second click handler.
        btn.onClick.RemoveAllListeners();
        // The coroutine runs on GameManager.Instance, so it keeps going even if this object is
        // deactivated during the delay.
        btn.onClick.AddListener(()=> {GameManager.Instance.StartCoroutine(Click());});
    }

    public IEnumerator Click()
    {
        print("Click");
        SoundController.Instance.Play(sfx);
        // Real time is used so that a timeScale of 0 does not hold up the click.
        yield return new WaitForSecondsRealtime(delay);
        if (onClick!=null)
        {
            onClick.Invoke();
        }
        else
            print("Null Action "+name);
    }

}
