// Stand-in for Code Stage's Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes and
// CodeStage.AntiCheat.Storage; the Unity asset is not available here). The obscured types are plain
// value wrappers: the value is stored as it is, not encrypted. Each converts implicitly to and from
// its primitive, so arithmetic, comparisons, switch, indexing and casts go through the primitive's
// own operators (ObscuredUInt arithmetic is unsigned and wraps, e.g. 3 - 5 gives 4294967294).
// ToString prints the value. ObscuredPrefs keeps its values in UnityEngine.PlayerPrefs, stored
// plainly: int, float and string as themselves, uint as its decimal string, bool as the int 1 or 0.

using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>An int kept plainly.</summary>
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] private int value;

        public ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>A uint kept plainly; arithmetic is the uint one (unchecked, wraps).</summary>
    [Serializable]
    public struct ObscuredUInt
    {
        [SerializeField] private uint value;

        public ObscuredUInt(uint value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredUInt(uint value)
        {
            return new ObscuredUInt(value);
        }

        public static implicit operator uint(ObscuredUInt obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>A float kept plainly.</summary>
    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField] private float value;

        public ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>A bool kept plainly.</summary>
    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField] private bool value;

        public ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}

namespace CodeStage.AntiCheat.Storage
{
    /// <summary>
    /// Saved values over UnityEngine.PlayerPrefs, unencrypted. A missing key, or a uint key whose
    /// saved string is not a uint, gives the default.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        /// <summary>Reads the uint saved by SetUInt (its decimal string).</summary>
        public static uint GetUInt(string key, uint defaultValue = 0)
        {
            if (!PlayerPrefs.HasKey(key))
                return defaultValue;
            uint value;
            if (uint.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.None, CultureInfo.InvariantCulture, out value))
                return value;
            return defaultValue;
        }

        /// <summary>Saves a uint as its decimal string (PlayerPrefs has no unsigned type).</summary>
        public static void SetUInt(string key, uint value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
