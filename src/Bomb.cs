/*
 * Explosive charge carried by an enemy that carries an EnemyController. Enabling it turns on its
 * two effects and marks it armed. Touching a Mobs-layer collider makes it explode and switches the
 * carrier to the DeadExplosion state. The DeadExplosion coroutine gives a one-second delayed
 * detonation instead. Each explosion plays a pooled effect and a sound, then damages every
 * CharacterController within 3 units on the Mobs layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bomb : MonoBehaviour 
{
    public GameObject explosionEffect;
    AudioSource explosionSound;
    public float ammoDamage;

    [HideInInspector]
    public int layerMaskEnemies;

    EnemyController ec;

    public GameObject fx1;
    public GameObject fx2;

    public bool bombOn = false;

    void Start()
    {
        // Only Mobs are damaged by this bomb.
        layerMaskEnemies = 1 << LayerMask.NameToLayer("Mobs");

        explosionEffect = Resources.Load<GameObject>("FX/BazookaEffect");
        explosionSound = GetComponent<AudioSource>();

        PoolManager.instance.CreatePool(explosionEffect, 50, false);

        // The EnemyController must be on the same GameObject; OnTriggerEnter uses it without a
        // null check.
        ec = GetComponent<EnemyController>();
    }

    void OnEnable()
    {
        fx1.SetActive(true);
        fx2.SetActive(true);

        bombOn = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Mobs"))
        {
            // The explosion runs before the state change, so the damage is dealt before the
            // carrier's death state is processed.
            Explosion();
            ec.state = CharacterController.States.DeadExplosion;
            ec.CurrentState();
        }
    }

    public void Explosion()
    {
        fx1.SetActive(false);
        fx2.SetActive(false);

        bombOn = false;

        PoolManager.instance.ReuseObject(explosionEffect, transform.position, transform.rotation);

        if (explosionSound.clip != null && GameManager.globalSound == 1)
            explosionSound.Play();

        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 3.0f, layerMaskEnemies);

        foreach (var hitCollider in hitColliders)
        {
            CharacterController enemy = hitCollider.gameObject.GetComponent<CharacterController>();

            if (enemy != null)
            {
                float damage = ammoDamage;
                // Checks this object's own layer; damage is scaled by GameManager.damage only when
                // the bomb sits on MobBullets.
                if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
                {
                    damage = ammoDamage * GameManager.damage;
                }

                enemy.TakeDamage(damage, true);
            }
        }
    }

    /// <summary>
    /// Waits one second of scaled time, so it stalls while Time.timeScale is 0, then hides the
    /// effects and explodes.
    /// </summary>
    public IEnumerator DeadExplosion()
    {
        yield return new WaitForSeconds(1.0f);

        fx1.SetActive(false);
        fx2.SetActive(false);

        Explosion();
    }
}
