/// <summary>
/// Lists spawn target kinds; None is zero, so it is the default value.
/// </summary>
public enum KillingSpreeSpawnTargetType {
    None,
    Enemy,
    DoubleEnemy,
    Hostage
}
