/*
 * Thrown grenade on a fuse. OnThrow launches it toward a point with an upward arc and starts the
 * fuse. Update explodes it 0.8 s before timeLife, dealing area damage within 3 units. The timed
 * destroy then hides it and resets the fuse for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grenade : AmmoController
{
    public AudioSource audioSource;
    bool explosion;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
        {
            layerMaskEnemies = 1 << LayerMask.NameToLayer("Enemies");
        }

        if (this.gameObject.layer == LayerMask.NameToLayer("EnemyBullets"))
        {
            layerMaskEnemies = 1 << LayerMask.NameToLayer("Mobs");
        }
    }

    /// <summary>
    /// Must be called for each throw; it schedules cleanup and resets the fuse timer.
    /// </summary>
    public void OnThrow(Vector3 pos)
    {
        Invoke("destroy", timeLife);

        _rigidbody.Sleep();
        // Adds 0.7 of upward lift to the unit direction toward the target. Example: with a target
        // straight ahead and ammoSpeed 10, the impulse is about 10 forward and 7 up.
        _rigidbody.AddForce(((pos - transform.position).normalized + Vector3.up * 0.7f) * ammoSpeed, ForceMode.Impulse);

        timer = 0.0f;
    }

    void Update()
    {
        if (!explosion)
        {
            timer += 1.0f * Time.deltaTime;

            // Example: with timeLife 3 it explodes at 2.2 s and is deactivated at 3 s, which
            // leaves 0.8 s for the sound and effect.
            if (timer >= timeLife - 0.8f)
            {
                ExplosionDamage(_transform.position, 3.0f);
                // The flag keeps the explosion from repeating on later frames; destroy clears it.
                explosion = true;
            }
        }
    }

    void ExplosionDamage(Vector3 center, float radius)
    {
        if (audioSource.clip != null && GameManager.globalSound == 1)
            audioSource.Play();

        // Hidden but still active, so the AudioSource can keep playing until destroy.
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;

        PoolManager.instance.ReuseObject(explosionEffect, _transform.position, _transform.rotation);

        Collider[] hitColliders = Physics.OverlapSphere(center, radius, layerMaskEnemies);

        foreach (var hitCollider in hitColliders)
        {
            CharacterController enemy = hitCollider.gameObject.GetComponent<CharacterController>();

            if (enemy != null)
            {
                float damage = ammoDamage;
                if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
                {
                    damage = ammoDamage * GameManager.damage;
                }

                enemy.TakeDamage(damage, true);
            }
        }
    }

    public override void destroy()
    {
        gameObject.SetActive(false);
        gameObject.GetComponent<MeshRenderer>().enabled = true;
        gameObject.GetComponent<BoxCollider>().enabled = true;
        // Clearing the flag and the timer lets a reused grenade explode again.
        explosion = false;
        timer = 0.0f;
    }
}
