[System.Serializable]
public class LevelProgress
{
    public int levelId;
    /// <summary>
    /// The best stars won; 0 for a level never won.
    /// </summary>
    public int levelScore;
}
