/*
 * Rocket projectile that flies forward while slowly dropping, then explodes on its first trigger
 * contact. The explosion plays an effect and a sound, hides the rocket, and damages every
 * CharacterController in a 5-unit sphere on the opposing layer. The object stays active but
 * invisible until the destroy call that OnEnable schedules, and that call restores the renderer
 * and collider for the next use.
 */
using UnityEngine;
using UnityEngine.UI;

public class BazookaBullet : AmmoController
{
    public AudioSource audioSource;

    bool stop = false;

    void Start()
    {
        // Bullets fired by Mobs damage Enemies and bullets fired by Enemies damage Mobs. On any
        // other layer the mask stays 0 and the explosion hits nothing.
        if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
        {
            layerMaskEnemies = 1 << LayerMask.NameToLayer("Enemies");
        }

        if (this.gameObject.layer == LayerMask.NameToLayer("EnemyBullets"))
        {
            layerMaskEnemies = 1 << LayerMask.NameToLayer("Mobs");
        }
    }

    void OnEnable()
    {
        // Scheduled on every enable, so each reuse gets a full timeLife before it is deactivated.
        Invoke("destroy", timeLife);

        // Clears the stopped flag left by a previous explosion so a reused rocket moves again.
        stop = false;
    }

    void Update()
    {
        if (!stop)
            Move();
    }

    public override void Move()
    {
        _transform.Translate(Vector3.forward * ammoSpeed * Time.deltaTime);
        // Adds a world-space fall of 2 units per second. Example: with timeLife 3, the rocket
        // drops about 6 units over its life on top of its forward travel.
        _transform.Translate(Vector3.down * 2.0f * Time.deltaTime, Space.World);
    }

    void OnTriggerEnter(Collider other)
    {
        PoolManager.instance.ReuseObject(explosionEffect, _transform.position, _transform.rotation);

        if (audioSource.clip != null && GameManager.globalSound == 1)
            audioSource.Play();

        // Hiding the mesh and disabling the collider keeps the rocket from triggering again while
        // it waits for the scheduled destroy, and lets the sound keep playing.
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;

        stop = true;

        ExplosionDamage(_transform.position, 5.0f);
    }

    void ExplosionDamage(Vector3 center, float radius)
    {
        
        Collider[] hitColliders = Physics.OverlapSphere(center, radius, layerMaskEnemies);

        foreach (var hitCollider in hitColliders)
        {
            CharacterController enemy = hitCollider.gameObject.GetComponent<CharacterController>();

            if (enemy != null)
            {
                float damage = ammoDamage;
                // Only player-side projectiles scale with GameManager.damage. For example,
                // ammoDamage 50 with GameManager.damage 1.5 deals 75.
                if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
                {
                    damage = ammoDamage * GameManager.damage;
                }

                enemy.TakeDamage(damage, true);
            }
        }
    }

    /// <summary>
    /// Re-enables the renderer and collider that OnTriggerEnter turned off, so the pooled rocket is
    /// visible and collidable when reused.
    /// </summary>
    public override void destroy()
    {
        gameObject.SetActive(false);
        gameObject.GetComponent<MeshRenderer>().enabled = true;
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }
}
