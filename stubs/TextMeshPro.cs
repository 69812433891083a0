// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI and RTL TextMesh Pro's RTLTMPro.RTLTextMeshPro
// (the Unity text packages are not available here): a text component that only keeps its `text`.
// Nothing is laid out or drawn; the host reads `text` to show what the screen would say.

namespace TMPro
{
    /// <summary>UI text component: holds the string it would display.</summary>
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace RTLTMPro
{
    /// <summary>Right-to-left text component. The stand-in keeps the string as given (no shaping).</summary>
    public class RTLTextMeshPro : TMPro.TextMeshProUGUI
    {
    }
}
