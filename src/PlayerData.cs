/*
 * The save contents that UserPreferences reads and writes as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
    public int money;
    public int levelsCompleted;
    public bool adsDisabled_IAP;
    public List<ModeProgress> progress = new List<ModeProgress>();
}
