// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): ints, floats and strings
// by key, in memory; kept in a JSON file when the host names one (Engine.PrefsFile), written when
// the game goes to the background (paused) and when it quits. A key holds one value of one type:
// reading it as another type gives the default.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store = new Store();
        private static string file;

        public static void SetInt(string key, int value) { DeleteKey(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); store.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); store.strings[key] = value ?? ""; }

        public static int GetInt(string key, int defaultValue = 0) =>
            store.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            store.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            store.strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static bool HasKey(string key) =>
            store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }

        /// Engine only: forgets everything, then uses file (null: none) and loads it when it exists.
        internal static void Reset(string path)
        {
            store = new Store();
            file = path;
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            try
            {
                store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store();
                store.ints ??= new Dictionary<string, int>();
                store.floats ??= new Dictionary<string, float>();
                store.strings ??= new Dictionary<string, string>();
            }
            catch (Exception e)
            {
                store = new Store();
                Debug.LogWarning($"PlayerPrefs: cannot read {file}: {e.Message}");
            }
        }

        /// Engine only: writes the file if one is set.
        internal static void Flush()
        {
            if (string.IsNullOrEmpty(file)) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = file + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(store, Formatting.Indented));
            File.Move(tmp, file, true);
        }
    }
}
