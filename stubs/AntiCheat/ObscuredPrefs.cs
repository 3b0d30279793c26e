// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes).
// This is a plain stand-in written for this project: there is no encryption. Every value is kept plainly in
// UnityEngine.PlayerPrefs under the same key, so a value written here can also be read through PlayerPrefs
// (ints, floats and strings keep their own PlayerPrefs type; doubles, bools and byte arrays are stored as strings).
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string TRUE_TEXT = "True";
        private const string FALSE_TEXT = "False";

        // int

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        // float

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        // double (a round-trip string in the invariant culture)

        public static void SetDouble(string key, double value)
        {
            PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static double GetDouble(string key)
        {
            return GetDouble(key, 0d);
        }

        public static double GetDouble(string key, double defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }

            double value;
            if (double.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            return defaultValue;
        }

        // bool ("True" / "False")

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetString(key, value ? TRUE_TEXT : FALSE_TEXT);
        }

        public static bool GetBool(string key)
        {
            return GetBool(key, false);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }

            string text = PlayerPrefs.GetString(key, string.Empty);
            if (text == TRUE_TEXT)
            {
                return true;
            }
            if (text == FALSE_TEXT)
            {
                return false;
            }

            return defaultValue;
        }

        // string (stored as it is)

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        // byte[] (base64)

        public static void SetByteArray(string key, byte[] value)
        {
            PlayerPrefs.SetString(key, Convert.ToBase64String(value ?? new byte[0]));
        }

        /// <summary>
        /// The stored bytes, or an empty array when the key is missing or does not hold base64 text.
        /// </summary>
        public static byte[] GetByteArray(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return new byte[0];
            }

            try
            {
                return Convert.FromBase64String(PlayerPrefs.GetString(key, string.Empty));
            }
            catch (FormatException)
            {
                Debug.LogWarning("ObscuredPrefs: the value under " + key + " is not a byte array.");
                return new byte[0];
            }
        }

        // keys

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// Deletes every pref, as all of them live in PlayerPrefs.
        /// </summary>
        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
