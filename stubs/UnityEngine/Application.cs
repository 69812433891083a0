// Stand-in for Unity's UnityEngine.Application, SystemInfo and UnityEngine.SceneManagement (engine
// not available here): always a playing player, never the editor; one scene, named "Main" until
// LoadScene names another; a device id stable on this machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        public static bool isPlaying => true;
    }

    public static class SystemInfo
    {
        /// A hex id from the machine and user names.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string activeName = "Main";

        public static Scene GetActiveScene() => new Scene { name = activeName };

        /// Only names the active scene and says so ("LoadScene NAME"): the scene is the host's.
        public static void LoadScene(string sceneName)
        {
            activeName = sceneName;
            Debug.Log("LoadScene " + sceneName);
        }

        /// Engine.Reset: back to the host's scene, without a log line.
        internal static void SetActiveSceneName(string sceneName) { activeName = sceneName; }
    }
}
