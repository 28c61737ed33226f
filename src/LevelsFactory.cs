using UnityEngine;

public class LevelsFactory
{
    public static LevelsFactory LevelsBuilder { get; } = new LevelsFactory();

    /// <summary>
    /// Instantiates the level prefab that Resources holds at Levels/&lt;mode&gt;/&lt;absoluteLevelId&gt;.
    /// </summary>
    public GameObject SpawnLevel(GameMode mode, int absoluteLevelId) =>
        Object.Instantiate(Resources.Load<GameObject>("Levels/" + mode + "/" + absoluteLevelId));
}
