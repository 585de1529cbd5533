/*
 * Flame projectile that damages any EnemyController it touches and sets it burning. If the
 * target's flame effect is not already on, the effect is enabled and the target's
 * StartFlameEffectOFF is called. The projectile deactivates on its first trigger of any kind, or
 * after timeLife.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlameBullet : AmmoController
{
    void Start()
    {
        // Start runs only once per object, so this timed deactivation is scheduled only on the
        // first activation.
        Invoke("destroy", timeLife);

        if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
        {
            layerMaskEnemies = 1 << LayerMask.NameToLayer("Enemies");
        }

        if (this.gameObject.layer == LayerMask.NameToLayer("EnemyBullets"))
        {
            layerMaskEnemies = 1 << LayerMask.NameToLayer("Mobs");
        }
    }

    void Update()
    {
        Move();
    }

    void OnTriggerEnter(Collider other)
    {
        // Only EnemyController targets are affected; any other collider simply ends the
        // projectile.
        if (other.GetComponent<EnemyController>() != null)
        {
            EnemyController enemy =  other.GetComponent<EnemyController>();

            float damage = ammoDamage;
            if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
            {
                damage = ammoDamage * GameManager.damage;
            }

            enemy.TakeDamage(damage, false);

            // The flameEffectON flag stops the effect timer from being restarted on each hit while
            // the target already burns.
            if (!enemy.flameEffectON)
            {
                enemy.flameEffect.SetActive(true);

                enemy.flameEffectON = true;
                enemy.StartFlameEffectOFF();
            }
        }


        destroy();
    }
}
