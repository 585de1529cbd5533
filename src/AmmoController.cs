/*
 * Abstract base for projectiles. Awake caches the transform and Rigidbody, loads five impact
 * effect prefabs from Resources, and asks PoolManager to create a pool of 50 for each. Subclasses
 * pick their target layers, call Move each frame, and decide when to call destroy.
 */
using UnityEngine;

/// <summary>
/// Unity adds a BoxCollider when this component is added; several subclasses later disable and
/// re-enable it through GetComponent&lt;BoxCollider&gt;.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public abstract class AmmoController : MonoBehaviour 
{
    public float ammoSpeed;
    public float ammoDamage;
    public float timeLife;
    protected float timer;

    protected Transform _transform;
    protected Vector3 _direction;
    protected Rigidbody _rigidbody;

    public GameObject bloodEffect;
    public GameObject explosionEffect;
    public GameObject hitEffect;
    public GameObject metalEffect;
    public GameObject laserEffect;
    /// <summary>
    /// Bit mask used by area damage; it stays 0, matching no layer, unless a subclass sets it from
    /// the object's layer.
    /// </summary>
    protected int layerMaskEnemies;

    void Awake()
    {
        _transform = transform;
        // Null if the prefab has no Rigidbody; only the thrown grenades use it.
        _rigidbody = GetComponent<Rigidbody>();

        _direction = _transform.forward;

        bloodEffect = Resources.Load<GameObject>("FX/BulletImpactBloodEffect");
        explosionEffect = Resources.Load<GameObject>("FX/BazookaEffect");
        hitEffect = Resources.Load<GameObject>("FX/BulletImpactSandEffect");
        metalEffect = Resources.Load<GameObject>("FX/BulletImpactMetalEffect");
        laserEffect = Resources.Load<GameObject>("FX/LaserImpactEffect");

        // Every projectile instance runs these five CreatePool calls in its own Awake.
        PoolManager.instance.CreatePool(bloodEffect, 50, false);
        PoolManager.instance.CreatePool(explosionEffect, 50, false);
        PoolManager.instance.CreatePool(hitEffect, 50, false);
        PoolManager.instance.CreatePool(metalEffect, 50, false);
        PoolManager.instance.CreatePool(laserEffect, 50, false);
    }

    public virtual void OnObjectReuse()
    {
    }

    /// <summary>
    /// Moves along the local forward axis at ammoSpeed units per second.
    /// </summary>
    public virtual void Move()
    {
        _transform.Translate(Vector3.forward * ammoSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Deactivates instead of destroying, so the object stays available for reuse. Subclasses
    /// schedule it by name with Invoke("destroy"), so renaming it breaks their timed cleanup.
    /// </summary>
    public virtual void destroy()
    {
        gameObject.SetActive(false);
    }
}
