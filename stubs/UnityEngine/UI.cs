// Stand-in for Unity's uGUI components (UnityEngine.UI.Button, Image, Text; engine not available
// here): state only, nothing is drawn. Button.OnPointerClick() is a host-only entry: it is what the
// UI event system would call when the button is tapped.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        /// Host-only: a tap on the button. Runs onClick only while the button's object is active in
        /// the hierarchy, the component enabled and the button interactable.
        public void OnPointerClick()
        {
            if (gameObject.activeInHierarchy && enabled && interactable)
                onClick.Invoke();
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        private float _fillAmount = 1f;

        /// 0..1 (set values are clamped).
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }

        /// No layout here, so nothing to do.
        public void SetNativeSize() { }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
