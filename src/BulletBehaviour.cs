using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    /// <summary>
    /// The room's out-of-ammo check runs when a bullet is gone.
    /// </summary>
    private void OnDestroy()
    {
        GameActions.OnBulletDestroyed.Rise();
    }
}
