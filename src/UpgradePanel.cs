/*
 * Sets up and drives the pre-battle upgrade screen, where the player fills unit slots, buys armor
 * and support with tokens, picks a skin and starts the next stage or the arena. Start rebuilds the
 * screen from the static GameManager state and the saved DataManager.gameData: it unlocks slots,
 * refills them from saved troopers, restores purchase markers and labels the go button. The public
 * methods are UI button handlers, and they mostly come in open/close pairs. Each handler that
 * opens a panel hides the tutorial hints with AllImageOFF, and the matching close or buy handler
 * shows them again with AllImageON. Every purchase or slot change is copied into
 * DataManager.gameData and saved at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Most references are assigned in the Inspector; the Text fields are found in Start as children of
/// the tokens, skull and go button images.
/// </summary>
public class UpgradePanel : MonoBehaviour
{
    [Header("Panels/Buttons")]
    public GameObject upgradePanel;             
    public GameObject mobsStore;
    private MobStore ms;

    public GameObject lockMobInfo;

    public Image currentSlot;
    public List<Image> slots;
    public Sprite defaultImage;                           

    public Button goButton;
    private Text goButtonText;

    public Image tokens;
    private Text tokensCount;

    public Image skull;
    private Text scoreCount;

    public GameObject infoPanel;

    public GameObject arenaInfo;
    public Button arenaInfoNext;

    public GameObject hardModeText;

    [Header("Armor")]
    public GameObject armorPanel;
    public Button armorPlus;         
    public Image armorON;
    public Button buyArmor;
    public int costArmor;

    [Header("Support")]
    public GameObject supportPanel;
    public Image warningImage;                         
    private Animator animatorWarningImage;

    private UIcontrol uiControl;

    public GameObject supportBuyPanel;
    public Image supportBuyImage;
    public Image supportON;
    public Button supportPlus;
    public Button buySupport;
    public int costSupport;

    [Header("Skins")]
    public GameObject skinPanel;
    public Image skinImage;
    public Sprite[] skinTextures;
    public Image warningImageSkin;

    [Header("Reward")]
    public Text textCostReward;

    private void Start()
    {
        if (GameManager.hardMode)
            hardModeText.SetActive(true);
        else
            hardModeText.SetActive(false);

        uiControl = GameObject.FindWithTag("DisplayUI").GetComponent<UIcontrol>();

        ms = mobsStore.GetComponent<MobStore>();

        animatorWarningImage = warningImage.GetComponent<Animator>();
        tokensCount = tokens.GetComponentInChildren<Text>();
        scoreCount = skull.GetComponentInChildren<Text>();

        scoreCount.text = DataManager.gameData.score.ToString();

        SyncTokens();

        // Slots must be unlocked before this loop, because CheckSlot only fills a slot whose
        // SlotInfo is already unlocked. CheckSlot reads currentSlot rather than taking the slot as
        // a parameter, so the loop sets it before each call.
        UnlockSlots();
        foreach (var slot in slots)
        {
            currentSlot = slot;      
            if(GameManager.trooperInSlot.ContainsKey(slot.name))
            {
                var value = GameManager.trooperInSlot[slot.name];
                // CheckSlot stores sprite.name as the trooper, so the sprite under UI/TypeMob must
                // be named exactly like the saved value.
                Sprite currentSprite = Resources.Load<Sprite>("UI/TypeMob/" + value);
                CheckSlot(currentSprite);
            }
        }            

        if (DataManager.gameData.armorPurchased == true)
        {
            armorPlus.interactable = false;
            armorON.gameObject.SetActive(true);
        }
        else
        {
            armorPlus.interactable = true;
            armorON.gameObject.SetActive(false);
        }

        // The support purchase row is shown only when some entry in updateSupport has the value
        // "succes"; otherwise the purchase state is not restored at all.
        if (GameManager.updateSupport.ContainsValue("succes"))
        {
            supportBuyImage.gameObject.SetActive(true);

            if (DataManager.gameData.supportPurchased == true)
            {
                supportPlus.interactable = false;
                supportON.gameObject.SetActive(true);
            }
            else
            {
                supportPlus.interactable = true;
                supportON.gameObject.SetActive(false);
            }
        }
        else
        {
            supportBuyImage.gameObject.SetActive(false);
        }

        CheckSlotsNull();

        goButtonText = goButton.GetComponentInChildren<Text>();
        if (GameManager.gameMode == GameManager.GameMode.MainGameMode)
        {
            // The button label is the scene's file name taken from its build path. For example,
            // "Assets/Scenes/Stage 3.unity" splits on "/" and "." into Assets, Scenes, Stage 3 and
            // unity, and the second-to-last entry, "Stage 3", is used.
            GameManager.nameNextStage = SceneUtility.GetScenePathByBuildIndex(GameManager.nextStage);           
            string[] split = { "/", "." };
            string[] arrString = GameManager.nameNextStage.Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            goButtonText.text = arrString[arrString.Length - 2];
            arenaInfo.gameObject.SetActive(false);
        }
        if (GameManager.gameMode == GameManager.GameMode.ArenaMode)
        {
            goButtonText.text = "Arena";
            // The arena hint is hidden on the first arena visit, which only sets the flag, so the
            // hint appears from the next visit on.
            if (TutorialManager.arenaImageON)
                arenaInfo.gameObject.SetActive(true);
            else
            {
                arenaInfo.gameObject.SetActive(false);
                TutorialManager.arenaImageON = true;
            }
        }

        TutorialManager.instance.AllImageON();
        if (GameManager.newSupport == true)
        {
            WarningON();
        }

        SetSkin(); //Скины

        // Cкины обучающее окно
        if (GameManager.openedSlots.Count >= 2)
        {
            if (!TutorialManager.tutorial.Contains(warningImageSkin.name))
            {
                warningImageSkin.gameObject.SetActive(true);
                warningImageSkin.GetComponent<Animator>().SetBool("start", true);
            }
        }

        // The default skin resets all four stat multipliers to 1, mirrors them into the save data
        // and saves, so no earlier skin bonus carries over.
        if(GameManager.currentSkin == "default")
        {
            GameManager.speed = 1;
            GameManager.vitality = 1;
            GameManager.rateOfFire = 1;
            GameManager.damage = 1;
            DataManager.gameData.damage = GameManager.damage;
            DataManager.gameData.speed = GameManager.speed;
            DataManager.gameData.rateOfFire = GameManager.rateOfFire;
            DataManager.gameData.vitality = GameManager.vitality;
            DataManager.SaveData();
        }
    }

    /// <summary>
    /// The skin image keeps its current sprite if no name matches currentSkin; if several match,
    /// the last one in the array wins.
    /// </summary>
    public void SetSkin()
    {
        foreach (var sprite in skinTextures)
        {            
            if (sprite.name == GameManager.currentSkin)
            {
                skinImage.sprite = sprite;
            }
        }
    }

    public void CloseArenaInfo()
    {
        arenaInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// If the current slot is locked, nothing changes and nothing is saved. Otherwise the slot
    /// shows the sprite, and the trooper name is written to the saved slot map, overwriting an
    /// existing entry or adding a new one, before saving.
    /// </summary>
    public void CheckSlot(Sprite sprite)
    {       
        var slotInfo = currentSlot.GetComponent<SlotInfo>();
        if (slotInfo.unlocked == true)
        {            
            currentSlot.sprite = sprite;
            slotInfo.filled = true;
            slotInfo.trooper = sprite.name;
            
            // Whether to overwrite or add is decided by the key in GameManager.trooperInSlot,
            // while the write goes to DataManager.gameData.trooperInSlot.
            if(GameManager.trooperInSlot.ContainsKey(currentSlot.name))
            {
                DataManager.gameData.trooperInSlot[currentSlot.name] = slotInfo.trooper;
            }
            else
            {
                DataManager.gameData.trooperInSlot.Add(currentSlot.name, slotInfo.trooper);
            }
            DataManager.SaveData();
        }
    }

    /// <summary>
    /// A slot unlocks when openedSlots contains "STAGE " plus its openedAfterStage value; for
    /// example, a value of "2" needs "STAGE 2". Hiding all of the slot's children removes whatever
    /// is drawn over it while locked.
    /// </summary>
    public void UnlockSlots()
    {
        foreach (var slot in slots)
        {          
            var slotInfo = slot.GetComponent<SlotInfo>();
            if(GameManager.openedSlots.Contains("STAGE " + slotInfo.openedAfterStage))
            {
                slotInfo.unlocked = true;
                foreach (Transform child in slot.transform)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The go button stays disabled while no slot holds a trooper in GameManager.trooperInSlot.
    /// </summary>
    public void CheckSlotsNull()
    {
        if (GameManager.trooperInSlot.Keys.Count == 0)
        {
            goButton.interactable = false;
        }
        else
        {
            goButton.interactable = true;
        }
    }

    public void SyncTokens()
    {
        tokensCount.text = GameManager.currentTokens.ToString();
    }

    public void Back()
    {
        TutorialManager.instance.AllImageOFF();
        SceneManager.LoadScene(0);        
    }

    /// <summary>
    /// If the game mode is neither of the two checked modes, no scene is loaded, but the button is
    /// still disabled.
    /// </summary>
    public void GO()
    {
        TutorialManager.instance.AllImageOFF();
        if (GameManager.gameMode == GameManager.GameMode.MainGameMode)
        {
            SceneManager.LoadSceneAsync(GameManager.nextStage);
        }
        if (GameManager.gameMode == GameManager.GameMode.ArenaMode)
        {
            SceneManager.LoadSceneAsync(GameManager.arenaStage);
        }
        // The load is asynchronous, so disabling the button keeps a second tap from starting
        // another load.
        goButton.interactable = false;        
    }

    public void SupportON()
    {        
        if (TutorialManager.instance.parentTapSupportStore.activeSelf)
            TutorialManager.instance.ImageOFF(TutorialManager.instance.parentTapSupportStore);
        TutorialManager.instance.AllImageOFF();

        // Closing the warning also persists newSupport as false, so the warning does not come back
        // in a later Start.
        if (warningImage.gameObject.activeSelf)
        {
            warningImage.gameObject.SetActive(false);
            GameManager.newSupport = false;
            DataManager.gameData.newSupport = GameManager.newSupport;
            DataManager.SaveData();
        }        

        supportPanel.SetActive(true);
    }

    /// <summary>
    /// Tapping a locked slot only shows its unlock message. Tapping an unlocked slot opens the
    /// store with the slot's current trooper, unless the store is already open.
    /// </summary>
    public void MobStorePlus(Image slot)
    {
        currentSlot = slot;
        SlotInfo slotInfo = currentSlot.GetComponent<SlotInfo>();
        if (slotInfo.unlocked == false)
        {
            LockMobInfo(slotInfo.openedAfterStage);
            return;
        }

        if (TutorialManager.instance.parentTapMobStore.activeSelf)
            TutorialManager.instance.ImageOFF(TutorialManager.instance.parentTapMobStore);
        TutorialManager.instance.AllImageOFF();

        if (!mobsStore.activeSelf)
        {
            mobsStore.SetActive(true);
            ms.OnStore(slotInfo.trooper);
        }     
    }    

    public void TokensPlus()
    {
        TutorialManager.instance.AllImageOFF();
    }

    /// <summary>
    /// The buy button is enabled only when the token balance covers costArmor; for example, 40
    /// tokens against a cost of 50 leave it disabled.
    /// </summary>
    public void ArmorPanel()
    {
        TutorialManager.instance.AllImageOFF();

        armorPanel.SetActive(true);
        if (GameManager.currentTokens < costArmor)
        {
            buyArmor.interactable = false;
        }
        else
        {
            buyArmor.interactable = true;
        }
    }

    /// <summary>
    /// The token balance is checked in ArmorPanel, which enables this button only when the tokens
    /// cover costArmor. The new balance is shown, copied into the save data and saved before the
    /// panel closes.
    /// </summary>
    public void BuyArmor()
    {
        TutorialManager.instance.AllImageON();

        armorON.gameObject.SetActive(true);
        armorPlus.interactable = false;
        GameManager.armor = true;
        DataManager.gameData.armorPurchased = true;
        GameManager.currentTokens -= costArmor;
        SyncTokens();
        DataManager.gameData.tokens = GameManager.currentTokens;
        DataManager.SaveData();
        CloseArmorPanel();
    }

    /// <summary>
    /// The buy button is enabled only when currentTokens is at least costSupport.
    /// </summary>
    public void SupportPanel()
    {
        TutorialManager.instance.AllImageOFF();

        supportBuyPanel.SetActive(true);
        if (GameManager.currentTokens < costSupport)
        {
            buySupport.interactable = false;
        }
        else
        {
            buySupport.interactable = true;
        }
    }

    /// <summary>
    /// Like BuyArmor, this relies on SupportPanel having enabled the button only when tokens cover
    /// costSupport.
    /// </summary>
    public void BuySupport()
    {
        TutorialManager.instance.AllImageON();

        supportON.gameObject.SetActive(true);
        supportPlus.interactable = false;
        GameManager.support = true;
        DataManager.gameData.supportPurchased = GameManager.support;
        GameManager.currentTokens -= costSupport;
        SyncTokens();
        DataManager.gameData.tokens = GameManager.currentTokens;
        DataManager.SaveData();
        CloseSupportPanel();
    }

    /// <summary>
    /// The message comes out on two lines; for a value of "3" it reads "Will be unlocked after",
    /// then "3 stage".
    /// </summary>
    public void LockMobInfo(string text)
    {
        TutorialManager.instance.AllImageOFF();

        if (!lockMobInfo.activeSelf)
        {
            lockMobInfo.SetActive(true);
        }
        Text infoText = lockMobInfo.GetComponentInChildren<Text>();        
        infoText.text = "Will be unlocked after \n" + text + " stage";
    }
    public void CloseLockMobInfo()
    {
        TutorialManager.instance.AllImageON();

        lockMobInfo.SetActive(false);
    }

    public void CloseArmorPanel()
    {
        TutorialManager.instance.AllImageON();

        armorPanel.SetActive(false);
    }

    public void CloseSupportPanel()
    {
        TutorialManager.instance.AllImageON();

        supportBuyPanel.SetActive(false);
    }

    /// <summary>
    /// The warning's Animator starts its animation through the "start" bool.
    /// </summary>
    public void WarningON()
    {
        warningImage.gameObject.SetActive(true);
        animatorWarningImage.SetBool("start", true);
    }

    public void PanelStoreON()
    {
        uiControl.panelStore.SetActive(true);
        // The token count is copied into the store panel each time it opens, so it reflects
        // purchases made on this screen.
        uiControl.countTokens.text = string.Empty + GameManager.currentTokens;
    }

    /// <summary>
    /// Adding the hint's name to the tutorial list keeps Start from showing the skin hint again.
    /// </summary>
    public void PanelSkinON()
    {
        skinPanel.SetActive(true);
        warningImageSkin.gameObject.SetActive(false);
        TutorialManager.tutorial.Add(warningImageSkin.name);
    }
}
