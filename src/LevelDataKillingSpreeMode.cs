/*
 * Adds the Killing Spree limits and the target spawn order to the shared level fields.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelDataKillingSpreeMode : LevelData
{
    public int bulletsOnStart;
    public int enemiesToKill;
    public float levelTime;
    public List<KillingSpreeSpawnTargetType> spawnSequence;
}
