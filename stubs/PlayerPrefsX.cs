// Stand-in for PlayerPrefsX: int arrays kept in PlayerPrefs as comma-separated text.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        return stored.Length == 0 ? new int[0] : stored.Split(',').Select(int.Parse).ToArray();
    }

    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }
}
