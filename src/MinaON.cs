/*
 * Mine that shows its mesh and lamp only while the player is in its trigger. Explosion damages
 * each CharacterController within five units, plays sound and hides the mine a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MinaON : MonoBehaviour
{
    public GameObject minaMesh;
    public GameObject lamp;
    public GameObject explosionEffect;
    public AudioSource explosionSound;
    public float ammoDamage;

    private MeshRenderer mesh;

    private void Start()
    {
        // Instantiate replaces whatever explosionEffect held from the Inspector; Explosion only
        // activates this copy, which stays at the mine's start position.
        explosionEffect = Instantiate(Resources.Load<GameObject>("FX/MinaEffect"));
        explosionEffect.transform.position = transform.position;

        mesh = minaMesh.GetComponent<MeshRenderer>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            mesh.enabled = true;
            lamp.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            mesh.enabled = false;
            lamp.SetActive(false);
        }
    }

    public void Explosion()
    {
        explosionEffect.SetActive(true);

        // взрыв
        var cols = Physics.OverlapSphere(transform.position, 5); // внутри сферы радиусом берутся все collider
        foreach (var col in cols)
        {
            CharacterController healthController = col.gameObject.GetComponent<CharacterController>();
            if (healthController != null) // компонент нашелся
            {
                float damage = ammoDamage;
                // Damage is scaled by GameManager.damage only on the MobBullets layer; e.g.
                // ammoDamage 20 with multiplier 1.5 gives 30.
                if (this.gameObject.layer == LayerMask.NameToLayer("MobBullets"))
                {
                    damage = ammoDamage * GameManager.damage;
                }

                healthController.TakeDamage(damage, true);
            }
        }
        if (explosionSound.clip != null && GameManager.globalSound == 1) explosionSound.Play();

        mesh.enabled = false;
        lamp.SetActive(false);

        // The coroutine runs on this object, so deactivating it sooner cancels the delayed
        // switch-off.
        StartCoroutine(OffMina());
    }

    IEnumerator OffMina()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false); // выключение мины
    }
}
