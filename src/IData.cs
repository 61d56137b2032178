/*
 * String key-value storage that DataFiles and DataPrefs both implement.
 */
using UnityEngine;

public interface IData {
    bool HasKey(string key);
    string GetString(string key);
    void SetString(string key, string value);
}
