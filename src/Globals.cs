public class Globals
{
    /// <summary>
    /// Mode is Non until a mode is chosen.
    /// </summary>
    public SinglePlayerGameData gameData = new SinglePlayerGameData();
}
