/// <summary>
/// The level fields shared by all levels, filled by JsonUtility from the mode's levels file.
/// </summary>
[System.Serializable]
public class LevelData
{
    public int absoluteLevelId;
    public int worldId;
}
