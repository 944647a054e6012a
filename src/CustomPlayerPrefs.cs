/*
 * Thin wrappers over PlayerPrefs that add bool and DateTime values. Bools are stored as the ints 1
 * and 0; dates are stored as the string form of DateTime.ToBinary.
 */
using System;
using UnityEngine;

public static class CustomPlayerPrefs
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Only a stored 1 reads as true; a stored 2, for example, reads false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value, bool wait_till_save = false)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        // With the flag set, the save to disk happens now instead of waiting for a later
        // PlayerPrefs.Save.
        if (wait_till_save)
            PlayerPrefs.Save();
    }

    public static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        // A stored string that is not a whole number throws.
        return PlayerPrefs.HasKey(key) ? DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key))) : defaultValue;
    }

    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.ToBinary().ToString());
    }
}
