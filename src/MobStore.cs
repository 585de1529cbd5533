/*
 * Runs the mercenary store as a carousel over the types images, with one image active at a time.
 * Awake marks types listed in GameManager.unlockedTypes as unlocked on their DescriptionTextMob,
 * and Start loads each sprite. OnStore, Left and Right move the active image, then refresh the
 * buttons and texts through DescriptionText. DescriptionText also stores the shown image in
 * currentType, which YesUnlock and AddInSquad act on. Unlocking spends tokens and saves; adding to
 * the squad hands the sprite to UpgradePanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MobStore : MonoBehaviour {

    public Image[] types;
    public Text nameText;
    public Text descriptionText;
    public Text weaponText;
    public Image tokensImage;
    public Image lockImage;
    public Image leftButton;
    Button leftButtonComponent;
    public Image rightButton;
    Button rightButtonComponent;
    public Image selectButton;
    public Image unlockButton;
    public GameObject infoPanel;
    public GameObject buyPanel;
    public GameObject UpgradePanel;
    UpgradePanel upgradePanel;
    Image currentType;

    /// <summary>
    /// Maps image names to the weapon labels shown. Every image in types must be named by one of
    /// these keys, or the lookup in DescriptionText throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, string> names = new Dictionary<string, string>();

    /// <summary>
    /// Index of the shown image in types.
    /// </summary>
    int active;

    void Awake()
    {
        names.Add("Handgun", "Pistol"); //Пистолет
        names.Add("Submachinegun", "Submachine gun");//пп
        names.Add("Grenade", "Grenade");//Граната
        names.Add("Assaultrifle", "Assault rifle");//Автомат            
        names.Add("Shotgun", "Shotgun");//Дробовик
        names.Add("Sniperrifle", "Sniper rifle");//Снайперская винтовка
        names.Add("Bazooka", "Rocket launcher");
        names.Add("HeavyMachineGun", "Heavy machine gun");//тяж пулемет
        names.Add("Flamethrower", "Flamethrower");//Огнемет
        names.Add("Laser", "Combat laser");
        names.Add("AssaultrifleG36", "Assault rifle G36");
        names.Add("RG6", "Grenade launcher");

        leftButtonComponent = leftButton.GetComponent<Button>();
        rightButtonComponent = rightButton.GetComponent<Button>();

        // Awake runs before Start, so LoadImages sees these unlocked flags.
        foreach (Image item in types)
        {
            if (GameManager.unlockedTypes.Contains(item.name))
            {
                DescriptionTextMob text = item.GetComponent<DescriptionTextMob>();
                text.unlocked = true;
            }
        }
    }

    void Start()
    {
        upgradePanel = this.UpgradePanel.GetComponent<UpgradePanel>();
        LoadImages();
    }

    void LoadImages()
    {
        for (int i = 0; i < types.Length; i++)
        {
            string nameType = types[i].name;
            DescriptionTextMob text = types[i].GetComponent<DescriptionTextMob>();

            if (text.unlocked)
            {
                // Sprites are loaded from Resources by the image name, with a _locked suffix for
                // locked types, for example UI/TypeMob/Shotgun_locked.
                Sprite image = Resources.Load<Sprite>("UI/TypeMob/" + nameType);
                types[i].sprite = image;
            }
            else
            {
                Sprite image = Resources.Load<Sprite>("UI/TypeMob/" + nameType + "_locked");
                types[i].sprite = image;
            }
        }
    }

    /// <summary>
    /// Shows the image whose name matches _name, and an empty name shows the first one. A non-empty
    /// name that matches nothing leaves every image hidden and skips the button and text refresh.
    /// </summary>
    public void OnStore(string _name)
    {
        for (int i = 0; i < types.Length; i++)
        {
            if (types[i].name == _name)
            {
                types[i].gameObject.SetActive(true);
                active = i;
            }
            else
            {
                types[i].gameObject.SetActive(false);
            }
        }

        if (_name == string.Empty)
        {
            types[0].gameObject.SetActive(true);
            active = 0;
        }

        // The left button is disabled on the first image and the right button on the last; with a
        // single image both are disabled.
        for (int i = 0; i < types.Length; i++)
        {
            if (types[i].gameObject.activeSelf)
            {
                if (active == 0)
                {
                    leftButtonComponent.interactable = false;
                }
                else {
                    leftButtonComponent.interactable = true;
                }

                if (active == (types.Length - 1)) {
                    rightButtonComponent.interactable = false;
                }
                else {
                    rightButtonComponent.interactable = true;
                }

                DescriptionText(types[i]);
                return;
            }
        }
    }

    void OnDisable()
    {
        // Calls TutorialManager's AllImageON whenever the store is deactivated.
        TutorialManager.instance.AllImageON();
    }

    /// <summary>
    /// Steps to the previous image. It does nothing when the first image is shown, because the i
    /// &gt; 0 test never passes for it.
    /// </summary>
    public void Left() {
        for (int i = 0; i < types.Length; i++) {
            if (types[i].gameObject.activeSelf && i > 0) {
                types[i].gameObject.SetActive(false);
                types[i - 1].gameObject.SetActive(true);

                active = i - 1;
                if (active < (types.Length - 1)) {
                    rightButtonComponent.interactable = true;
                }

                if (active == 0) {
                    leftButtonComponent.interactable = false;
                }

                DescriptionText(types[i - 1]);
                return;
            }
        }
    }

    /// <summary>
    /// Mirror of Left: moves one image forward and does nothing on the last image.
    /// </summary>
    public void Right() {
        for (int i = 0; i < types.Length; i++) {
            if (types[i].gameObject.activeSelf && i < (types.Length - 1)) {
                types[i].gameObject.SetActive(false);
                types[i + 1].gameObject.SetActive(true);

                active = i + 1;
                if (active > 0) {
                    leftButtonComponent.interactable = true;
                }

                if (active == (types.Length - 1)) {
                    rightButtonComponent.interactable = false;
                }

                DescriptionText(types[i + 1]);
                return;
            }
        }
    }

    public void CloseMobStorePlus() {
        TutorialManager.instance.AllImageON();
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts how many entries in trooperInSlot hold this type by name. It then fills the texts and
    /// sets the buttons for one of three cases: a locked arena type, a locked type bought with
    /// tokens, or an unlocked type.
    /// </summary>
    void DescriptionText(Image imageMob) {
        int current = 0;
        foreach (var val in GameManager.trooperInSlot) {
            if (val.Value == imageMob.name) {
                current++;
            }
        }

        DescriptionTextMob text = imageMob.GetComponent<DescriptionTextMob>();
        text.countCurrent = current;
        nameText.text = "Weapon: " + names[imageMob.name];

        string descriptionsText;

        if (!text.unlocked) {
            // Arena types cannot be bought. They show only the kill requirement, with every
            // purchase control hidden.
            if (text.arenaMob) {
                descriptionsText = "\nto unlock this mercenary you need kill " + text.kills + " enemies on Arena";
                tokensImage.gameObject.SetActive(false);
                unlockButton.gameObject.SetActive(false);
                selectButton.gameObject.SetActive(false);
                lockImage.gameObject.SetActive(false);
            }
            else
            {
                descriptionsText = "\nto unlock this mercenary you need " + text.cost + " tokens";
                tokensImage.gameObject.SetActive(true);
                unlockButton.gameObject.SetActive(true);
                selectButton.gameObject.SetActive(false);
                lockImage.gameObject.SetActive(true);
            }
        }
        else {
            tokensImage.gameObject.SetActive(false);
            descriptionsText = "\nIs currently in the squad " + text.countCurrent + "/" + text.countMax;
            unlockButton.gameObject.SetActive(false);
            selectButton.gameObject.SetActive(true);
            lockImage.gameObject.SetActive(false);

            // Select stays clickable while the squad holds fewer than countMax of this type. With
            // countMax 2 and two in the squad, the text reads 2/2 and select is disabled.
            if (text.countCurrent < text.countMax) {               
                selectButton.GetComponent<Button>().interactable = true;
                
            }
            else {                
                selectButton.GetComponent<Button>().interactable = false;
            }
        }

        descriptionText.text = descriptionsText;
        currentType = imageMob;
        text.UpgradeText(weaponText);
    }

    /// <summary>
    /// Opens the buy prompt for the shown locked type when tokens cover its cost, and otherwise
    /// opens the not-enough-tokens panel. Unlocked types do nothing.
    /// </summary>
    public void Unlock() {
        for (int i = 0; i < types.Length; i++) {
            if (types[i].gameObject.activeSelf) {
                DescriptionTextMob text = types[i].GetComponent<DescriptionTextMob>();
                if (GameManager.currentTokens >= text.cost && !text.unlocked) {

                    string _text = "Unlock this mercenary for " + text.cost + " tokens?";
                    buyPanel.SetActive(true);
                    Text txt = buyPanel.GetComponentInChildren<Text>();
                    txt.text = _text;
                }

                if (GameManager.currentTokens < text.cost && !text.unlocked) {
                    infoPanel.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Acts on currentType from the last DescriptionText call, which is the type shown when the
    /// prompt opened. The token balance was checked in Unlock before the prompt opened.
    /// </summary>
    public void YesUnlock() {
        DescriptionTextMob text = currentType.GetComponent<DescriptionTextMob>();
        GameManager.currentTokens -= text.cost;
        DataManager.gameData.tokens = GameManager.currentTokens;
        text.unlocked = true;
        DescriptionText(currentType);
        // Reloads every sprite so the unlocked art replaces the locked one.
        LoadImages();

        upgradePanel.SyncTokens();
        CloseBuyPanel();
        unlockButton.gameObject.SetActive(false);
        selectButton.gameObject.SetActive(true);

        GameManager.unlockedTypes.Add(currentType.name);
        DataManager.gameData.unlockedTypes = GameManager.unlockedTypes;

        // allGuns doubles as a done flag, so once it is set to 11 the achievement is not granted
        // again. It fires when 11 or more types are unlocked.
        if (GameManager.unlockedTypes.Count >= 11 && GameManager.achivments.allGuns != 11)
        {
            GameManager.achivments.allGuns = 11;
            AchivmentsController.instance.UnlockAchivment(AchivmentsController.achivment9_Allguns);
            DataManager.gameData.allGuns = GameManager.achivments.allGuns;
        }

        DataManager.SaveData();
    }

    public void AddInSquad() {
        Sprite sprite = currentType.sprite;
        upgradePanel.CheckSlot(sprite);

        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }

        upgradePanel.CheckSlotsNull();

        // Fires only when trooperInSlot holds exactly 7 entries, and setting fullSquad to 7 keeps
        // it from firing twice.
        if (GameManager.trooperInSlot.Count == 7 && GameManager.achivments.fullSquad != 7)
        {
            GameManager.achivments.fullSquad = 7;
            AchivmentsController.instance.UnlockAchivment(AchivmentsController.achivment5_Fullsquad);
            DataManager.gameData.fullSquad = GameManager.achivments.fullSquad;
        }
    }

    public void CloseInfoPanel() {
        if (infoPanel.activeSelf) {
            infoPanel.SetActive(false);
        }
    }

    public void CloseBuyPanel() {
        if (buyPanel.activeSelf) {
            buyPanel.SetActive(false);
        }
    }
}
