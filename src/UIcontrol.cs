using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Root of the game's UI, on the object tagged DisplayUI. It outlives scene loads and holds the
/// panels, buttons and icons that the managers and panels switch on and off.
/// </summary>
public class UIcontrol : MonoBehaviour
{
    public static UIcontrol instance;

    public GameObject canvasUI;
    public GameObject gamePanel;
    public GameObject pauseButton;
    public GameObject pausePanel;
    public GameObject optionsPanel;
    public GameObject supportButton;
    public GameObject SupportPanel;
    public GameObject gameOverPanel;
    public GameObject arenaEndPanel;
    public GameObject endStagePanel;
    public GameObject StageImage;
    public GameObject panelStore;
    public GameObject indicatorParent;
    public GameObject leftPad;
    public GameObject rightPad;

    public GameObject MedicImage;
    public GameObject AirStrikeImage;
    public GameObject RobotImage;
    public GameObject HelicopterImage;

    public Text countTokens;
    public Text tokensText;
    public Text killsText;
    public Text waveText;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The player's tokens together with those picked up on this stage.
    /// </summary>
    public void UpdateTokens()
    {
        tokensText.text = "" + (GameManager.currentTokens + GameManager.currentTokensOnStage);
    }

    public void UpdateScores()
    {
        killsText.text = "" + GameManager.currentScoresOnStage;
    }

    /// <summary>
    /// The panel stays hidden here; StopAllMobs shows it once the squad has stopped.
    /// </summary>
    public void EndStagePanelON()
    {
        StartCoroutine(endStagePanel.GetComponent<EndStagePanel>().StopAllMobs());
        pauseButton.SetActive(false);
    }

    public void GameOverPanelON()
    {
        gameOverPanel.SetActive(true);
    }

    /// <summary>
    /// Shows the arena end panel and grants every arena reward whose kill count this run reached:
    /// a skin, or the one mercenary type among them.
    /// </summary>
    public void GameOverArenaPanelON()
    {
        arenaEndPanel.SetActive(true);
        ArenaEndPanel panel = arenaEndPanel.GetComponent<ArenaEndPanel>();

        foreach (var reward in GameManager.arena.rewardsArena)
        {
            if (GameManager.currentScoresOnStage < reward.Key) continue;

            if (reward.Value == "AssaultrifleG36")
            {
                if (!GameManager.unlockedTypes.Contains(reward.Value))
                {
                    GameManager.unlockedTypes.Add(reward.Value);
                    panel.openedTrooperImage.gameObject.SetActive(true);
                }
            }
            else if (!GameManager.unlockedSkins.Contains(reward.Value))
            {
                GameManager.unlockedSkins.Add(reward.Value);
                panel.openedSkinImage.gameObject.SetActive(true);
            }
        }

        DataManager.gameData.unlockedTypes = GameManager.unlockedTypes;
        DataManager.gameData.unlockedSkins = GameManager.unlockedSkins;
        DataManager.SaveData();
    }

    public void OffAllIcons()
    {
        MedicImage.SetActive(false);
        AirStrikeImage.SetActive(false);
        RobotImage.SetActive(false);
        HelicopterImage.SetActive(false);
    }

    public void RobotON()
    {
        RobotImage.SetActive(true);
    }

    public void HelicopterON()
    {
        HelicopterImage.SetActive(true);
    }

    public void OptionsON()
    {
        optionsPanel.SetActive(true);
    }

    /// <summary>
    /// One press of a pad button: 0 turns the player left, 1 turns it right.
    /// </summary>
    public void Pad(int direction)
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null) player.GetComponent<PlayerController>().Turn(direction);
    }

    public IEnumerator ArenaTextAnimation()
    {
        waveText.text = "WAVE " + GameManager.arena.currentWave;
        waveText.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        waveText.gameObject.SetActive(false);
    }
}
