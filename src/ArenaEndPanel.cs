/*
 * Fills the arena end panel's kills and tokens texts from GameManager's stage totals when shown,
 * hides both unlock images when hidden, and on exit saves data and loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Вешалка на LevelEndPanel(полоса прокрутки) на сцене arena
/// </summary>
public class ArenaEndPanel : MonoBehaviour
{
    
    public Image openedSkinImage;
    public Image openedTrooperImage;
    public Text countAllTotensText;
    public Text countAllKillsText;
    
    public Text connectionText;
    public Text failedConnectionText;


    private void OnEnable()
    {
        countAllKillsText.text = "" + GameManager.currentScoresOnStage;
        countAllTotensText.text = "" + GameManager.currentTokensOnStage;

    }

    private void OnDisable()
    {
        openedSkinImage.gameObject.SetActive(false);
        openedTrooperImage.gameObject.SetActive(false);
    }


    public void ExitInUpgradeScene()
    {
        DataManager.SaveData();
        gameObject.SetActive(false);
        SceneManager.LoadScene(1);
        // LoadScene finishes its switch later in the frame, so this line still runs after the
        // call.
        TutorialManager.arenaImageON = false;
    }
}
