/*
 * Each method passes straight to Unity's PlayerPrefs under the same key, so these values are
 * shared with any other PlayerPrefs use; a missing int reads as 0, and Save writes pending changes
 * to disk.
 */
using UnityEngine;

/// <summary>
/// The game's saved key-value store over PlayerPrefs. A missing string reads as "".
/// </summary>
public class MyStateManager
{
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key, "");
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
