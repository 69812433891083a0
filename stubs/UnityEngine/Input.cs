// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase (engine not available here): the
// touches are the ones the host queued with Engine.Touch; each is reported during one frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static List<Touch> current = new List<Touch>(), queued = new List<Touch>();

        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];

        internal static void Reset()
        {
            current = new List<Touch>();
            queued = new List<Touch>();
        }

        /// Start of a frame: the queued touches become this frame's.
        internal static void BeginFrame()
        {
            current = queued;
            queued = new List<Touch>();
        }

        internal static void EndFrame() => current = new List<Touch>();
    }
}
