/*
 * Mine trigger part: relays an explosion to the MinaON on its parent, then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinaAmmo : MonoBehaviour
{
    public GameObject parent;

    public void Explosion()
    {
        parent.GetComponent<MinaON>().Explosion();
        gameObject.SetActive(false);
    }
}
