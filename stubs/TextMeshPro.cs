// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI and RTL TextMesh Pro's RTLTMPro.RTLTextMeshPro
// (the Unity text packages are not available here): a text component that only keeps its `text`.
// Nothing is laid out or drawn; the host reads `text` to show what the screen would say.

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour { public string text; }
}

namespace RTLTMPro
{
    /// Keeps the string as given (no shaping).
    public class RTLTextMeshPro : TMPro.TextMeshProUGUI { }
}
