/*
 * Wraps a pooled food sprite: Born activates it, sets its sprite and snaps it under a slot
 * transform, and Hide deactivates it.
 */
using UnityEngine;

public class FoodItemController : MonoBehaviour
{
    public SpriteRenderer sr;

    internal void Born(Sprite _sprite, Transform _pos)
    {
        gameObject.SetActive(true);
        UpdateData(_sprite);
        UpdatePos(_pos);
    }

    public void UpdatePos(Transform _pos)
    {
        // Resets the local transform so the food sits exactly on the new parent point at unit
        // scale.
        transform.parent = _pos;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
    }

    public void UpdateData(Sprite _sprite)
    {
        sr.sprite = _sprite;
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
