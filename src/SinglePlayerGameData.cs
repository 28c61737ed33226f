/// <summary>
/// The chosen mode and the current level, kept in Globals.
/// </summary>
public class SinglePlayerGameData
{
    public GameMode Mode { get; set; }
    public LevelData LevelData { get; set; }
}
