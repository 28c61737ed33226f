using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemiesSkinsSetter : MonoBehaviour
{
    [System.Serializable]
    public class WorldSkin
    {
        public List<Sprite> sprites;
    }

    /// <summary>
    /// One set of sprites per world, the first for world 1.
    /// </summary>
    [SerializeField]
    private List<WorldSkin> worldSkins;

    /// <summary>
    /// Dresses the enemies in the level and the spawns' enemy prefab, so spawned enemies wear the
    /// world's sprites too.
    /// </summary>
    public void SetEnemiesSkins(int worldId)
    {
        List<Sprite> sprites = worldSkins[worldId - 1].sprites;
        IEnumerable<EnemySkin> skins = FindObjectsOfType<EnemySkin>()
            .Concat(FindObjectsOfType<TargetSpawn>().Where(spawn => spawn.spawnEnemy).Select(spawn => spawn.enemyPrefab.GetComponent<EnemySkin>()));
        foreach (EnemySkin skin in skins)
        {
            for (int i = 0; i < skin.skinParts.Count; i++)
                skin.skinParts[i].sprite = sprites[i % sprites.Count];
        }
    }
}
