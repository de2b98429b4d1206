using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps one value a key, as a JSON file in the persistent data folder. A key never saved reads as the
/// default given.
/// </summary>
public static class SerializationManager
{
    public static void SaveFile(string key, object value)
    {
        File.WriteAllText(FilePath(key), JsonConvert.SerializeObject(value));
    }

    /// <summary>
    /// A key never saved reads as true.
    /// </summary>
    public static bool ReadFileBool(string key)
    {
        return ReadFileBool(key, true);
    }

    public static bool ReadFileBool(string key, bool defaultValue)
    {
        return ReadFile(key, defaultValue);
    }

    public static int ReadFileInt(string key, int defaultValue)
    {
        return ReadFile(key, defaultValue);
    }

    /// <summary>
    /// The saved value comes back as the default's type.
    /// </summary>
    public static object ReadFileObject(string key, object defaultValue)
    {
        return Read(key, defaultValue.GetType(), defaultValue);
    }

    public static T ReadFile<T>(string key, T defaultValue)
    {
        return (T)Read(key, typeof(T), defaultValue);
    }

    private static object Read(string key, Type type, object defaultValue)
    {
        string path = FilePath(key);
        return File.Exists(path) ? JsonConvert.DeserializeObject(File.ReadAllText(path), type) : defaultValue;
    }

    private static string FilePath(string key)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        return Path.Combine(Application.persistentDataPath, key + ".json");
    }
}
