// Stand-in for the PlayerPrefsX helper: bools and bool arrays kept in PlayerPrefs.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    /// <summary>An empty array for a key never set.</summary>
    public static bool[] GetBoolArray(string key) => PlayerPrefs.GetString(key).Select(c => c == '1').ToArray();

    public static void SetBoolArray(string key, bool[] value) => PlayerPrefs.SetString(key, string.Concat(value.Select(b => b ? '1' : '0')));

    public static bool GetBool(string key) => PlayerPrefs.GetInt(key) == 1;

    public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
}
