/*
 * Plays a boss intro camera sequence and restores gameplay afterwards. StartAnimation waits half a
 * second, then hides the UI, switches on the intro camera, freezes game time and triggers three
 * animators. EndAnimation reverses that, starts the boss music and turns the item images back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraBoss : MonoBehaviour
{
    Animator animatorCamera;

    Animator animatorText1;
    Animator animatorText2;

    public GameObject _camera;
    public Text text1;
    public Text text2;

    void Start()
    {
        animatorCamera = _camera.GetComponent<Animator>();

        animatorText1 = text1.GetComponent<Animator>();
        animatorText2 = text2.GetComponent<Animator>();
    }

    public void StartAnimation()
    {
        StartCoroutine(StartAnimations());
    }

    public IEnumerator StartAnimations()
    {
        // Scaled-time wait, so it is taken before timeScale is set to 0 below; after that point
        // scaled waits would not finish.
        yield return new WaitForSeconds(0.5f);

        GameManager.swipeON = false;

        GameManager._OffCanvas();

        _camera.SetActive(true);

        // Freezes gameplay. The triggered animations advance only if their Animators run in
        // unscaled time.
        Time.timeScale = 0.0f;

        animatorCamera.SetTrigger("start");

        animatorText1.SetTrigger("start");
        animatorText2.SetTrigger("start");
    }

    public void EndAnimation()
    {
        SoundManager.instance.StartBossMusic();

        _camera.SetActive(false);

        GameManager._OnCanvas();

        // Only ItemController images are restored; health sliders hidden by OffAllUI are not
        // turned back on here.
        ItemController[] items = FindObjectsOfType(typeof(ItemController)) as ItemController[];

        foreach (ItemController item in items)
            item.parentImage.gameObject.SetActive(true);

        // Must be restored here, because StartAnimations leaves time stopped.
        Time.timeScale = 1.0f;

        GameManager.SwipeONStart();
    }

    /// <summary>
    /// Hides every MobHealth slider and every ItemController image found in the scene.
    /// </summary>
    void OffAllUI()
    {
        MobHealth[] healths = FindObjectsOfType(typeof(MobHealth)) as MobHealth[];

        foreach (MobHealth health in healths)
            health.parentSliderHealth.SetActive(false);

        ItemController[] items = FindObjectsOfType(typeof(ItemController)) as ItemController[];

        foreach (ItemController item in items)
            item.parentImage.gameObject.SetActive(false);
    }
}
