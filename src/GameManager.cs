/*
 * Holds the game's progress, settings and per-stage state in static fields that the rest of the
 * program reads and writes. The first manager to wake copies these values from DataManager and
 * then survives every scene load. After each load, the manager reads the active scene's build
 * index and name, fills levelMass with that stage's kill goal, enemies and rewards, and resets the
 * per-stage counters and UI. EndStage either spawns a boss or closes the stage, banking tokens,
 * unlocks and records and saving them. GameOver and StopProgress handle a lost run, and
 * LoadNextStage loads whichever build index EndStage or GameOver chose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
    {

    /// <summary>
    /// Set by the first Awake. Any later manager compares itself with this, and the static
    /// coroutine helpers below are started through it.
    /// </summary>
    public static GameManager instance = null;


    /// <summary>
    /// Build index that LoadNextStage loads. It is chosen by Awake from the saved final stage, then
    /// overwritten by EndStage or GameOver.
    /// </summary>
    public static int nextStage;
    public static string nameNextStage;
    /// <summary>
    /// Build index a lost main-mode run restarts from. The initializer value only serves as Awake's
    /// fallback when no start stage was saved; checkpoint stages overwrite it on load.
    /// </summary>
    public static int startStage = 2;

    /// <summary>
    /// Build index of the active scene, refreshed on every load. EndStage compares it with 18 to
    /// decide whether progress wraps.
    /// </summary>
    public static int currentStage;
    public static string nameCurrentStage;

    /// <summary>
    /// Stage definition filled by levelMassBuild from the scene name. OnLevelWasLoaded and EndStage
    /// read its kill goal, reward, bonus tokens and boss flag.
    /// </summary>
    public static LevelMass levelMass;

    /// <summary>
    /// Set when a stage completes and cleared again on the next scene load.
    /// </summary>
    public static bool end;
    public static int arenaStage = 20;

    public static bool musicVolume = true;
    public static bool sfxVolume = true;
    public static bool cameraOrto = true;
    /// <summary>
    /// 1 or 0 mirrors of sfxVolume and musicVolume, set in Awake from the saved booleans.
    /// </summary>
    public static int globalSound = 1;
    public static int globalMusic = 1;
    public static bool hardMode = false;
    /// <summary>
    /// 5 in hard mode and 1 otherwise. It is recomputed on each scene load before levelMassBuild
    /// runs, so it scales that stage's kill goal and enemy cap.
    /// </summary>
    public static int hardCoef = 1;


    /// <summary>
    /// Progress collections loaded from DataManager.gameData in Awake and written back to it.
    /// EndStage appends completed stage names plus slot and support unlocks.
    /// </summary>
    public static List<string> finaledStages = new List<string>();
    public static List<string> openedSlots = new List<string>();
    public static List<string> unlockedTypes = new List<string>();
    public static Dictionary<string, string> trooperInSlot = new Dictionary<string, string>();
    public static Dictionary<string, string> updateSupport = new Dictionary<string, string>();
    public static List<string> unlockedSkins = new List<string>();

    /// <summary>
    /// Reset to 2 and saved each time a stage completes.
    /// </summary>
    public static int watchCountContinue;
    public static int watchCountContinueArena;
    public static bool ADS = false;

    public static Achivments achivments;

    public static bool GPSEnter = false;

    public static Arena arena;
    public static GameControl control;
    public static bool swipeON;

    public static bool armor;
    public static bool support;
    public static bool newSupport;

    /// <summary>
    /// Both start at levelMass.needKills on every stage load.
    /// </summary>
    public static int enemiesOnStage;
    public static int needKillsOnStage;

    /// <summary>
    /// Running totals across stages. The OnStage counters below collect one stage's gains, and
    /// EndStage or GameOver folds them into these totals.
    /// </summary>
    public static int currentScores;
    public static int currentTokens;

    /// <summary>
    /// Snapshot of the running totals taken when a stage starts.
    /// </summary>
    public static int originsTokens;
    public static int originsScores;
    public static int currentScoresOnStage;
    public static int currentTokensOnStage;

    /// <summary>
    /// Bonus for finishing the current stage, copied from levelMass. EndStage adds it, but GameOver
    /// does not.
    /// </summary>
    public static int rewardTokens;

    public static int recordKills;
    public static int recordScore;


    /// <summary>
    /// Multipliers loaded from save data in Awake; they stay at 1 until then.
    /// </summary>
    public static float speed = 1f;
    public static float vitality = 1f;
    public static float rateOfFire = 1f;
    public static float damage = 1f;



    public enum GameControl
    {
        Swipe,
        PadLeft,
        PadRight
    }

    /// <summary>
    /// Found by tag on each load. uiControl is static so the static methods below can reach the
    /// current scene's UI.
    /// </summary>
    GameObject ui;
    static UIcontrol uiControl;

    public enum GameMode
    {
        MainGameMode,
        ArenaMode,
        zMode
    }

    public static GameMode gameMode;

    public static string currentSkin;

    

    /// <summary>
    /// Runs the load sequence once per session. The first manager claims instance, stays alive
    /// across scene changes and copies every saved value into the static fields. It then saves, so
    /// values normalized here reach disk. ClearData also calls it directly after wiping the save.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {

            // A duplicate manager from a reloaded scene is destroyed and leaves the static state
            // as it is.
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // The save object is created before loading so gameData exists even when nothing has been
        // stored yet.
        DataManager.CreateData();
        DataManager.LoadData();

        // Resumes after the last finished stage, so a saved finalStage of 5 gives nextStage 6.
        // With finalStage 0 the saved start stage is used, and if that is also 0, the static
        // default of 2. The default is read here before startStage is overwritten from the save
        // further down.
        if (DataManager.gameData.finalStage == 0)
        {
            nextStage = DataManager.gameData.startStage;
            if (DataManager.gameData.startStage == 0) nextStage = startStage;
        }
        else nextStage = DataManager.gameData.finalStage + 1;

        openedSlots = DataManager.gameData.openedSlots;
        finaledStages = DataManager.gameData.finaledStages;

        currentScores = DataManager.gameData.score;
        currentTokens = DataManager.gameData.tokens;

        trooperInSlot = DataManager.gameData.trooperInSlot;
        unlockedTypes = DataManager.gameData.unlockedTypes;
        updateSupport = DataManager.gameData.updateSupport;
        recordKills = DataManager.gameData.recordKills;
        recordScore = DataManager.gameData.recordScore;

        armor = DataManager.gameData.armorPurchased;
        support = DataManager.gameData.supportPurchased;
        newSupport = DataManager.gameData.newSupport;

        watchCountContinue = DataManager.gameData.watchCountContinue;

        ADS = DataManager.gameData.ADS;

        musicVolume = DataManager.gameData.musicVolume;
        sfxVolume = DataManager.gameData.sfxVolume;
        cameraOrto = DataManager.gameData.cameraOrto;
        hardMode = DataManager.gameData.hardMode;

        if (musicVolume) globalMusic = 1;
        else globalMusic = 0;

        if (sfxVolume) globalSound = 1;
        else globalSound = 0;

        achivments.kills = DataManager.gameData.kills;
        achivments.killsKnife = DataManager.gameData.killsKnife;
        achivments.support = DataManager.gameData.support;
        achivments.firstRush = DataManager.gameData.firstRush;
        achivments.fullSquad = DataManager.gameData.fullSquad;
        achivments.allGuns = DataManager.gameData.allGuns;
        achivments.helicopter = DataManager.gameData.helicopter;
        achivments.theEnd = DataManager.gameData.theEnd;

        startStage = DataManager.gameData.startStage;

        control = DataManager.gameData.control;

        currentSkin = DataManager.gameData.currentSkin;

        // A save without a skin gets "default", which is written back so the SaveData call at the
        // end stores it.
        if (currentSkin == null)
        {
            currentSkin = "default";
            DataManager.gameData.currentSkin = currentSkin;
        }

        // Rebuilds the saved skin list without duplicates, keeping first-seen order: a saved list
        // a, b, a becomes a, b. An empty saved list leaves the static list as it was.
        if(DataManager.gameData.unlockedSkins.Count > 0)
        {
            List<string> list = new List<string>();
            unlockedSkins = DataManager.gameData.unlockedSkins;
            foreach (string name in unlockedSkins)
            {
               name.ToLower();
               if (!list.Contains(name)) 
                        list.Add(name);
            }
            unlockedSkins = list; 
            DataManager.gameData.unlockedSkins = unlockedSkins;
        }


        // The arena reward table is rebuilt on every Awake. It maps integer keys to item names,
        // and the entries are not inserted in key order.
        arena.rewardsArena = new Dictionary<int, string>()
        {
            { 25,"yellow"},
            { 50,"grey"},
            { 150,"AssaultrifleG36"},
            { 75,"green"},
            { 100,"blue"},
            { 200,"black"},
            { 300,"white"},
            { 500,"red"},
        };


        damage = DataManager.gameData.damage;
        speed = DataManager.gameData.speed;
        rateOfFire = DataManager.gameData.rateOfFire;
        vitality = DataManager.gameData.vitality;

        // Saving here persists the values normalized above, such as the default skin and the
        // deduplicated skin list.
        DataManager.SaveData();

    }

/// <summary>
/// Runs after every scene load on the surviving manager. Every scene must contain an object tagged
/// DisplayUI that carries UIcontrol, because the lookup below is used without a null check.
/// </summary>
void OnLevelWasLoaded ()
    {
        if (hardMode) hardCoef = 5;
        else hardCoef = 1;

        Scene CurrentScene = SceneManager.GetActiveScene();
        currentStage = CurrentScene.buildIndex;
        nameCurrentStage = CurrentScene.name;
        // Must come after the hardCoef and scene-name updates above, since it branches on the name
        // and multiplies by the coefficient.
        levelMassBuild();

        ui = GameObject.FindWithTag("DisplayUI");
        uiControl = ui.GetComponent<UIcontrol>();
        uiControl.gameOverPanel.gameObject.SetActive(false);
        uiControl.supportButton.gameObject.SetActive(false);


        // Menu, upgrade and end scenes only hide the gameplay canvas and return early. This leaves
        // the stage counters and the totals snapshot below untouched.
        if (nameCurrentStage == "StartMenu" || nameCurrentStage == "UpgradeScene" || nameCurrentStage == "End")
        {
            if (uiControl.canvasUI.gameObject.activeSelf)
            {
                uiControl.canvasUI.gameObject.SetActive(false);
                uiControl.gamePanel.gameObject.SetActive(false);
            }
            return;
        }
        else
        {
            uiControl.canvasUI.gameObject.SetActive(true);
            uiControl.gamePanel.gameObject.SetActive(true);
            uiControl.endStagePanel.GetComponent<EndStagePanel>().rewardON();

        }


        // The kill goal comes from the levelMass just built, and the stage image is told how many
        // kills are needed.
        enemiesOnStage = levelMass.needKills;
        needKillsOnStage = enemiesOnStage;
        if (uiControl.StageImage != null)
            uiControl.StageImage.GetComponent<StageImageControl>().OnImage(needKillsOnStage);


        // Per-stage counters restart at zero, and the current totals are snapshotted before the
        // token and score displays refresh.
        SpawnManager.currentCountEnemies = 0;
        currentScoresOnStage = 0;
        currentTokensOnStage = 0;
        originsTokens = currentTokens;
        originsScores = currentScores;
        uiControl.UpdateTokens();
        uiControl.UpdateScores();
        rewardTokens = levelMass.rewardTokens;
        SpawnManager.autoPick = false;
        uiControl.pauseButton.gameObject.SetActive(true);
        end = false;

        if (uiControl.pausePanel.activeSelf) uiControl.pausePanel.SetActive(false);

        SupportPanel supportPanel = uiControl.SupportPanel.GetComponent<SupportPanel>();
        supportPanel.AllImagesON();

        // Checkpoint stages record their build index as the restart point and save it immediately.
        // A later game over then returns here instead of to the earlier restart point.
        if (levelMass.saveStage)
        {
            startStage = currentStage;
            DataManager.gameData.startStage = startStage;
            DataManager.SaveData();
        }

        // Shows the on-screen pad that matches the saved control mode; Swipe hides both pads.
        if (control == GameControl.Swipe)
        {
            uiControl.leftPad.SetActive(false);
            uiControl.rightPad.SetActive(false);
        }

        if (control == GameControl.PadLeft)
        {
            uiControl.leftPad.SetActive(true);
            uiControl.rightPad.SetActive(false);
        }

        if (control == GameControl.PadRight)
        {
            uiControl.leftPad.SetActive(false);
            uiControl.rightPad.SetActive(true);
        }
    }

    /// <summary>
    /// Fills levelMass for the scene named nameCurrentStage. Kill goals and enemy caps scale with
    /// hardCoef, so STAGE 1-1 needs 5 kills normally and 25 in hard mode. A name with no matching
    /// branch, such as a menu scene, leaves levelMass as it was.
    /// </summary>
    void levelMassBuild()
    {

        if (nameCurrentStage == ("STAGE 1-1"))
        {
            levelMass.bossON = false;
            levelMass.needKills = 5 * hardCoef;
            levelMass.reward = "Slot2";
            levelMass.rewardTokens = 100;

            levelMass.enemies = new string[] { "Enemy", "Enemy", "EnemyAssault" };
            levelMass.enemiesStatic = new string[] { "Enemy" };
            levelMass.maxCountEnemies = 3 * hardCoef;
            levelMass.saveStage = true;
        }

        else if (nameCurrentStage == ("STAGE 1-2"))
        {
            levelMass.bossON = false;
            levelMass.needKills = 10 * hardCoef;
            levelMass.reward = "Trooper";
            levelMass.rewardTokens = 150;

            levelMass.enemies = new string[] { "Enemy", "EnemyAssault", "EnemyElite" };
            levelMass.enemiesStatic = new string[] { "Enemy" };
            levelMass.maxCountEnemies = 5 * hardCoef;
            levelMass.saveStage = false;
        }

        else if (nameCurrentStage == ("STAGE 1-3"))
        {
            levelMass.bossON = false;
            levelMass.needKills = 15 * hardCoef;
            levelMass.reward = "Slot3";
            levelMass.rewardTokens = 200;

            levelMass.enemies = new string[] { "Enemy", "EnemyAssault", "EnemyElite", "EnemyCommander", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemyAssault" };
            levelMass.maxCountEnemies = 6 * hardCoef;
            levelMass.saveStage = false;
        }

        else if (nameCurrentStage == ("STAGE 1-4"))
        {
            levelMass.bossON = false;
            levelMass.needKills = 20 * hardCoef;
            levelMass.reward = "Medic";
            levelMass.rewardTokens = 250;

            levelMass.enemies = new string[] { "Enemy", "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander"};
            levelMass.enemiesStatic = new string[] { "EnemyAssault", "EnemySniper" };
            levelMass.maxCountEnemies = 7 * hardCoef;
            levelMass.saveStage = false;
        }

        else if (nameCurrentStage == ("STAGE 1-5"))
        {
            // Boss stages load a boss prefab from Resources. While bossON is true, EndStage spawns
            // this boss instead of finishing the stage.
            levelMass.bossON = true;
            levelMass.bossGameobject = Resources.Load<GameObject>("Enemies/BossEnemy");
            levelMass.needKills = 25 * hardCoef;
            levelMass.reward = "Slot4";
            levelMass.rewardTokens = 300;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander" };
            levelMass.enemiesStatic = new string[] { "EnemyAssault", "EnemySniper", "EnemyGrenade" };
            levelMass.maxCountEnemies = 7 * hardCoef;
            levelMass.saveStage = false;
        }

        else if (nameCurrentStage == ("STAGE 2-1"))
        {
            levelMass.bossON = false;
            levelMass.needKills = 30 * hardCoef;
            levelMass.reward = "PickUpTokens";
            levelMass.rewardTokens = 350;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander" };
            levelMass.enemiesStatic = new string[] { "EnemyAssault", "EnemySniper", "EnemyGrenade" };
            levelMass.maxCountEnemies = 7 * hardCoef;
            levelMass.saveStage = true;
        }
        else if (nameCurrentStage == ("STAGE 2-2"))
        {
            levelMass.bossON = false;
            levelMass.needKills = 35 * hardCoef;
            levelMass.reward = "Slot5";
            levelMass.rewardTokens = 400;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade" };
            levelMass.maxCountEnemies = 7 * hardCoef;
            levelMass.saveStage = false;
        }

        else if (nameCurrentStage == ("STAGE 2-3"))
        {
            levelMass.bossON = true;
            levelMass.bossGameobject = Resources.Load<GameObject>("EnemyVehicles/VehicleEnemy");

            levelMass.needKills = 40 * hardCoef;
            levelMass.reward = "AirStrike";
            levelMass.rewardTokens = 450;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade" };
            levelMass.maxCountEnemies = 8 * hardCoef;
            levelMass.saveStage = false;
        }

        else if (nameCurrentStage == ("STAGE 3-1"))
        {
            levelMass.bossON = false;

            levelMass.needKills = 45 * hardCoef;
            levelMass.reward = "Slot6";
            levelMass.rewardTokens = 500;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.maxCountEnemies = 8 * hardCoef;
            levelMass.saveStage = true;
        }
        else if (nameCurrentStage == ("STAGE 3-2"))
        {
            levelMass.bossON = false;
           
            levelMass.needKills = 50 * hardCoef;
            levelMass.reward = "Robot";
            levelMass.rewardTokens = 550;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy" };
            levelMass.maxCountEnemies = 9 * hardCoef;
            levelMass.saveStage = false;
        }
        else if (nameCurrentStage == ("STAGE 3-3"))
        {
            levelMass.bossON = true;
            levelMass.bossGameobject = Resources.Load<GameObject>("EnemyVehicles/HelicopterEnemy");

            levelMass.needKills = 55 * hardCoef;
            levelMass.reward = "Slot7";
            levelMass.rewardTokens = 600;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK"};
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy" };
            levelMass.maxCountEnemies = 10 * hardCoef;
            levelMass.saveStage = false;
        }
        else if (nameCurrentStage == ("STAGE 4-1"))
        {
            levelMass.bossON = false;

            levelMass.needKills = 60 * hardCoef;
            levelMass.reward = "Helicopter";
            levelMass.rewardTokens = 650;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK", "EnemyBazooka", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy" };
            levelMass.maxCountEnemies = 12 * hardCoef;
            levelMass.saveStage = true;
        }
        else if (nameCurrentStage == ("STAGE 4-2"))
        {
            levelMass.bossON = false;

            levelMass.needKills = 70 * hardCoef;
            // A null reward skips the unlock step in EndStage, so only tokens are granted.
            levelMass.reward = null;
            levelMass.rewardTokens = 700;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK", "EnemyBazooka", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy", "HelicopterEnemy" };
            levelMass.maxCountEnemies = 12 * hardCoef;
            levelMass.saveStage = false;
        }
        else if (nameCurrentStage == ("STAGE 4-3"))
        {
            levelMass.bossON = true;
            levelMass.bossGameobject = Resources.Load<GameObject>("EnemyVehicles/Tank");

            levelMass.needKills = 80 * hardCoef;
            levelMass.reward = null;
            levelMass.rewardTokens = 750;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK", "EnemyBazooka", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy", "HelicopterEnemy" };
            levelMass.maxCountEnemies = 12 * hardCoef;
            levelMass.saveStage = false;
        }
        else if (nameCurrentStage == ("STAGE 5-1"))
        {
            levelMass.bossON = false;

            levelMass.needKills = 85 * hardCoef;
            levelMass.reward = null;
            levelMass.rewardTokens = 800;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK", "EnemyBazooka", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy", "HelicopterEnemy" };
            levelMass.maxCountEnemies = 30 * hardCoef;
            levelMass.saveStage = true;
        }
        else if (nameCurrentStage == ("STAGE 5-2"))
        {
            levelMass.bossON = false;

            levelMass.needKills = 90 * hardCoef;
            levelMass.reward = null;
            levelMass.rewardTokens = 900;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK", "EnemyBazooka", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy", "HelicopterEnemy", "Tank" };
            levelMass.maxCountEnemies = 30 * hardCoef;
            levelMass.saveStage = false;
        }
        else if (nameCurrentStage == ("STAGE 5-3"))
        {
            levelMass.bossON = true;
            levelMass.bossGameobject = Resources.Load<GameObject>("EnemyVehicles/MechEnemy");

            levelMass.needKills = 100 * hardCoef;
            levelMass.reward = null;
            levelMass.rewardTokens = 1000;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyEliteShotgun", "EnemyElitePMK", "EnemyBazooka", "EnemyDeadMan" };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy", "HelicopterEnemy", "Tank" };
            levelMass.maxCountEnemies = 30 * hardCoef;
            levelMass.saveStage = false;
        }
        else if (nameCurrentStage == ("Arena1"))
        {
            // The arena starts at wave 1 with a kill goal of 999999 and no reward tokens, so the
            // ordinary kill-count finish is effectively out of reach.
            arena.currentWave = 1;
            levelMass.bossON = false;

            levelMass.needKills = 999999;
            levelMass.reward = null;
            levelMass.rewardTokens = 0;

            levelMass.enemies = new string[] { "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemyDeadMan", "EnemyEliteShotgun", "EnemyElitePMK", "EnemyBazooka"  };
            levelMass.enemiesStatic = new string[] { "EnemySniper", "EnemyGrenade", "EnemyAssault", "EnemyElitePMK" };
            levelMass.enemyVehicles = new string[] { "VehicleEnemy", "HelicopterEnemy", "Tank" };
            levelMass.maxCountEnemies = 30 * hardCoef;
            levelMass.saveStage = false;
        }
    }

    /// <summary>
    /// Called when the stage's goal is met. With bossON set it only spawns the boss and returns, so
    /// the stage completes only on a call made while bossON is false.
    /// </summary>
    public static void EndStage()
    {
        if (levelMass.bossON)
        {
            SpawnManager.Instance.SpawnBoss();
            return;
        }
        else
        {
            end = true;

            // Finishing a stage at build index 18 or above wraps progress to the restart stage and
            // clears finalStage. Otherwise, finishing index 7 gives nextStage 8 and saves 7 as
            // finalStage.
            if (currentStage >= 18)
            {
                nextStage = startStage;
                DataManager.gameData.finalStage = 0;
            }
            else
            {
                nextStage = currentStage + 1;
                DataManager.gameData.finalStage = currentStage;
            }


            // The stage name is appended every time, so replaying a stage adds it again.
            finaledStages.Add(nameCurrentStage);
            DataManager.gameData.finaledStages = finaledStages;

            if (levelMass.reward != null)
            {
                // A reward whose name starts with Slot records the current stage name in
                // openedSlots the first time. Any other reward becomes an unlocked support entry
                // and raises newSupport, also only the first time.
                if (levelMass.reward.StartsWith("Slot"))
                {

                    if (!openedSlots.Contains(nameCurrentStage))
                    {
                        openedSlots.Add(nameCurrentStage);
                        DataManager.gameData.openedSlots = openedSlots;
                    }
                }
                else
                {

                    if (!updateSupport.ContainsKey(levelMass.reward))
                    {
                        updateSupport.Add(levelMass.reward, "unlocked");
                        newSupport = true;
                        DataManager.gameData.updateSupport = updateSupport;
                        DataManager.gameData.newSupport = newSupport;
                    }

                }
            }



            // Stage pickups and the stage bonus are banked together: 1000 held plus 40 picked up
            // plus a 100 bonus gives 1140.
            currentTokens = currentTokens + currentTokensOnStage + rewardTokens;

            // recordScore grows by three times the build index, so finishing index 5 adds 15.
            recordScore += currentStage * 3;

            DataManager.gameData.recordScore = recordScore;
            DataManager.gameData.tokens = currentTokens;

            currentScores = currentScores + currentScoresOnStage;
            DataManager.gameData.score = currentScores;

            // The stored recordKills takes the running score total whenever that total is not
            // below it.
            if (currentScores >= DataManager.gameData.recordKills)
            {
                DataManager.gameData.recordKills = currentScores;
            }

            // Purchased armor and support last only one stage. They are cleared, continues are
            // reset to 2, and everything is saved before the end panel opens.
            armor = false;
            support = false;
            watchCountContinue = 2;
            DataManager.gameData.watchCountContinue = watchCountContinue;
            DataManager.gameData.armorPurchased = false;
            DataManager.gameData.supportPurchased = false;
            DataManager.SaveData();

            uiControl.EndStagePanelON();
            uiControl.OffAllIcons();

            if (uiControl.supportButton.gameObject.activeSelf) uiControl.supportButton.gameObject.SetActive(false);

            TutorialManager.instance.AllImageOFF();
        }
    }


    /// <summary>
    /// Coroutine for a lost run; because it is static, a MonoBehaviour must start it. It stops
    /// spawning, waits two seconds of scaled time, then banks the stage's picked-up tokens but not
    /// the stage bonus.
    /// </summary>
    public static IEnumerator GameOver()
    {

        SpawnManager.Instance.StopSpawn();

        yield return new WaitForSeconds(2);

        currentTokens += currentTokensOnStage;

        // In the main mode the next load restarts from the checkpoint, and finalStage 0 makes the
        // next Awake resume from the start stage as well.
        if (gameMode == GameMode.MainGameMode)
        {
            uiControl.GameOverPanelON();

            nextStage = startStage;
            DataManager.gameData.finalStage = 0;
        }
        if (gameMode == GameMode.ArenaMode)
        {
            uiControl.GameOverArenaPanelON();
        }

        StopProgress();

    }

    /// <summary>
    /// Saves what a lost run keeps (tokens, knife and total kill counts, and records) and drops
    /// purchased armor and support. GameOver calls it once the game-over panel is shown.
    /// </summary>
    public static void StopProgress()
    {
        armor = false;
        support = false;
        DataManager.gameData.armorPurchased = false;
        DataManager.gameData.supportPurchased = false;

        DataManager.gameData.recordScore = recordScore;

        if (currentScores >= DataManager.gameData.recordKills)
        {
            DataManager.gameData.recordKills = currentScores;
        }

        if (gameMode == GameMode.ArenaMode)
        {

        }


          originsScores = 0;

        DataManager.gameData.tokens = currentTokens;

        DataManager.gameData.kills = achivments.kills;
        DataManager.gameData.killsKnife = achivments.killsKnife;
        DataManager.SaveData();

        uiControl.OffAllIcons();
        if (uiControl.supportButton.gameObject.activeSelf) uiControl.supportButton.gameObject.SetActive(false);
        TutorialManager.instance.AllImageOFF();

        
    }

    /// <summary>
    /// Saves first, so nothing changed since the last save is lost when the scene switches to
    /// nextStage.
    /// </summary>
    public static void LoadNextStage()
    {
        DataManager.SaveData();
        SceneManager.LoadScene(nextStage);
    }

    public static void _OffCanvas()
    {
        uiControl.canvasUI.gameObject.SetActive(false);
    }
    public static void _OnCanvas()
    {
        uiControl.canvasUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// Static callers cannot start coroutines without a component, so this runs SwipeON on the
    /// singleton.
    /// </summary>
    public static void SwipeONStart()
    {
        instance.StartCoroutine(SwipeON());
    }

    /// <summary>
    /// Sets swipeON after a 0.1 second delay in scaled time.
    /// </summary>
    public static IEnumerator SwipeON()
    {
        yield return new WaitForSeconds(0.1f);
        swipeON = true;

    }

    /// <summary>
    /// Each of these two helpers instantiates a prefab from Resources and returns the new object to
    /// the caller.
    /// </summary>
    public static GameObject CreateADSReward()
    {
        return Instantiate(Resources.Load<GameObject>("Other/ADSReward"));
    }
    public static GameObject CreateADSInterstitial()
    {
        return Instantiate(Resources.Load<GameObject>("Other/ADSInterstitial"));
    }

    public static void GetAchivment(string ID_achivment)
    {
    }
    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    public void OptionsGame()
    {
        GameObject ui = GameObject.FindWithTag("DisplayUI");
        UIcontrol uiControl = ui.GetComponent<UIcontrol>();
        uiControl.OptionsON();
    }

    /// <summary>
    /// Wipes the save, then reruns Awake on this instance. Because instance already refers to this
    /// object, Awake reloads every static field from the fresh data. Tutorial progress and skins
    /// are refreshed afterwards.
    /// </summary>
    public void ClearData()
    {
        DataManager.ClearData();
        Awake();
        TutorialManager.tutorial = DataManager.gameData.tutorial;
        unlockedSkins = DataManager.gameData.unlockedSkins;
    }

}
