// Stand-in for Unity's UnityEngine.Debug and Resources (engine not available here). Debug writes one
// line to Engine.Log: "message", "Warning: message", "Error: message". Resources.Load returns what
// the host put under that path (Engine.PutResource).
namespace UnityEngine
{
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Engine.Log?.Invoke(Text(message));

        public static void LogWarning(object message) => Engine.Log?.Invoke("Warning: " + Text(message));

        public static void LogError(object message) => Engine.Log?.Invoke("Error: " + Text(message));
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            Engine.resources.TryGetValue(path, out Object asset) ? asset as T : null;
    }
}
