// Stand-in for the game service's saved games in the cloud: one string per save name, kept in a
// file under persistentDataPath (apart from PlayerPrefs, as the cloud is apart from the device).
using System;
using System.IO;
using UnityEngine;

public static class CloudSave
{
    static string FilePath(string saveName)
    {
        return Path.Combine(Application.persistentDataPath, "cloud-" + saveName + ".json");
    }

    public static void Write(string saveName, string data)
    {
        File.WriteAllText(FilePath(saveName), data);
        Console.WriteLine("Game service: saved game " + saveName + " written");
    }

    /// <summary>Empty when nothing was saved.</summary>
    public static string Read(string saveName)
    {
        return File.Exists(FilePath(saveName)) ? File.ReadAllText(FilePath(saveName)) : string.Empty;
    }
}
