using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels of a mode come from Resources/Levels/&lt;mode&gt;.json, ordered by absoluteLevelId.
/// </summary>
public static class GameplayeHelper
{
    private const int MONEY_PER_STAR = 100;

    [System.Serializable]
    private class LevelsFile
    {
        public List<LevelDataKillingSpreeMode> levels;
    }

    private static List<LevelDataKillingSpreeMode> GetLevels(GameMode mode) =>
        JsonUtility.FromJson<LevelsFile>(Resources.Load<TextAsset>("Levels/" + mode).text).levels;

    public static void InitializeGameData(GameMode mode, int levelId) =>
        InitializeGameData(mode, GetLevels(mode).Find(level => level.absoluteLevelId == levelId));

    public static void InitializeGameData(GameMode mode, LevelData levelData) =>
        Singleton<Globals>.instance.gameData = new SinglePlayerGameData { Mode = mode, LevelData = levelData };

    /// <summary>
    /// Null after the last level.
    /// </summary>
    public static LevelData GetNextLevel(SinglePlayerGameData gameData) =>
        GetLevels(gameData.Mode).Find(level => level.absoluteLevelId == gameData.LevelData.absoluteLevelId + 1);

    /// <summary>
    /// The first level of a world opens with the world's panel. The levels are those of the chosen mode.
    /// </summary>
    public static bool NeedShowPapers(LevelData levelData) =>
        !GetLevels(Singleton<Globals>.instance.gameData.Mode).Exists(level => level.worldId == levelData.worldId && level.absoluteLevelId < levelData.absoluteLevelId);

    /// <summary>
    /// Only stars above the level's stored score earn money.
    /// </summary>
    public static int GetWonMoney(int levelScore, int stars) => Mathf.Max(0, stars - levelScore) * MONEY_PER_STAR;
}
