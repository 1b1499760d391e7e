/*
 * Thin wrappers over PlayerPrefs. Reads return the given default for an unset key, and each write
 * is saved at once with PlayerPrefs.Save.
 */
using UnityEngine;

// The player's saved values.
public static class LPlayerUtils
{
    public static int GetInt(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public static string GetString(string key, string def)
    {
        return PlayerPrefs.GetString(key, def);
    }

    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
