using UnityEngine;
using UnityEngine.Events;

public class Explodable : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector; a grenade's calls its own OnAnotherGrenadeExplosion.
    /// </summary>
    [SerializeField]
    private UnityEvent onExplosion;

    public void OnExplosion() => onExplosion.Invoke();
}
