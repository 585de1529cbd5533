/*
 * Runs the game-over panel and offers the ways back into the stage. The first stage of a chapter
 * gets a plain restart. Other stages get a free continue for watching a video while the counter
 * allows it, or a continue paid in tokens. Each continue path sets finalStage to one below the
 * current stage and nextStage to the current stage, saves, and reloads the current scene by build
 * index. ExitInMainMenu drops the score and returns to scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverPanel : MonoBehaviour
{
    public int costContinue;
    public Image restartImage;
    public Image tokensImage;
    public Image restartImageFree;
    public GameObject yesExitPanel;
    Text textCountFree;
    public GameObject notTokensInfo;
    public Image _tokens_;
    public Text connectionText, failedConnectionText;
    public Text allTokens, allKills;

    void Awake()
    {
        // Cached in Awake, which runs before the first OnEnable that writes to this text.
        textCountFree = restartImageFree.GetComponentInChildren<Text>();
    }

    void OnEnable()
    {
        yesExitPanel.SetActive(false);
        connectionText.gameObject.SetActive(false);
        failedConnectionText.gameObject.SetActive(false);
        allTokens.text = "" + GameManager.currentTokens;
        allKills.text = "" + GameManager.currentScores;
        // Stages ending in -1 in chapters 1 to 5 get the restart button. Any other stage gets the
        // free continue instead, shown only while watchCountContinue is above zero.
        if (GameManager.nameCurrentStage != "STAGE 1-1" && GameManager.nameCurrentStage != "STAGE 2-1" && GameManager.nameCurrentStage != "STAGE 3-1" && GameManager.nameCurrentStage != "STAGE 4-1" && GameManager.nameCurrentStage != "STAGE 5-1") {
            restartImage.gameObject.SetActive(false);
            if (GameManager.watchCountContinue <= 0) {
                // если кол-во Continue за просмотр рекламы = 0
                restartImageFree.gameObject.SetActive(false);
            } else {
                restartImageFree.gameObject.SetActive(true);
            }
            textCountFree.text = "Continue " + GameManager.watchCountContinue;
        } else {
            restartImage.gameObject.SetActive(true);
            restartImageFree.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        connectionText.gameObject.SetActive(false);
        failedConnectionText.gameObject.SetActive(false);
    }

    public void RestartFree()
    {
        this.gameObject.SetActive(false);
        SceneManager.LoadScene(GameManager.currentStage);
    }

    // продолжить бесплатно после просмотра видео
    public void ContinueAfterVideo() {
        this.gameObject.SetActive(false);

        // Spends one free continue and copies the new count into the saved data.
        GameManager.watchCountContinue--;
        DataManager.gameData.watchCountContinue = GameManager.watchCountContinue;

        // The scene load takes effect on the next frame, so the progress fields and the save below
        // still run in this call.
        SceneManager.LoadScene(GameManager.currentStage);

        DataManager.gameData.finalStage = GameManager.currentStage - 1;
        GameManager.nextStage = GameManager.currentStage;

        DataManager.SaveData();
    }

    public void PayTokens()
    {
        // Needs at least the cost. With costContinue 50, a balance of exactly 50 pays.
        if(GameManager.currentTokens >= costContinue)
        {
            // Tokens are deducted and saved before the reload so the payment persists.
            GameManager.currentTokens -= costContinue;
            DataManager.gameData.tokens = GameManager.currentTokens;
            DataManager.gameData.finalStage = GameManager.currentStage - 1;
            GameManager.nextStage = GameManager.currentStage;

            DataManager.SaveData();
            this.gameObject.SetActive(false);
            SceneManager.LoadScene(GameManager.currentStage);
        }
        else
        {
            notTokensInfo.SetActive(true);
        }        
    }

    public void CloseNotTokensInfo()
    {
        notTokensInfo.SetActive(false);
    }

    public void OpenYesExitPanel()
    {
        yesExitPanel.SetActive(true);
    }

    public void CloseYesExitPanel()
    {
        yesExitPanel.SetActive(false);
    }

    public void ExitInMainMenu()
    {
        GameManager.currentScores = 0;
        DataManager.gameData.score = GameManager.currentScores;

        // Restores the free-continue count from the saved data, dropping any in-memory change made
        // since the last save.
        GameManager.watchCountContinue = DataManager.gameData.watchCountContinue;

        yesExitPanel.SetActive(false);
        this.gameObject.SetActive(false);
        SceneManager.LoadScene(1);
    }
}
