/// <summary>
/// Lists the game modes; Non is zero, so it is the default value.
/// </summary>
public enum GameMode
{
    Non,
    Standard,
    Hostage,
    Grenade,
    KillingSpree
}
