using System.IO;
using UnityEngine;

/// <summary>
/// The player's saved data, read from persistentDataPath when made.
/// </summary>
public class UserPreferences
{
    public PlayerData playerData;

    private static string FilePath => Path.Combine(Application.persistentDataPath, "playerData.json");

    public UserPreferences()
    {
        playerData = File.Exists(FilePath) ? JsonUtility.FromJson<PlayerData>(File.ReadAllText(FilePath)) : new PlayerData();
    }

    public void Save() => File.WriteAllText(FilePath, JsonUtility.ToJson(playerData));
}
