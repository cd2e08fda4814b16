// Replacement for the PlayerPrefsX helper script: only the members the game calls, written from
// its callers. Values go through PlayerPrefs: bools as ints, longs as strings (full 64 bits) and
// arrays as strings of invariant-culture values separated by '|'.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    const char Sep = '|';

    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, 0) != 0 : defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static long GetLong(string key, long defaultValue)
    {
        return PlayerPrefs.HasKey(key) ? long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture) : defaultValue;
    }

    public static void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        return GetArray(key, defaultValue, defaultSize,
            s => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
    }

    public static void SetFloatArray(string key, float[] array)
    {
        SetArray(key, array, v => v.ToString("R", CultureInfo.InvariantCulture));
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        return GetArray(key, defaultValue, defaultSize,
            s => int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture));
    }

    public static void SetIntArray(string key, int[] array)
    {
        SetArray(key, array, v => v.ToString(CultureInfo.InvariantCulture));
    }

    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        return GetArray(key, defaultValue, defaultSize, s => s == "1");
    }

    public static void SetBoolArray(string key, bool[] array)
    {
        SetArray(key, array, v => v ? "1" : "0");
    }

    // A key never saved gives defaultSize copies of defaultValue; a saved key gives the array at its
    // saved length, empty included.
    static T[] GetArray<T>(string key, T defaultValue, int defaultSize, Func<string, T> parse)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string text = PlayerPrefs.GetString(key, "");
            return text.Length == 0 ? new T[0] : Array.ConvertAll(text.Split(Sep), s => parse(s));
        }
        T[] result = new T[defaultSize];
        for (int i = 0; i < result.Length; i++) result[i] = defaultValue;
        return result;
    }

    static void SetArray<T>(string key, T[] array, Func<T, string> format)
    {
        PlayerPrefs.SetString(key, string.Join(Sep.ToString(), Array.ConvertAll(array, v => format(v))));
    }
}
