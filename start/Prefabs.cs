/*
 * Builds the boot content in code. RegisterScenes gives each build index its scene name, and only
 * index 0 gets content. That content comes from Loader, which places one Loader object in the
 * scene and fills its fields with manager assets. Asset makes a named asset with the listed
 * components, and Child and Add hang objects under a parent. UI, TutorialManager, Pad and
 * SupportButton assemble hierarchies and wire the created pieces into the component fields that
 * reach them.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's content for the boot: the build's scene list and the manager prefabs that the
/// Loader of scene 0 creates, built in code as the editor would hold them.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// The order sets the build index: entry i is registered at 2 + i, so the 17 names fill indices
    /// 2 to 18. For example, "STAGE 2-1" at i = 5 lands on 7. One more name here would reach 19,
    /// which End also takes.
    /// </summary>
    public static readonly string[] Stages =
    {
        "STAGE 1-1", "STAGE 1-2", "STAGE 1-3", "STAGE 1-4", "STAGE 1-5", "STAGE 2-1", "STAGE 2-2", "STAGE 2-3",
        "STAGE 3-1", "STAGE 3-2", "STAGE 3-3", "STAGE 4-1", "STAGE 4-2", "STAGE 4-3", "STAGE 5-1", "STAGE 5-2", "STAGE 5-3"
    };

    /// <summary>
    /// The build list: 0 StartMenu (a Loader), 1 UpgradeScene, 2-18 the stages, 19 End, 20 Arena1.
    /// Scenes other than the first hold nothing until the caller registers their content.
    /// </summary>
    public static void RegisterScenes()
    {
        // Loader is not called here; the lambda is passed to Host.RegisterScene, so registering
        // scenes builds no Loader or asset by itself.
        Host.RegisterScene(0, "StartMenu", () => Loader());
        Host.RegisterScene(1, "UpgradeScene");
        for (int i = 0; i < Stages.Length; i++) Host.RegisterScene(2 + i, Stages[i]);
        // These indices follow the last stage; 2 + Stages.Length equals 19 only while the list
        // holds 17 names.
        Host.RegisterScene(19, "End");
        Host.RegisterScene(20, "Arena1");
    }

    /// <summary>
    /// A scene object holding a Loader with every manager prefab.
    /// </summary>
    public static Loader Loader()
    {
        // Unlike the managers, the Loader is a plain scene object made with new GameObject, not
        // through Host.NewAsset. Its fields point at the assets built below.
        var loader = new GameObject("Loader").AddComponent<Loader>();
        loader.gameManager = Asset("GameManager", typeof(GameManager));
        loader.UI = UI();
        // AudioSource comes first in the list, so it is already on the object when SoundManager's
        // Awake looks it up with GetComponent for musicSource.
        loader.soundManager = Asset("SoundManager", typeof(AudioSource), typeof(SoundManager));
        loader.soundManager.tag = "SoundManager";
        loader.poolManager = Asset("PoolManager", typeof(PoolManager));
        loader.tutorialManager = TutorialManager();
        loader.eventManager = Asset("EventManager", typeof(EventManager));
        loader.steamManager = Asset("SteamManager", typeof(SteamManager));
        loader.steamAchivments = Asset("AchivmentsController", typeof(AchivmentsController));
        return loader;
    }

    /// <summary>
    /// With no types, as TutorialManager and UI call it, the asset holds only its Transform. The
    /// caller then adds the component itself to keep a typed reference for wiring fields.
    /// </summary>
    public static GameObject Asset(string name, params Type[] components)
    {
        GameObject go = Host.NewAsset(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// A child object; under an asset it is part of that asset.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // A component added to an inactive object does not run Awake until that object becomes
        // active. Panels built hidden here therefore set themselves up when first shown.
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    static GameObject TutorialManager()
    {
        GameObject go = Asset("TutorialManager");
        var tutorial = go.AddComponent<TutorialManager>();
        tutorial.parentTapMobStore = Child(go, "TapMobStore", false);
        tutorial.parentTapMobStore2 = Child(go, "TapMobStore2", false);
        tutorial.parentTapSupportStore = Child(go, "TapSupportStore", false);
        tutorial.parentSwipe = Child(go, "ParentSwipe", false);
        tutorial.swipe = Child(go, "Swipe", false);
        tutorial.support = Child(go, "Support", false);
        tutorial.buttonSwipe = Add<Button>(go, "ButtonSwipe");
        return go;
    }

    /// <summary>
    /// The UI prefab: UIcontrol on the object tagged DisplayUI with the panels its code reaches.
    /// </summary>
    public static GameObject UI()
    {
        GameObject root = Asset("UI");
        root.tag = "DisplayUI";
        var ui = root.AddComponent<UIcontrol>();

        GameObject canvas = ui.canvasUI = Child(root, "Canvas");
        GameObject game = ui.gamePanel = Child(canvas, "GamePanel");
        ui.tokensText = Add<Text>(game, "Tokens");
        ui.killsText = Add<Text>(game, "Kills");
        ui.waveText = Add<Text>(game, "Wave", false);
        ui.pauseButton = Child(game, "PauseButton");
        // Stored as the button's GameObject and hidden at first; PlayerController shows it when
        // the player touches an object tagged Support.
        ui.supportButton = Add<Button>(game, "SupportButton", false).gameObject;
        // Both pads sit hidden under the game panel, and their buttons get the UI root, not the
        // panel, as their ui reference.
        ui.leftPad = Pad(game, root, "LeftPad");
        ui.rightPad = Pad(game, root, "RightPad");
        ui.MedicImage = Child(game, "MedicImage", false);
        ui.AirStrikeImage = Child(game, "AirStrikeImage", false);
        ui.RobotImage = Child(game, "RobotImage", false);
        ui.HelicopterImage = Child(game, "HelicopterImage", false);

        // The Task text is created but kept in no field, so only its place in the hierarchy
        // reaches it.
        var stageImage = Add<StageImageControl>(canvas, "StageImage", false);
        Add<Text>(stageImage.gameObject, "Task");
        stageImage.fastForward = Add<Button>(stageImage.gameObject, "FastForward");
        ui.StageImage = stageImage.gameObject;

        // The panel starts hidden. UIcontrol.EndStagePanelON runs StopAllMobs as a coroutine on
        // UIcontrol itself, so the panel's inactive state does not stop that coroutine.
        var endStage = Add<EndStagePanel>(canvas, "EndStagePanel", false);
        endStage.openedSlotImage = Add<Image>(endStage.gameObject, "OpenedSlot", false);
        endStage.openedSupportImage = Add<Image>(endStage.gameObject, "OpenedSupport", false);
        endStage.countAllTotensText = Add<Text>(endStage.gameObject, "Tokens");
        endStage.countAllKillsText = Add<Text>(endStage.gameObject, "Kills");
        endStage.openedImageText = Add<Text>(endStage.gameObject, "Opened");
        endStage.rewardAlreadyText = Add<Text>(endStage.gameObject, "Already", false);
        ui.endStagePanel = endStage.gameObject;

        var gameOver = Add<GameOverPanel>(canvas, "GameOverPanel", false);
        gameOver.costContinue = 50;
        gameOver.restartImage = Add<Image>(gameOver.gameObject, "Restart");
        gameOver.tokensImage = Add<Image>(gameOver.gameObject, "PayTokens");
        gameOver.restartImageFree = Add<Image>(gameOver.gameObject, "ContinueFree");
        Add<Text>(gameOver.restartImageFree.gameObject, "Count");
        gameOver.yesExitPanel = Child(gameOver.gameObject, "YesExit", false);
        gameOver.notTokensInfo = Child(gameOver.gameObject, "NotTokens", false);
        gameOver._tokens_ = Add<Image>(gameOver.gameObject, "TokensIcon");
        gameOver.connectionText = Add<Text>(gameOver.gameObject, "Connection", false);
        gameOver.failedConnectionText = Add<Text>(gameOver.gameObject, "FailedConnection", false);
        gameOver.allTokens = Add<Text>(gameOver.gameObject, "AllTokens");
        gameOver.allKills = Add<Text>(gameOver.gameObject, "AllKills");
        ui.gameOverPanel = gameOver.gameObject;

        // Both reward images start hidden. GameOverArenaPanelON shows one only when the run
        // unlocks a skin or the trooper type that was not owned before.
        var arenaEnd = Add<ArenaEndPanel>(canvas, "ArenaEndPanel", false);
        arenaEnd.openedSkinImage = Add<Image>(arenaEnd.gameObject, "OpenedSkin", false);
        arenaEnd.openedTrooperImage = Add<Image>(arenaEnd.gameObject, "OpenedTrooper", false);
        arenaEnd.countAllTotensText = Add<Text>(arenaEnd.gameObject, "Tokens");
        arenaEnd.countAllKillsText = Add<Text>(arenaEnd.gameObject, "Kills");
        arenaEnd.connectionText = Add<Text>(arenaEnd.gameObject, "Connection", false);
        arenaEnd.failedConnectionText = Add<Text>(arenaEnd.gameObject, "FailedConnection", false);
        ui.arenaEndPanel = arenaEnd.gameObject;

        var pause = Add<SettingsController>(canvas, "PausePanel", false);
        pause.panelSettings = pause.gameObject;
        pause.cameraSlider = Add<Slider>(pause.gameObject, "CameraSize");
        pause.soundToggle = Add<Toggle>(pause.gameObject, "Sound");
        pause.musicToggle = Add<Toggle>(pause.gameObject, "Music");
        pause.tokensText = Add<Text>(pause.gameObject, "Tokens");
        pause.maxKillsText = Add<Text>(pause.gameObject, "Kills");
        pause.stage = Add<Text>(pause.gameObject, "Stage");
        pause.textExit = Add<Text>(pause.gameObject, "Exit");
        pause.textExitArena = Add<Text>(pause.gameObject, "ExitArena");
        pause.slotReward = Add<Image>(pause.gameObject, "SlotReward");
        pause.supportReward = Add<Image>(pause.gameObject, "SupportReward");
        pause.tokensReward = Add<Image>(pause.gameObject, "TokensReward");
        Add<Text>(pause.tokensReward.gameObject, "Count");
        ui.pausePanel = pause.gameObject;

        var support = Add<SupportPanel>(canvas, "SupportPanel", false);
        support.panel = Child(support.gameObject, "Supports");
        support.trooperImage = SupportButton(support.panel, "Trooper");
        support.medicImage = SupportButton(support.panel, "Medic");
        support.pickTokkensImage = SupportButton(support.panel, "PickUpTokens");
        support.airStikeImage = SupportButton(support.panel, "AirStrike");
        support.robotImage = SupportButton(support.panel, "Robot");
        support.helicopterImage = SupportButton(support.panel, "Helicopter");
        ui.SupportPanel = support.gameObject;

        ui.indicatorParent = Add<OffScreenIndicator>(canvas, "BossIndicator", false).gameObject;
        ui.optionsPanel = Child(root, "OptionsPanel", false);
        ui.panelStore = Child(root, "PanelStore", false);
        ui.countTokens = Add<Text>(ui.panelStore, "Count");
        return root;
    }

    /// <summary>
    /// Builds a hidden pad with two ClickOnButton children. The first pass makes Left with
    /// direction 0 and the second makes Right with 1, the same numbers UIcontrol.Pad passes to
    /// PlayerController.Turn.
    /// </summary>
    static GameObject Pad(GameObject parent, GameObject ui, string name)
    {
        GameObject pad = Child(parent, name, false);
        for (int direction = 0; direction < 2; direction++)
        {
            var button = Add<ClickOnButton>(pad, direction == 0 ? "Left" : "Right");
            button.direction = direction;
            button.ui = ui;
        }
        return pad;
    }

    static Button SupportButton(GameObject panel, string name)
    {
        var button = Add<Button>(panel, name);
        var info = button.gameObject.AddComponent<SupportInfoInGame>();
        info.lockImage = Add<Image>(button.gameObject, "Lock");
        info.spentText = Add<Text>(button.gameObject, "Spent", false);
        return button;
    }
}
