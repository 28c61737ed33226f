/*
 * Marks a scene point where an enemy or hostage can appear. A spawn call creates the prefab at
 * this position and tags it with a TargetSpawnElement that points back here. It then adds the
 * spawn effect and starts a real-time timer that destroys the target if it is still present. Only
 * one instance is tracked at a time. The spawn is free again once ClearSpawn runs or the instance
 * is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TargetSpawn : MonoBehaviour
{
    #region Inspector Fields
    [Header("Spawn properties")]
    public bool spawnEnemy;
    public bool spawnHostage;

    [Header("Components")]
    public GameObject targetPreview;
    public GameObject enemyPrefab;
    public GameObject hostagePrefab;
    public GameObject enemySpawnEffectPrefab;
    #endregion

    #region Private Fields
    private GameObject spawnedInstance = null;
    private Coroutine waitToDisappearCoroutine = null;
    #endregion

    #region Public Properties
    /// <summary>
    /// Unity's overloaded null check also treats a destroyed instance as null, so destroying the
    /// target frees this spawn.
    /// </summary>
    public bool IsAvailable => spawnedInstance == null;
    #endregion

    #region Unity Flow
    private void Awake() => SetTargetPreviewVisible(false);

    #endregion

    #region Public Functions

    public void SpawnEnemy(float timeToDisappear)
	{
        if (spawnEnemy)
        {
            // Stops the previous instance's disappear timer so it cannot destroy the new target
            // early.
            ResetCoroutine();
            spawnedInstance = Instantiate(enemyPrefab);
            // The coroutine runs up to its first yield at once, so the enemy and its hit box are
            // hidden in the same frame they appear.
            StartCoroutine(ShowSpriteOfSpawn(spawnedInstance));
            spawnedInstance.transform.position = this.transform.position;
            spawnedInstance.AddComponent<TargetSpawnElement>().itsTargetSpawn = this;
            Instantiate(enemySpawnEffectPrefab, spawnedInstance.transform);
            waitToDisappearCoroutine = StartCoroutine(WaitingToDisappearTarget(timeToDisappear, true)); 
        }
	}

    private IEnumerator ShowSpriteOfSpawn(GameObject spawn)
    {
        List<SpriteRenderer> sprites = spawn.GetComponent<EnemySkin>().skinParts;
        // The enemy prefab must have an EnemySkin and a child named EnemyBulletHitBox that carries
        // a Collider2D.
        Collider2D collider = GetComponentFromChild.GetComponentFromNamedChild<Collider2D>(spawn, "EnemyBulletHitBox");
        collider.enabled = false;
        foreach (var sprite in sprites)
        {

            sprite.enabled = false;
        }

        yield return new WaitForSeconds(0.2f);
        collider.enabled = true;
        foreach (var sprite in sprites)
        {
            sprite.enabled = true;
        }
    }
    
	public void SpawnHostage(float timeToDisappear)
	{
        if (spawnHostage)
        {
            ResetCoroutine();
            spawnedInstance = Instantiate(hostagePrefab);
            spawnedInstance.transform.position = this.transform.position;
            spawnedInstance.AddComponent<TargetSpawnElement>().itsTargetSpawn = this;
            Instantiate(enemySpawnEffectPrefab, spawnedInstance.transform);
            waitToDisappearCoroutine = StartCoroutine(WaitingToDisappearTarget(timeToDisappear, false));
        }
	}

    #endregion

    #region Private Functions
    private void SetTargetPreviewVisible(bool visible) => targetPreview.SetActive(visible);
    private IEnumerator WaitingToDisappearTarget(float time, bool isEnemy)
    {
        // Uses real time, so the countdown keeps running when Time.timeScale is slowed or zero.
        yield return new WaitForSecondsRealtime(time);
        if (spawnedInstance != null)
        {
            Destroy(spawnedInstance);
            if (isEnemy)
            {
                // Only enemies raise the disappear event; hostages vanish without one.
                GameActions.OnTargetDisappear.Rise();
            }
        }
    }
    private void ResetCoroutine()
    {
        if (waitToDisappearCoroutine != null)
            StopCoroutine(waitToDisappearCoroutine);
        waitToDisappearCoroutine = null;
    }

    public void ClearSpawn()
    {
        spawnedInstance = null;
    }

    #endregion
}
