// Replacement for the PlayerPrefsUtility helper script: only the list members the game calls,
// written from its callers. A list is kept as a JSON array string in PlayerPrefs.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsUtility
{
    public static void SaveList<T>(string key, List<T> list)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(list));
    }

    // A key never saved gives an empty list.
    public static List<T> LoadList<T>(string key)
    {
        return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<List<T>>(PlayerPrefs.GetString(key)) : new List<T>();
    }
}
