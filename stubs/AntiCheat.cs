// Stand-in for Code Stage's Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes and
// CodeStage.AntiCheat.Storage; the Unity asset is not available here). The obscured types are plain
// value wrappers: the value is stored as it is, not encrypted. Each converts implicitly to and from
// its primitive, so arithmetic, comparisons, switch, indexing and casts go through the primitive's
// own operators (ObscuredUInt arithmetic is unsigned and wraps, e.g. 3 - 5 gives 4294967294).
// ToString prints the value. ObscuredPrefs keeps its values in UnityEngine.PlayerPrefs, stored
// plainly: float and string as themselves, uint as its decimal string.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private int value;
        public static implicit operator ObscuredInt(int value) => new ObscuredInt { value = value };
        public static implicit operator int(ObscuredInt obscured) => obscured.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredUInt
    {
        private uint value;
        public static implicit operator ObscuredUInt(uint value) => new ObscuredUInt { value = value };
        public static implicit operator uint(ObscuredUInt obscured) => obscured.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredFloat
    {
        private float value;
        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat { value = value };
        public static implicit operator float(ObscuredFloat obscured) => obscured.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredBool
    {
        private bool value;
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool { value = value };
        public static implicit operator bool(ObscuredBool obscured) => obscured.value;
    }
}

namespace CodeStage.AntiCheat.Storage
{
    /// Saved values over UnityEngine.PlayerPrefs, unencrypted.
    public static class ObscuredPrefs
    {
        public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static float GetFloat(string key, float defaultValue = 0f) => PlayerPrefs.GetFloat(key, defaultValue);
        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);

        /// The uint saved by SetUInt; defaultValue when the key is missing or not a uint string.
        public static uint GetUInt(string key, uint defaultValue = 0) =>
            PlayerPrefs.HasKey(key) && uint.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.None, CultureInfo.InvariantCulture, out uint value)
                ? value : defaultValue;

        /// As its decimal string (PlayerPrefs has no unsigned type).
        public static void SetUInt(string key, uint value) => PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }
}
