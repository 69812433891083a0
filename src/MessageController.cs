/*
 * Modal message panel reachable through a static field. Awake stores this instance and hides the
 * panel. Show sets the text and rewires the submit and cancel buttons for each call.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;
using UnityEngine.Events;

public class MessageController : MonoBehaviour
{
    #region Var
    public static MessageController instance;
    public GameObject panel;
    public Text message_txt;
    public Button submit_btn, cancel_btn;
    #endregion

    private void Awake()
    {
        instance = this;
        Hide();
    }

    public void Show(string _message, UnityAction _submitAction, bool _allowHideSubmit = true, UnityAction _cancelAction = null)
    {
        panel.SetActive(true);
        message_txt.text = _message;
        // Clearing the listeners keeps actions from earlier messages from firing on this submit.
        submit_btn.onClick.RemoveAllListeners();
        // When _allowHideSubmit is false, submit runs its action but leaves the panel open.
        if(_allowHideSubmit)
        submit_btn.onClick.AddListener(Hide);
        submit_btn.onClick.AddListener(_submitAction);

        // Passing no cancel action hides the cancel button entirely. When one is given, it runs
        // before the panel hides.
        if (_cancelAction == null)
        {
            cancel_btn.gameObject.SetActive(false);
        }
        else
        {
            cancel_btn.gameObject.SetActive(true);
            cancel_btn.onClick.RemoveAllListeners();
            cancel_btn.onClick.AddListener(_cancelAction);
            cancel_btn.onClick.AddListener(Hide);
        }
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
