/*
 * Collects every TargetSpawn in the scene and picks a random free one that is allowed to spawn
 * enemies or hostages.
 */
using System.Collections.Generic;
using UnityEngine;


public class TargetSpawnsManager : MonoBehaviour
{
    #region private fields
    private List<TargetSpawn> spawns = null;

    #endregion

    #region Public Functions

    /// <summary>
    /// Must run before either Get method, because spawns starts as null.
    /// </summary>
    public void FindTargetSpawns() => spawns = new List<TargetSpawn>(FindObjectsOfType<TargetSpawn>());

	public TargetSpawn GetRandomEnemySpawn()
	{
        return spawns.FindAll(x => x.spawnEnemy && x.IsAvailable).GetRandom();
	}

    public TargetSpawn GetRandomHostageSpawn()
    {
        return spawns.FindAll(x => x.spawnHostage && x.IsAvailable).GetRandom();
    }

  
    #endregion
}
