using RTLTMPro;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled reward icon that flies from a start point to a target over time seconds, scaling by
/// scaleCurve, then runs its callback and hides itself.
/// </summary>
public class Move : MonoBehaviour, Dalsaza.Tool.ObjectPool.ObjectPoolInterface
{
    public Image sr;
    public RTLTextMeshPro txt;
    public AnimationCurve scaleCurve;
    public float time = 5;
    private Vector3 start, target, scale;
    private Action endAction;
    private float CashTime;

    private void LateUpdate()
    {
        Movement();
    }

    private void Movement()
    {
        transform.position = Vector3.Lerp(start, target, CashTime / time);
        transform.localScale = scale * scaleCurve.Evaluate(CashTime / time);
        // The callback fires once the last frame's time reaches time; Hide stops LateUpdate, so it
        // does not fire again.
        if (CashTime >= time)
        {
            // The base scale is put back, so the next Born starts from it.
            transform.localScale = scale;
            endAction.Invoke();
            Hide();
        }
        CashTime += Time.deltaTime;
    }

    public void Born(Vector2 _start, Vector2 _target, int _value, Sprite _sr, Action _action)
    {
        gameObject.SetActive(true);
        // A single unit shows no label; any other value shows as "+N", e.g. 5 gives "+5".
        if (_value == 1)
        {
            txt.text = string.Empty;
        }
        else
        {
            txt.text = "+" + _value;
        }
        sr.sprite = _sr;
        // Captures the current scale as the base the curve multiplies; a finished flight has put
        // it back.
        scale = transform.localScale;
        transform.position = start = _start;
        target = _target;
        endAction = _action;
        CashTime = 0;
    }

    public bool GetState() { return gameObject.activeSelf; }
    public void Hide() { gameObject.SetActive(false); }
}
