/*
 * After a short delay, flies the object toward a slowly receding point while turning it about the
 * vertical axis, then destroys it. On build index 2 it also shows the swipe tutorial and freezes
 * time, unless the tutorial list already holds that entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterLanding : MonoBehaviour
{
    public bool startUp;
    public float speed;
    Vector3 endPosition = new Vector3(-10, 60, 20);

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartUp());
    }

    // Update is called once per frame
    void Update()
    {
        if (startUp)
        {
            // The target's z grows by 0.1 each frame, not each second.
            endPosition.z += 0.1f;
            transform.position = Vector3.MoveTowards(transform.position, endPosition, speed * Time.deltaTime);
            transform.RotateAround(transform.position, -Vector3.up, 30 * Time.deltaTime);
        }

    }

    IEnumerator StartUp()
    {
        yield return new WaitForSeconds(0.3f);
        startUp = true;

        yield return new WaitForSeconds(1f);

        if (GameManager.currentStage == 2)
        {
            if (!TutorialManager.tutorial.Contains(TutorialManager.instance.swipe.name))
            {
                TutorialManager.instance.ImageON(TutorialManager.instance.swipe.gameObject);
                // With timeScale at 0 the scaled wait below stalls, so the object is destroyed
                // only after time resumes.
                Time.timeScale = 0;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }
        }

        yield return new WaitForSeconds(5);

        Destroy(gameObject);

    }
}
