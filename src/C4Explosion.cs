/*
 * Chains several C4Ammo charges into one staggered blast. Start reads each child's C4Ammo, and the
 * MassExplosion coroutine hides the device and fires the charges in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class C4Explosion : MonoBehaviour
{
    public GameObject[] explosions;
    public C4Ammo[] c4Ammo;
    public GameObject icon;

    void Start()
    {
        for (int i = 0; i < explosions.Length; i++)
        {
            // c4Ammo must be sized in the Inspector to at least explosions.Length, or this
            // assignment throws.
            c4Ammo[i] = explosions[i].GetComponent<C4Ammo>();
        }
    }

    public IEnumerator MassExplosion()
    {
        icon.SetActive(false);
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;

        // Charges go off 0.1 s apart. Example: four charges take 0.4 s, then 1 s more, and the
        // object is destroyed 3 s after that, about 4.4 s in total.
        for (int i = 0; i < c4Ammo.Length; i++)
        {
            c4Ammo[i].Explosion();

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1.0f);

        Destroy(gameObject, 3.0f);        
    }
}
