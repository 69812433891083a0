using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One item on the map: its levels and the delayed button that runs its action.
/// </summary>
public class MapItemShower : MonoBehaviour
{
    public LevelsData level;
    public ButtonController button;

    public void Show(bool _show, UnityAction _action)
    {
        gameObject.SetActive(_show);
        button.onClick = _action;
    }

    public void MouseDown()
    {
        transform.localScale = Vector3.one * 0.9f;
    }

    public void MouseUp()
    {
        transform.localScale = Vector3.one;
    }
}
