/*
 * Keeps tutorial hints alive across scenes. Each hint image is shown until the player dismisses
 * it, and its name is then recorded in a saved list so AllImageON does not show it again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

    public static TutorialManager instance = null;
    /// <summary>
    /// Names of dismissed hints; after Awake this is the same list object as
    /// DataManager.gameData.tutorial.
    /// </summary>
    public static List<string> tutorial = new List<string>();
    public GameObject parentTapMobStore;
    public GameObject parentTapMobStore2;
    public GameObject parentTapSupportStore;
    public GameObject parentSwipe;
    public GameObject swipe;
    public GameObject support;
    public Button buttonSwipe;
    [HideInInspector]
    public static bool arenaImageON;

    void Awake()
    {
        // Same singleton pattern: a later copy destroys itself and leaves the statics as they are.
        if (instance == null)
            instance = this;
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        tutorial = DataManager.gameData.tutorial;
        arenaImageON = true;


    }

    public void ImageOFF(GameObject _parentImage) {

        _parentImage.SetActive(false);
        // The hint's object name is the key that AllImageON checks before showing it again.
        tutorial.Add(_parentImage.name);
        DataManager.gameData.tutorial = tutorial;
        DataManager.SaveData();
        // Dismissing a hint also unpauses the game: a time scale other than 1 is reset to 1, and
        // fixedDeltaTime to 0.02 × 1 = 0.02.
        if (Time.timeScale != 1f)
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
    }


    public void AllImageOFF()

    {
        // Hides the hints without recording them, so AllImageON can show the undismissed ones
        // again.
        parentTapMobStore.SetActive(false);
        parentTapMobStore2.SetActive(false);
        parentTapSupportStore.SetActive(false);
        parentSwipe.SetActive(false);

        support.SetActive(false);
    }

    public void AllImageON()
    {

        if (!tutorial.Contains(parentTapMobStore.name))
        {
            ImageON(parentTapMobStore);
        }

        // Besides not having been dismissed, the second store hint needs no trooper in Slot1 and
        // STAGE 1-1 listed in openedSlots.
        if (!tutorial.Contains(parentTapMobStore2.name) && !GameManager.trooperInSlot.ContainsKey("Slot1") && GameManager.openedSlots.Contains("STAGE 1-1"))
        {
            ImageON(parentTapMobStore2);
        }

        // The support hint appears only once any support entry exists.
        if (GameManager.updateSupport.Count > 0)
        {
            if (!tutorial.Contains(parentTapSupportStore.name))
            {
                ImageON(parentTapSupportStore);

            }
        }




    }

    public void ImageON(GameObject _parentImage)
    {
        _parentImage.SetActive(true);
    }





}
