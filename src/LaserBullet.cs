/*
 * Laser projectile that flies straight, damages any CharacterController it passes through and
 * spawns a laser impact effect on every trigger. It does not deactivate on hit, so it can strike
 * several targets until the timed destroy from Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaserBullet : AmmoController
{
    void Start()
    {
        Invoke("destroy", timeLife);
    }

    void Update()
    {
        Move();
    }

    void OnTriggerEnter(Collider other)
    {
        CharacterController enemy = other.GetComponent<CharacterController>();

        if (enemy != null)
        {
            float damage = ammoDamage;
            if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
            {
                damage = ammoDamage * GameManager.damage;
            }

            // false is passed here, where the area explosions pass true.
            enemy.TakeDamage(damage, false);

            if (enemy.isCharacter == CharacterController.Characters.isVehicle)
            {
                PoolManager.instance.ReuseObject(laserEffect, _transform.position, _transform.rotation);
            }
            else
            {
                PoolManager.instance.ReuseObject(laserEffect, _transform.position, _transform.rotation);
            }
        }
        else
        {
            PoolManager.instance.ReuseObject(laserEffect, _transform.position, _transform.rotation);
        }
    }
}
