/*
 * Each SetInt saves PlayerPrefs at once instead of leaving the write pending.
 */
using UnityEngine;

// Device-wide saved flags (0 when unset).
public static class LocalRecord
{
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
