/*
 * Keeps each key as its own text file in Application.persistentDataPath, and all three members go
 * through the same path builder.
 */
using UnityEngine;
using System.IO;

public class DataFiles : IData
{
    private string GetDataSavePathForKey(string _key){
        return Path.Combine(Application.persistentDataPath, _key + ".txt");
    }

    public bool HasKey(string key)
    {
        return File.Exists( GetDataSavePathForKey( key ) );
    }

    public string GetString(string key)
    {
        // ReadAllText throws when the file is missing, so check HasKey first.
        return  File.ReadAllText( GetDataSavePathForKey( key ) );
    }

    public void SetString(string key, string value)
    {
        File.WriteAllText( GetDataSavePathForKey( key ), value );
    }
}
