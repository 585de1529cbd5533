/*
 * Runs the in-game support menu. Opening it pauses time and swipe input and sets each button's
 * state from GameManager.updateSupport and that button's spent flag. Choosing a support spawns a
 * Resources prefab near the player, or for token pickup sets a spawn flag and triggers a pickup
 * pass. It then marks the button spent, hides the HUD support button, closes the panel to resume
 * play and counts the use toward support achievements. AllImagesON clears the spent flags on
 * unlocked supports so they can be chosen again the next time the panel opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportPanel : MonoBehaviour
{


    /// <summary>
    /// These hold spawned instances and cached scene objects. The player is looked up each time the
    /// panel opens, and the actions that position a spawn read it.
    /// </summary>
    GameObject plane;
    GameObject robot;
    GameObject helicopter;
    GameObject helicopterSupport;
    GameObject ui;
    GameObject player;
    UIcontrol uiControl;
    public Button trooperImage;
    public Button medicImage;
    public Button pickTokkensImage;
    public Button airStikeImage;
    public Button robotImage;
    public Button helicopterImage;
    public GameObject panel;
    // Use this for initialization

    void Awake()
    {


        // The scene needs an object tagged DisplayUI with a UIcontrol component when this panel
        // wakes.
        ui = GameObject.FindWithTag("DisplayUI");
        uiControl = ui.GetComponent<UIcontrol>();


    }



    public void OnEnable()
    {
        ReloadSupport();
        // A time scale of 0 pauses the game while the player chooses; ClosePanel restores it to 1.
        Time.timeScale = 0f;
        GameManager.swipeON = false;
        // The player is found again each time the panel opens, rather than once in Awake.
        player = GameObject.FindWithTag("Player");

    }

    public void ReloadSupport()
    {
        // Only children whose names are keys in updateSupport are touched; all others keep their
        // current look.
        foreach (Transform child in panel.transform)
        {


            if (GameManager.updateSupport.ContainsKey(child.name))
            {
                SupportInfoInGame info = child.gameObject.GetComponent<SupportInfoInGame>();

                string _update = GameManager.updateSupport[child.name];
                
                // The value "succes" means unlocked. An unspent button is clickable with no
                // overlay, while a spent one shows the spent label and is disabled. Any other
                // value shows the lock and disables the button.
                if (_update == "succes")
                {
                    if (!info.spent)
                    {
                        info.lockImage.gameObject.SetActive(false);
                        info.spentText.gameObject.SetActive(false);
                        child.gameObject.GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        info.lockImage.gameObject.SetActive(false);
                        info.spentText.gameObject.SetActive(true);
                        child.gameObject.GetComponent<Button>().interactable = false;

                    }
                }
                else
                {
                    info.lockImage.gameObject.SetActive(true);
                    info.spentText.gameObject.SetActive(false);
                    child.gameObject.GetComponent<Button>().interactable = false;

                }
            }
        }
    }


    public void ClosePanel()
    {
        // Undoes OnEnable's pause and swipe block before hiding the panel.
        Time.timeScale = 1f;
        GameManager.SwipeONStart();
        this.gameObject.SetActive(false);

    }

    private void InitHelicopterSupport(GameObject _trooper)
    {

        // The helicopter is placed 50 units above the player and given the trooper prefab to
        // carry.
        helicopterSupport = Instantiate(Resources.Load<GameObject>("Support/HelicopterSupport"));

        //position helicopter
        helicopterSupport.transform.position = player.transform.position + Vector3.up * 50;
        HelicopterSupport helicopterSupportController = helicopterSupport.GetComponent<HelicopterSupport>();
        helicopterSupportController.trooper = _trooper;

    }


    public void Trooper()
    {

        string _trooperType = "";

        // Random.Range with ints excludes the upper bound, so with 3 unlocked types the index is
        // 0, 1 or 2. With no unlocked types, Handgun is used.
        if (GameManager.unlockedTypes.Count > 0)
        {
            int count = Random.Range(0, GameManager.unlockedTypes.Count);
            _trooperType = GameManager.unlockedTypes[count];

        }
        else
        {
            _trooperType = "Handgun";
        }

        // The weapon is set on the prefab loaded from Resources, not on a scene instance, and that
        // prefab is then handed to the helicopter support.
        GameObject trooper = Resources.Load<GameObject>("Mobs/Mob");
        WeaponController trooperGun = trooper.GetComponent<WeaponController>();



        // Each type name maps to one weapon; a name that matches none leaves the prefab's weapon
        // unchanged.
        if (_trooperType == "Handgun") { trooperGun.currentWeapon = WeaponController.Weapons.Pistol; }
        if (_trooperType == "Submachinegun") { trooperGun.currentWeapon = WeaponController.Weapons.Submachinegun; }
        if (_trooperType == "Grenade") { trooperGun.currentWeapon = WeaponController.Weapons.Granade; }
        if (_trooperType == "Assaultrifle") { trooperGun.currentWeapon = WeaponController.Weapons.Automat; }
        if (_trooperType == "Shotgun") { trooperGun.currentWeapon = WeaponController.Weapons.Shotgun; }
        if (_trooperType == "Sniperrifle") { trooperGun.currentWeapon = WeaponController.Weapons.SniperRifle; }
        if (_trooperType == "Bazooka") { trooperGun.currentWeapon = WeaponController.Weapons.Bazooka; }
        if (_trooperType == "HeavyMachineGun") { trooperGun.currentWeapon = WeaponController.Weapons.MachineGun; }
        if (_trooperType == "Flamethrower") { trooperGun.currentWeapon = WeaponController.Weapons.Flamethrower; }
        if (_trooperType == "Laser") { trooperGun.currentWeapon = WeaponController.Weapons.Laser; }



        // The support actions share this order: mark the button spent so ReloadSupport disables it
        // next time, hide the HUD support button, resume play, then count the use.
        InitHelicopterSupport(trooper);
        SupportInfoInGame support = trooperImage.gameObject.GetComponent<SupportInfoInGame>();
        support.spent = true;

        uiControl.supportButton.gameObject.SetActive(false);

        ClosePanel();

        SupportCount();

    }


    public void Medic()
    {

        GameObject trooper = Resources.Load<GameObject>("Mobs/Medic");

        InitHelicopterSupport(trooper);
        SupportInfoInGame support = medicImage.gameObject.GetComponent<SupportInfoInGame>();
        support.spent = true;

        uiControl.supportButton.gameObject.SetActive(false);

        ClosePanel();

        SupportCount();
    }


    public void PickTokensStart()
    {
        // Sets the auto-pick flag and triggers a pickup pass; this support spawns no object.
        SpawnManager.autoPick = true;

        SpawnManager.PickTokens();

        SupportInfoInGame support = pickTokkensImage.gameObject.GetComponent<SupportInfoInGame>();
        support.spent = true;

        uiControl.supportButton.gameObject.SetActive(false);

        ClosePanel();

        SupportCount();


    }

    public void AirStike()
    {
        Vector3 playerPosition = player.transform.position;
        // The plane starts 50 units up and 150 units along +z from the player; a player at
        // (10,0,0) gives (10,50,150).
        Vector3 airStrikePosition = playerPosition + new Vector3(0, 50, 150);

        plane = Instantiate(Resources.Load<GameObject>("Support/Plane"));

        plane.transform.position = airStrikePosition;

        plane.SetActive(true);
        uiControl.AirStrikeImage.SetActive(true);

        SupportInfoInGame support = airStikeImage.gameObject.GetComponent<SupportInfoInGame>();
        support.spent = true;

        uiControl.supportButton.gameObject.SetActive(false);

        ClosePanel();

        SupportCount();
    }

    public void Robot()
    {

        robot = Instantiate(Resources.Load<GameObject>("Support/Robot"));

        robot.transform.position = player.transform.position;
        uiControl.RobotON();

        SupportInfoInGame support = robotImage.gameObject.GetComponent<SupportInfoInGame>();
        support.spent = true;
        uiControl.supportButton.gameObject.SetActive(false);

        ClosePanel();

        SupportCount();


    }
    public void Helicopter()
    {

        helicopter = Instantiate(Resources.Load<GameObject>("Support/HelicopterMob"));

        // The helicopter spawns 10 units above the player, lower than the 50 used for the support
        // helicopter.
        helicopter.transform.position = player.transform.position + Vector3.up * 10;
        uiControl.HelicopterON();

        SupportInfoInGame support = helicopterImage.gameObject.GetComponent<SupportInfoInGame>();
        support.spent = true;

        uiControl.supportButton.gameObject.SetActive(false);

        ClosePanel();

        SupportCount();

        // The counter is capped at 1, so only the first helicopter use unlocks the achievement and
        // stores the value in gameData. SaveData is not called here.
        if (GameManager.achivments.helicopter < 1)
        {
            GameManager.achivments.helicopter += 1;

            if (GameManager.achivments.helicopter == 1)
            {
                AchivmentsController.instance.UnlockAchivment(AchivmentsController.achivment6_Helicopter);
                DataManager.gameData.helicopter = GameManager.achivments.helicopter;

            }
        }

       

    }


    public void AllImagesON()
    {

        // Resets spent on each unlocked support so the next ReloadSupport enables its button
        // again; locked entries are left alone.
        foreach (Transform child in panel.transform)
        {


            if (GameManager.updateSupport.ContainsKey(child.name))
            {
                SupportInfoInGame info = child.gameObject.GetComponent<SupportInfoInGame>();

                if (GameManager.updateSupport[child.name] == "succes")
                {

                    info.spent = false;
                }

            }
        }

    }

    void SupportCount()
    {
        // Counts up to 100 uses, unlocking achievements exactly when the count reaches 10 and 100;
        // after 100 the counter stops. The value is stored in gameData without saving.
        if (GameManager.achivments.support < 100)
        {
            GameManager.achivments.support += 1;


            if (GameManager.achivments.support == 10)
            {
                AchivmentsController.instance.UnlockAchivment(AchivmentsController.achivment7_10support);
            }

            if (GameManager.achivments.support == 100)
            {
                AchivmentsController.instance.UnlockAchivment(AchivmentsController.achivment8_100support);
            }

            DataManager.gameData.support = GameManager.achivments.support;
        }

    }



}
