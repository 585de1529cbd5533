/*
 * Drives the end-of-stage results panel. StopAllMobs runs as a coroutine: it freezes the player
 * and every listed mob in EndIdle, then shows this panel unless the player died. rewardON must run
 * before the panel is enabled, because OnEnable reads the two flags it sets to pick the reward
 * icon. While the panel is active, Update counts the shown token and kill totals up by one per
 * frame until they reach the current totals in GameManager. OpenUpgradeScene hides the panel and
 * loads the next scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndStagePanel : MonoBehaviour
{
    GameObject player;
    PlayerController playerController;

    public Image openedSlotImage;
    public Image openedSupportImage;

    public Text countAllTotensText, countAllKillsText, openedImageText, rewardAlreadyText;

    int rewardTokens;

    /// <summary>
    /// Only rewardON sets these and only OnEnable reads them; at most one is true at a time.
    /// </summary>
    bool rewardSupport;
    bool rewardSlot;

    /// <summary>
    /// Picks the newly earned reward from the stage's reward string. A reward starting with "Slot"
    /// counts only if this stage is not yet in openedSlots. Any other reward counts as a support
    /// only if updateSupport has no entry under that name. A null reward, or one already owned,
    /// clears both flags.
    /// </summary>
    public void rewardON()
    {
        if (GameManager.levelMass.reward != null)
        {
            if (GameManager.levelMass.reward.StartsWith("Slot"))
            {
                if (GameManager.openedSlots.Contains(GameManager.nameCurrentStage))
                {
                    rewardSlot = false;
                    rewardSupport = false;
                }
                else
                {
                    rewardSlot = true;
                    rewardSupport = false;
                }               
            }
            else if (GameManager.updateSupport.ContainsKey(GameManager.levelMass.reward))
            {
                rewardSlot = false;
                rewardSupport = false;
            }
            else
            {
                rewardSlot = false;
                rewardSupport = true;
            }
        }
        else
        {
            rewardSlot = false;
            rewardSupport = false;
        }
    }

    void OnEnable()
    {
        countAllTotensText.text = GameManager.originsTokens.ToString();
        countAllKillsText.text = GameManager.originsScores.ToString();

        if (rewardSlot)
        {
            openedSlotImage.gameObject.SetActive(true);
            openedSupportImage.gameObject.SetActive(false);            
            rewardAlreadyText.gameObject.SetActive(false);
        }
        else if (rewardSupport)
        {
            openedSlotImage.gameObject.SetActive(false);
            openedSupportImage.gameObject.SetActive(true);            
            rewardAlreadyText.gameObject.SetActive(false);
        }
        else
        {
            // Nothing new is granted here. The already-rewarded text appears only when the stage
            // has a reward at all.
            if (GameManager.levelMass.reward != null)
            {
                rewardAlreadyText.gameObject.SetActive(true);
            }
            else
            {
                rewardAlreadyText.gameObject.SetActive(false);
            }
            openedSlotImage.gameObject.SetActive(false);
            openedSupportImage.gameObject.SetActive(false);            
        }
    }

    void Update()
    {
        if (gameObject.activeSelf)
        {
            // The totals move one step per frame, so they animate: going from 10 to 13 tokens
            // takes three frames. The origins values are written back to GameManager, so the next
            // OnEnable starts from the advanced count.
            if (GameManager.originsTokens < GameManager.currentTokens)
            {
                GameManager.originsTokens++;
                countAllTotensText.text = GameManager.originsTokens.ToString();
            }

            if (GameManager.originsScores < GameManager.currentScores)
            {
                GameManager.originsScores++;
                countAllKillsText.text = GameManager.originsScores.ToString();
            }
        }
    }

    public IEnumerator StopAllMobs()
    {
        // The player is looked up by tag on every run, so an object tagged Player with a
        // PlayerController must exist.
        player = GameObject.FindGameObjectWithTag("Player");
        playerController = player.GetComponent<PlayerController>();
        yield return new WaitForSeconds(1.0f);
        playerController.state = CharacterController.States.EndIdle;
        playerController.CurrentState();
        // Null entries in the mob list are skipped. Each remaining entry needs a MobController.
        foreach (var mobControllerList in playerController.mobs)
        {
            if (mobControllerList != null)
            {
                MobController mobController = mobControllerList.GetComponent<MobController>();
                mobController.state = CharacterController.States.EndIdle;
                mobController.CurrentState();
            }
        }
        yield return new WaitForSeconds(2.0f);

        // After the one-second and two-second waits, the panel opens only if the player survived.
        if (!playerController._dead)
        {
            this.gameObject.SetActive(true);
        }
    }

    public void OpenUpgradeScene()
    {
        if (GameManager.nameCurrentStage == "STAGE 5-3")
        {
            this.gameObject.SetActive(false);
            SceneManager.LoadScene(19);
        }
        else
        {
            this.gameObject.SetActive(false);
            SceneManager.LoadScene(1);
        }    
    }
}
