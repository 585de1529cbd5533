/*
 * Pistol bullet that flies straight and deactivates on its first trigger contact or after
 * timeLife. A hit on a CharacterController deals damage and spawns a metal effect for vehicles or
 * blood for others. Any other collider gets a sand impact.
 */
using UnityEngine;
using UnityEngine.UI;

public class PistolBullet : AmmoController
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
            // The player-side multiplier applies only to MobBullets. Example: ammoDamage 10 with
            // GameManager.damage 2 deals 20.
            if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
            {
                damage = ammoDamage * GameManager.damage;
            }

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

        // Runs for every trigger, so each bullet hits at most one collider.
        destroy();
    }
}
