using System;
using System.Globalization;
using UnityEngine;

namespace GUI.DevPackage
{
    /// <summary>
    /// Bool and date values kept in PlayerPrefs under exactly the given key (bools as 0/1 ints,
    /// dates as DateTime.ToBinary strings).
    /// </summary>
    public static class GUIPlayerPrefs
    {
        public static bool GetBool(string key, bool def)
        {
            return PlayerPrefs.GetInt(key, def ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static DateTime GetDate(string key, DateTime def)
        {
            long binary;
            if (long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out binary))
                return DateTime.FromBinary(binary);
            return def;
        }

        public static void SetDate(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
        }
    }
}
