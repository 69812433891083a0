// Stand-in for Unity's inspector and editor attributes (UnityEngine.SerializeField, Header, Space,
// Range, HideInInspector, TextArea, CreateAssetMenu, ContextMenu, NonReorderable): the engine and
// its editor are not available here. Instantiate copies [SerializeField] fields; the host reads
// ContextMenuAttribute.menuItem to run `menu NAME ITEM`; the others are accepted and dropped.
using System;

namespace UnityEngine
{
    /// Base of the attributes that change how a field shows in the inspector.
    public abstract class PropertyAttribute : Attribute { }

    public sealed class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public sealed class NonReorderableAttribute : PropertyAttribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : PropertyAttribute { }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class TextAreaAttribute : PropertyAttribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName, fileName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenuAttribute : Attribute
    {
        public readonly string menuItem;
        public ContextMenuAttribute(string itemName) { menuItem = itemName; }
    }
}
