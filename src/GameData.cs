/// <summary>
/// Layer numbers for bullets and grenades, which Host assigns to their prefabs.
/// </summary>
public static class GameData
{
    public const int BULLET_LAYER = 8;
    public const int GRENADE_LAYER = 9;
}
