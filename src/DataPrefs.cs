/*
 * Passes each key straight to Unity PlayerPrefs, giving the same IData calls as DataFiles but
 * backed by player preferences.
 */
using UnityEngine;

public class DataPrefs : IData
{
    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
