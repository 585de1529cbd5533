using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the saved progress in gameData and keeps it in one JSON file under
/// Application.persistentDataPath.
/// </summary>
public static class DataManager
{
    public static GameData gameData;

    const string fileName = "gameData.json";

    // Missing or null entries in an older file keep their defaults instead of clearing them.
    static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        NullValueHandling = NullValueHandling.Ignore
    };

    static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, fileName); }
    }

    public static void CreateData()
    {
        if (gameData == null) gameData = new GameData();
    }

    public static void LoadData()
    {
        if (!File.Exists(FilePath)) return;
        gameData = JsonConvert.DeserializeObject<GameData>(File.ReadAllText(FilePath), settings) ?? new GameData();
    }

    public static void SaveData()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(gameData, Formatting.Indented));
    }

    public static void ClearData()
    {
        if (File.Exists(FilePath)) File.Delete(FilePath);
        gameData = new GameData();
    }
}
