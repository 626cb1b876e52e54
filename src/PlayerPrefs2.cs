using UnityEngine;

/// <summary>
/// Bools and arrays on top of PlayerPrefs. A bool is stored as 1 or 0, an array as its values
/// joined by commas; a missing key gives the default, or size copies of it for an array.
/// </summary>
public static class PlayerPrefs2
{
    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int[] GetIntArray(string key, int defaultValue, int size)
    {
        int[] values = new int[size];
        string[] saved = PlayerPrefs.GetString(key, "").Split(',');
        for (int i = 0; i < size; i++)
        {
            values[i] = PlayerPrefs.HasKey(key) && i < saved.Length ? int.Parse(saved[i]) : defaultValue;
        }
        return values;
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }

    public static bool[] GetBoolArray(string key, bool defaultValue, int size)
    {
        int[] saved = GetIntArray(key, defaultValue ? 1 : 0, size);
        bool[] values = new bool[size];
        for (int i = 0; i < size; i++)
        {
            values[i] = saved[i] == 1;
        }
        return values;
    }

    public static void SetBoolArray(string key, bool[] values)
    {
        int[] ints = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            ints[i] = values[i] ? 1 : 0;
        }
        SetIntArray(key, ints);
    }
}
