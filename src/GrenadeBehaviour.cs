/*
 * A thrown grenade that waits a fixed real-time fuse, then explodes. The explosion pushes every
 * nearby rigidbody outside the bullet and grenade layers, lets any Explodable component in range
 * react, and destroys the grenade, its separately spawned countdown object and, after a short
 * delay, its visual effect. A static counter tracks how many grenades exist. OnDestroy also raises
 * OnBulletDestroyed, so grenade removal reaches the same listeners as a bullet's.
 */
using System.Collections;
using UnityEngine;

public class GrenadeBehaviour : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances: incremented in Awake and decremented in OnDestroy.
    /// </summary>
    public static int GRENADES_EXISTS = 0;
    
    private float timeToExplode = 3f;
    /// <summary>
    /// Update lowers this by scaled Time.deltaTime, while the fuse in WaitToExplode waits in real
    /// time; this value is only read out through TimeLeftToExplode and does not trigger the
    /// explosion.
    /// </summary>
    private float timeLeftToExplode;
    
    private float explosionRadius = 2f;
    /// <summary>
    /// Multiplies the raw offset vector, not a normalized direction, so farther bodies are pushed
    /// harder: a body 1.5 units away gets a force of 7500, one 0.5 units away gets 2500.
    /// </summary>
    private float explosionPower = 5000f;
    
    private Rigidbody2D physicalBody;
    private bool exploding = false;
    
    public Rigidbody2D PhysicalBody { get => physicalBody; set => physicalBody = value; }
    public float TimeLeftToExplode { get => timeLeftToExplode; }
    
    public GameObject explosionPrefab;
    public GameObject grenadeCountdownPrefab;
    
    private Coroutine waitingToExplodeCoroutine;
    private GrenadeCountdown grenadeCountdown;
    
    private void Awake()
    {
        PhysicalBody = GetComponent<Rigidbody2D>();
        GRENADES_EXISTS++;
        
        timeLeftToExplode = timeToExplode;
        
        // The countdown is created without a parent, which is why Explode destroys its game object
        // explicitly.
        GameObject countdownObject = Instantiate(grenadeCountdownPrefab);
        grenadeCountdown = countdownObject.GetComponent<GrenadeCountdown>();
        grenadeCountdown.SetConnections(transform);
    }

    public void ThrowGrenade(Vector2 throwForce)
    {
        PhysicalBody.AddForce(throwForce, ForceMode2D.Impulse);
        // The handle is kept so OnAnotherGrenadeExplosion can stop the fuse before exploding
        // early.
        waitingToExplodeCoroutine = StartCoroutine(WaitToExplode());
    }

    private IEnumerator WaitToExplode()
    {
        // A real-time wait, so the fuse keeps running even when the time scale is changed or zero.
        yield return new WaitForSecondsRealtime(timeToExplode);
        Explode();
        waitingToExplodeCoroutine = null;
    }
    
    private void Update()
    {
        timeLeftToExplode -= Time.deltaTime;
    }

    private void Explode()
    {
        // Makes any second call a no-op, for example when both the fuse and
        // OnAnotherGrenadeExplosion reach Explode.
        if (exploding)
            return;
        
        exploding = true;
        
        // The query can also return the grenade's own collider, which the layer check below
        // excludes from being pushed.
        Collider2D[] affectedCollidersArray = Physics2D.OverlapCircleAll(transform.position, explosionRadius);
        for (int i = 0; i < affectedCollidersArray.Length; i++)
        {
            if (IsObjectAffectedByExplosion(affectedCollidersArray[i].gameObject))
            {
                Rigidbody2D physicalBody = affectedCollidersArray[i].GetComponent<Rigidbody2D>();
                if (physicalBody != null)
                {
                    Vector2 force = (affectedCollidersArray[i].transform.position - transform.position) * explosionPower;
                    physicalBody.AddForce(force);
                }
            }
            
            // Runs for every collider in range, including bullets and grenades that the layer
            // check kept from being pushed.
            ExecuteSpecialBehaviourOnExplosion(affectedCollidersArray[i].gameObject);
        }
        
        // Destroy takes effect at the end of the frame, so transform.position is still valid when
        // SpawnExplosionVFX runs after it.
        Destroy(gameObject);
        Destroy(grenadeCountdown.gameObject);
        SpawnExplosionVFX();
    }

    public void OnAnotherGrenadeExplosion()
    {
        if (waitingToExplodeCoroutine != null)
            StopCoroutine(waitingToExplodeCoroutine);
        
        Explode();
    }

    private void ExecuteSpecialBehaviourOnExplosion(GameObject gameObject)
    {
        Explodable explodable = gameObject.GetComponent<Explodable>();
        if (explodable != null)
        {
            explodable.OnExplosion();
        }
    }

    private void SpawnExplosionVFX()
    {
        if (explosionPrefab == null)
            return;
        
        GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        Destroy(explosion, 2f);
    }
    
    /// <summary>
    /// Определяет, затрагивает ли взрыв этот объект
    /// </summary>
    private bool IsObjectAffectedByExplosion(GameObject gameObject)
    {
        return gameObject.layer != GameData.BULLET_LAYER && 
               gameObject.layer != GameData.GRENADE_LAYER;
    }

    private void OnDestroy()
    {
        GRENADES_EXISTS--;
        // Raised on every grenade destruction, whatever caused it.
        GameActions.OnBulletDestroyed.Rise();
    }
}
