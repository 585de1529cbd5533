/*
 * Shows the stage intro card with the task text and pauses the game until StartStage resumes it.
 * On stages already in finaledStages, except STAGE 5-3, it also offers a fast forward that spends
 * 100 tokens to skip to the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageImageControl : MonoBehaviour
{
    Text text;
    public Button fastForward;
    private const string bannerADS = "ca-app-pub-0000000000000000/0000000000"; //ID рекламного блока

    int costFastForward = 100;

    public void OnImage(int kills)
    {
        GameManager.swipeON = false;

        // Activation comes first because GetComponentInChildren without includeInactive skips
        // inactive objects.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        text = GetComponentInChildren<Text>();

        Scene scene = SceneManager.GetActiveScene();
        if (GameManager.gameMode == GameManager.GameMode.MainGameMode)
        {
            if (GameManager.levelMass.bossON)
            {
                text.text = scene.name + "\nTASK: KILL " + kills + " ENEMIES \n AND KILL BOSS ";
            }
            else
            {
                text.text = scene.name + "\nTASK: KILL " + kills + " ENEMIES";
            }
        }

        if (GameManager.gameMode == GameManager.GameMode.ArenaMode)
        {
            text.text = scene.name + "\nTASK: KILL THE MAXIMUM OF ENEMIES";
        }

        // Pauses time-driven updates until StartStage sets the scale back to 1.
        Time.timeScale = 0;

        if ((GameManager.finaledStages.Contains(GameManager.nameCurrentStage)) && GameManager.nameCurrentStage != "STAGE 5-3") {
            fastForward.gameObject.SetActive(true);

            // The button is shown but greyed out when tokens are short: 99 tokens disables it, 100
            // enables it.
            if (GameManager.currentTokens < costFastForward) {
                fastForward.interactable = false;
            }
            else {
                fastForward.interactable = true;
            }           
        }
        else {
            fastForward.gameObject.SetActive(false);
        }
    }

    public void StartStage()
    {
        Time.timeScale = 1;
        GameManager.SwipeONStart();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The button is clickable only with enough tokens, so there is no balance check here. The
    /// saved progress marks the current stage as finished and resets free continues to 2.
    /// </summary>
    public void FastForward() {
        // загружаем следующую сцену
        SceneManager.LoadScene(GameManager.currentStage + 1);

        // убрать costFastForward у игрока
        GameManager.currentTokens -= costFastForward;
        DataManager.gameData.tokens = GameManager.currentTokens;

        DataManager.gameData.finalStage = GameManager.currentStage;
        GameManager.nextStage = GameManager.currentStage + 1;
        GameManager.watchCountContinue = 2;
        DataManager.gameData.watchCountContinue = GameManager.watchCountContinue;

        DataManager.SaveData();
    }
}
