/*
 * Stores one mode's results, one entry per level.
 */
using System.Collections.Generic;

[System.Serializable]
public class ModeProgress
{
    public GameMode mode;
    public List<LevelProgress> levels = new List<LevelProgress>();

    /// <summary>
    /// An unknown id gets a new LevelProgress that is not added to the list;
    /// GameProgress.SetProgress adds it.
    /// </summary>
    public LevelProgress GetLevelStatus(int levelId) => levels.Find(level => level.levelId == levelId) ?? new LevelProgress { levelId = levelId };
}
