/*
 * Attached to each spawned enemy or hostage, linking it back to its TargetSpawn and letting it
 * destroy itself after a real-time delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetSpawnElement : MonoBehaviour
{
    public TargetSpawn itsTargetSpawn;

    #region Public Functions
    public void DisappearCorpseInTime(float time)
    {
        StartCoroutine(Disappearing(time));
    }
    #endregion

    private IEnumerator Disappearing(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        Destroy(gameObject);
    }
}
