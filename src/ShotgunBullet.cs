/*
 * Shotgun pellet with the same behaviour as the pistol bullet: it moves straight, deals a single
 * hit with a metal, blood or sand effect, then deactivates.
 */
using UnityEngine;

public class ShotgunBullet : AmmoController
{
    void Start()
    {
        // Scheduled only in Start, on the object's first activation.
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

            // Each pellet deals its own damage, so pellets hitting the same target add up.
            enemy.TakeDamage(damage, false);

            if (enemy.isCharacter == CharacterController.Characters.isVehicle)
            {
                PoolManager.instance.ReuseObject(metalEffect, _transform.position, _transform.rotation);
            }
            else
            {
                PoolManager.instance.ReuseObject(bloodEffect, _transform.position, _transform.rotation);
            }
        }
        else
        {
            PoolManager.instance.ReuseObject(hitEffect, _transform.position, _transform.rotation);
        }

        destroy();
    }
}
