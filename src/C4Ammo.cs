/*
 * Stationary explosive with no movement or trigger of its own; another component calls Explosion.
 * That call plays a pooled effect and a sound, then damages every CharacterController on the
 * Enemies layer within 8 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class C4Ammo : MonoBehaviour
{
    public GameObject explosionEffect;
    AudioSource explosionSound;
    public float ammoDamage;

    [HideInInspector]
    public int layerMaskEnemies;

    void Start()
    {
        // Targets Enemies only, whatever layer this object is on.
        layerMaskEnemies = 1 << LayerMask.NameToLayer("Enemies");

        explosionEffect = Resources.Load<GameObject>("FX/BazookaEffect");
        explosionSound = GetComponent<AudioSource>();

        // Explosion relies on the effect and AudioSource set up here, so Start must run before it
        // is called.
        PoolManager.instance.CreatePool(explosionEffect, 50, false);
    }

    public void Explosion()
    {
        PoolManager.instance.ReuseObject(explosionEffect, transform.position, transform.rotation);

        if (explosionSound.clip != null && GameManager.globalSound == 1)
            explosionSound.Play();

        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 8.0f, layerMaskEnemies);

        foreach (var hitCollider in hitColliders)
        {
            CharacterController enemy = hitCollider.gameObject.GetComponent<CharacterController>();

            if (enemy != null)
            {
                float damage = ammoDamage;
                // Damage scales with GameManager.damage only if this object sits on the MobBullets
                // layer; otherwise ammoDamage is used as is.
                if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
                {
                    damage = ammoDamage * GameManager.damage;
                }

                enemy.TakeDamage(damage, true);
            }
        }
    }
}
