// Stand-in for Unity's UnityEngine.Application, SystemInfo and UnityEngine.SceneManagement (engine
// not available here): always a playing player, never the editor; one scene whose name the host may
// set; a device id stable on this machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

        /// Asks the player to quit: OnApplicationQuit runs and PlayerPrefs are written (Engine.Quit).
        public static void Quit() { Engine.Quit(); }

        /// Would open the address in the browser; here it is only logged.
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class SystemInfo
    {
        private static string id;

        /// A hex id stable on this machine and user (from the machine and user names). Host/test use:
        /// the environment variable DEVICE_ID, when set, overrides it.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("DEVICE_ID");
                if (!string.IsNullOrEmpty(env)) return env;
                if (id == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return id;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => true;
    }

    public static class SceneManager
    {
        private static string activeName = "Main";

        public static Scene GetActiveScene() => new Scene { name = activeName };

        /// Sets the active scene's name and says so ("LoadScene NAME"); the scene itself is the
        /// host's, so nothing else is loaded.
        public static void LoadScene(string sceneName)
        {
            activeName = sceneName;
            Debug.Log("LoadScene " + sceneName);
        }

        /// Host-only: names the scene the host built (default "Main"), without a log line.
        public static void SetActiveSceneName(string sceneName) { activeName = sceneName; }
    }
}
