/*
 * Impact grenade with a flatter arc than Grenade. OnThrow launches it and schedules cleanup.
 * Update spins it, and the first trigger contact explodes it for area damage within 1.5 units.
 * destroy restores its renderer and collider for the next throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrenadeRG6 : AmmoController
{
    public AudioSource audioSource;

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

    public void OnThrow(Vector3 pos)
    {
        Invoke("destroy", timeLife);

        _rigidbody.Sleep();
        // Adds 0.3 of upward lift to the unit direction to the target, so the arc is lower than
        // Grenade's 0.7.
        _rigidbody.AddForce(((pos - transform.position).normalized + Vector3.up * 0.3f) * ammoSpeed, ForceMode.Impulse);

        timer = 0.0f;
    }

    void Update()
    {
        // Turns 10 degrees about local forward on every frame; deltaTime only scales the axis
        // vector, not the angle.
        _transform.Rotate(Vector3.forward * Time.deltaTime, 10.0f);

    }

    /// <summary>
    /// Any trigger detonates it. The collider is turned off during the explosion, so it fires once
    /// per flight.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        ExplosionDamage(_transform.position, 1.5f);
    }

    /// <summary>
    /// The same sequence as Grenade's explosion, with the radius passed in.
    /// </summary>
    void ExplosionDamage(Vector3 center, float radius)
    {
        if (audioSource.clip != null && GameManager.globalSound == 1)
            audioSource.Play();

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
        // Resets the timer that OnThrow also clears.
        timer = 0.0f;
    }
}
