/*
 * Holds one static GameEvent per game signal, so the code that raises a signal and the code that
 * handles it share only these fields. OnSpecificEnemyDie carries the dead enemy's root object, and
 * OnInputEnableChanged carries the new input state.
 */
using UnityEngine;

/// <summary>
/// Events shared by the scenes. They outlive every scene, so each handler unregisters in OnDestroy.
/// </summary>
public static class GameActions
{
    public static readonly GameEvent OnRestartLevel = new GameEvent();
    public static readonly GameEvent OnBackToMenu = new GameEvent();
    public static readonly GameEvent OnBulletDestroyed = new GameEvent();
    public static readonly GameEvent OnPlayerShoot = new GameEvent();
    public static readonly GameEvent OnPlayerLostLife = new GameEvent();
    public static readonly GameEvent OnTargetDisappear = new GameEvent();
    public static readonly GameEvent OnHostageDie = new GameEvent();
    public static readonly GameEvent OnReviveUsed = new GameEvent();
    public static readonly GameEvent OnTimeEnd = new GameEvent();
    public static readonly GameEvent OnPlayNext = new GameEvent();
    /// <summary>
    /// Host's kill command passes the hitbox's parent here.
    /// </summary>
    public static readonly GameEvent<GameObject> OnSpecificEnemyDie = new GameEvent<GameObject>();
    public static readonly GameEvent<bool> OnInputEnableChanged = new GameEvent<bool>();
}
