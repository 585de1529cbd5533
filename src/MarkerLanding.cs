/*
 * Shows the first two landing markers at once and the third 0.9 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarkerLanding : MonoBehaviour
{
    public GameObject marker1;
    public GameObject marker2;
    public GameObject marker3;

	void Start ()
    {
        marker1.SetActive(true);
        StartCoroutine(markerON());
	}

    IEnumerator markerON()
    {
        // This runs inside StartCoroutine, before the first wait.
        marker2.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        marker3.SetActive(true);
    }
}
