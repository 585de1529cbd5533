/*
 * Fills the in-stage settings panel each time it is enabled: stage name, token and kill totals,
 * the stage's token reward, and which exit text applies. Arena stages, recognised by a name
 * starting with Arena, show the tokens earned on the stage; other stages show the fixed stage
 * reward. The slot and support reward icons follow the same rules as EndStagePanel.rewardON.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsController : MonoBehaviour {

    public GameObject panelSettings;
    public Slider cameraSlider;

    public Toggle soundToggle;
    public Toggle musicToggle;

    public Text tokensText, maxKillsText, stage, textExit, textExitArena;

    public Image slotReward;
    Text textSlotReward;
    public Image supportReward;
    Text textSupportReward;

    public Image tokensReward;
    Text textTokensReward;

    void OnEnable()
    {
        stage.text = "" + GameManager.nameCurrentStage;

        // Looked up on every enable rather than cached.
        textTokensReward = tokensReward.GetComponentInChildren<Text>();

        if (GameManager.nameCurrentStage.StartsWith("Arena"))
        {
            textTokensReward.text = "+" + GameManager.currentTokensOnStage;
            textExit.gameObject.SetActive(false);
            textExitArena.gameObject.SetActive(true);
        }
        else {
            textTokensReward.text = "+" + GameManager.rewardTokens;
            textExit.gameObject.SetActive(true);
            textExitArena.gameObject.SetActive(false);
        }

        tokensText.text = "" + GameManager.currentTokens;
        maxKillsText.text = "" + GameManager.currentScores;

        // Trace for a reward starting with Slot on a stage already in openedSlots. The first block
        // hides both icons. The second block changes nothing unless updateSupport has that key,
        // because its else-if skips names starting with Slot.
        if (GameManager.levelMass.reward != null) {
            if (GameManager.levelMass.reward.StartsWith("Slot")) {
                if (GameManager.openedSlots.Contains(GameManager.nameCurrentStage)) {
                    slotReward.gameObject.SetActive(false);
                    supportReward.gameObject.SetActive(false);                    
                }
                else {
                    slotReward.gameObject.SetActive(true);
                    supportReward.gameObject.SetActive(false);                    
                }
            }

            if (GameManager.updateSupport.ContainsKey(GameManager.levelMass.reward)) {
                slotReward.gameObject.SetActive(false);
                supportReward.gameObject.SetActive(false);                
            }
            else if (!GameManager.levelMass.reward.StartsWith("Slot")) {
                slotReward.gameObject.SetActive(false);
                supportReward.gameObject.SetActive(true);                
            }
        }
        else {
            slotReward.gameObject.SetActive(false);
            supportReward.gameObject.SetActive(false);
        }
    }

    public void CameraSize()
    {
    }
}
