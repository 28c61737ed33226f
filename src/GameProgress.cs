using UnityEngine;

/// <summary>
/// The level results, kept in playerData, so UserPreferences.Save stores them.
/// </summary>
public class GameProgress
{
    public ModeProgress GetProgress(GameMode mode)
    {
        PlayerData playerData = Singleton<UserPreferences>.instance.playerData;
        ModeProgress modeProgress = playerData.progress.Find(progress => progress.mode == mode);
        if (modeProgress == null)
        {
            modeProgress = new ModeProgress { mode = mode };
            playerData.progress.Add(modeProgress);
        }
        return modeProgress;
    }

    /// <summary>
    /// Keeps the best stars of the level.
    /// </summary>
    public void SetProgress(GameMode mode, int levelId, int stars)
    {
        ModeProgress modeProgress = GetProgress(mode);
        LevelProgress level = modeProgress.GetLevelStatus(levelId);
        if (!modeProgress.levels.Contains(level))
            modeProgress.levels.Add(level);
        level.levelScore = Mathf.Max(level.levelScore, stars);
    }
}
