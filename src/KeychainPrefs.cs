using UnityEngine;

/// <summary>
/// The game's saved whole numbers, kept in PlayerPrefs: once saved, or when the game quits (the
/// engine saves its prefs then), they survive a restart.
/// </summary>
public static class KeychainPrefs
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes the prefs out at once, for values that must not be lost (credited currency). There is
    /// no batching of saves here, so this is the same as Save.
    /// </summary>
    public static void SaveEvenIfInBatch()
    {
        PlayerPrefs.Save();
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
