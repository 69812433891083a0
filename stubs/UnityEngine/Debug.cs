// Stand-in for Unity's UnityEngine.Debug and Resources (engine not available here). Debug writes one
// line to Engine.Log: "message", "Warning: message", "Error: message", "Exception: Type: message".
// Resources.Load returns what the host put under that path (Engine.PutResource).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Engine.Log?.Invoke(Text(message));

        public static void LogWarning(object message) => Engine.Log?.Invoke("Warning: " + Text(message));

        public static void LogError(object message) => Engine.Log?.Invoke("Error: " + Text(message));

        public static void LogException(Exception exception) => Engine.LogException(exception, null);
    }

    public static class Resources
    {
        /// The asset put under path; for a component type, that component of the prefab put there.
        public static T Load<T>(string path) where T : Object
        {
            if (!Engine.resources.TryGetValue(path, out Object asset)) return null;
            if (asset is T found) return found;
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go is null) return null;
            if (typeof(T) == typeof(GameObject)) return go as T;
            return go.GetComponent<T>();
        }
    }
}
