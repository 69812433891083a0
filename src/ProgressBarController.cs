/*
 * Shows progress from a 0–1 value: SetValue either sets a clip angle on a Fill_360 material or
 * resizes a Vertical sprite within the limit range, and it can also swap to a matching sprite.
 * OnValidate previews cashValue from the inspector, and in play mode it first passes the sprite's
 * texture rectangle to the Fill_360 material.
 */
using UnityEngine;

public class ProgressBarController : MonoBehaviour
{
    public enum Type
    {
        Fill_360 = 0,
        Vertical
    }

    public Type type;
    public SpriteRenderer progress;
    public Vector2 limit = new Vector2(0, 1);
    public bool x = true, y = true;
    private float cash;
    public Vector3 defaultScale;

    [Header("-> Sprite")]
    public bool changeSprite;
    public SpriteRenderer sr;
    public Sprite[] sprites;
    public float step;
    /// <summary>
    /// -1 means the sprite count is not cached yet; the first sprite change fills it.
    /// </summary>
    private int length = -1;


    [Header("-> Test")]
    [Range(0, 1)] public float cashValue;

    private void OnValidate()
    {
        if (progress == null | !gameObject.activeSelf) return;

        switch (type)
        {
            case Type.Fill_360:
                if (!Application.isPlaying) return;

                var rect = progress.sprite.textureRect;
                // The sprite's rectangle within its texture, normalised to the 0–1 range.
                Vector4 data = new Vector4(rect.x / progress.sprite.texture.width,
                                                                rect.y / progress.sprite.texture.height,
                                                                rect.width / progress.sprite.texture.width,
                                                                rect.height / progress.sprite.texture.height);
                progress.material.SetVector("_SpriteData", data);
                break;
            case Type.Vertical:
                break;
        }

        SetValue(cashValue);
    }

    public void SetValue(float _Value)
    {
        // Maps the value into the limit range: with limit (0.2, 1), a value of 0.5 gives 0.6.
        cash = _Value * (limit.y - limit.x) + limit.x;
        if (x) defaultScale.x = cash;
        if (y) defaultScale.y = cash;

        switch (type)
        {
            case Type.Fill_360:
                // The clip angle shrinks as the value grows, so 0.25 gives 270 degrees.
                if (Application.isPlaying) progress.material.SetFloat("_ClipAngle", (1 - _Value) * 360);
                break;
            case Type.Vertical:
                progress.size = defaultScale;
                break;
        }

        if (changeSprite)
        {
            if (length == -1) length = sprites.Length;
            step = 1f / length;
            // With four sprites the step is 0.25, so 0.6 picks index 2; Min keeps a value of 1 on
            // the last sprite instead of index 4.
            sr.sprite = sprites[Mathf.Min((int)(_Value / step), length - 1)];
        }
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
