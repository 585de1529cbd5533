/*
 * Tests the menu side through scene 0: booting via MenuScene, the Loader's managers, loading,
 * saving and clearing the save file in Fresh's per-test folder, menu buttons, settings toggles,
 * achievements and the Steam callback timer, tutorial hints and music. A later run of the player
 * is modelled by saving through DataManager, calling Restart, which resets statics and engine but
 * keeps the folder, and booting again. Host reports errors, quit requests and Steam callback runs.
 */
using System;
using System.IO;
using StandIn;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Fresh
{
    /// <summary>
    /// The save lives in the folder Fresh set, so each test starts without one.
    /// </summary>
    static string SaveFile => Path.Combine(Application.persistentDataPath, "gameData.json");

    static Toggle T(GameObject go) => go.GetComponent<Toggle>();

    static StartMenuSettings Settings(StartMenu menu) => menu.settingsPanel.GetComponent<StartMenuSettings>();

    /// <summary>
    /// True only when the call succeeds and the flag is set.
    /// </summary>
    static bool Achieved(string id) => SteamUserStats.GetAchievement(id, out bool achieved) && achieved;

    [Fact]
    public void LoaderBootsManagersOnceAndProgressIsSavedRestoredAndCleared()
    {
        // A first boot with no save writes one and starts from the defaults: stages 2 and 2, every
        // multiplier 1, two watch-continues and no opened slots.
        MenuScene.Boot();
        Assert.True(File.Exists(SaveFile));
        Assert.Equal((2, 2), (GameManager.nextStage, GameManager.startStage));
        Assert.True(GameManager.musicVolume && GameManager.sfxVolume && GameManager.cameraOrto);
        Assert.Equal(new[] { 1f, 1f, 1f, 1f }, new[] { GameManager.damage, GameManager.speed, GameManager.rateOfFire, GameManager.vitality });
        Assert.Equal(2, GameManager.watchCountContinue);
        Assert.Empty(GameManager.openedSlots);

        // Loading scene 0 again runs its Loader a second time, yet each listed manager still has
        // exactly one instance.
        Host.LoadScene(0);
        foreach (Type t in new[] { typeof(GameManager), typeof(UIcontrol), typeof(SoundManager), typeof(PoolManager),
                     typeof(TutorialManager), typeof(EventManager), typeof(SteamManager), typeof(AchivmentsController) })
            Assert.Single(UnityEngine.Object.FindObjectsOfType(t));
        Host.Frame();
        // A second GameManager added later is removed after a frame, and the static token count is
        // kept at 75.
        GameManager.currentTokens = 75;
        new GameObject("GameManager").AddComponent<GameManager>();
        Host.Frame();
        Assert.Equal(75, GameManager.currentTokens);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GameManager)));

        // Progress is written into gameData and saved; the next boot reads it back, finalStage 5
        // giving nextStage 6.
        DataManager.gameData.tokens = 350;
        DataManager.gameData.finalStage = 5;
        GameManager.openedSlots.Add("STAGE 1-1");
        DataManager.gameData.tutorial.Add("OldHint");
        DataManager.gameData.unlockedSkins.Add("yellow");
        DataManager.SaveData();
        Restart();
        MenuScene.Boot();
        Assert.Equal(350, GameManager.currentTokens);
        Assert.Equal(6, GameManager.nextStage);
        Assert.Equal(new[] { "STAGE 1-1" }, GameManager.openedSlots);

        // ClearData resets tokens, stages, slots and skins; the hint dismissed after it replaces
        // "OldHint" in what the next run loads.
        GameManager.instance.ClearData();
        Assert.Equal((0, 2), (GameManager.currentTokens, GameManager.nextStage));
        Assert.Empty(GameManager.openedSlots);
        Assert.Empty(GameManager.unlockedSkins);
        TutorialManager.instance.ImageOFF(new GameObject("NewHint"));
        Restart();
        MenuScene.Boot();
        Assert.Equal((0, 2), (GameManager.currentTokens, GameManager.nextStage));
        Assert.Empty(GameManager.openedSlots);
        Assert.Equal(new[] { "NewHint" }, TutorialManager.tutorial);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OldSaveWithMissingOrNullEntriesKeepsTheDefaults()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        // An older save with null and missing fields keeps the defaults for them.
        File.WriteAllText(SaveFile, "{ \"tokens\": 40, \"openedSlots\": null, \"finaledStages\": null }");
        MenuScene.Boot();
        Assert.Equal(40, GameManager.currentTokens);
        Assert.Equal(2, GameManager.nextStage);
        Assert.NotNull(GameManager.finaledStages);
        Assert.Empty(GameManager.openedSlots);
        Assert.True(GameManager.musicVolume);
        Assert.Equal("default", GameManager.currentSkin);
        // The boot also writes the file back, now holding the default skin.
        Assert.Contains("\"currentSkin\": \"default\"", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void MainMenuButtonsOpenPanelsWarnQuitAndStartTheMainGame()
    {
        // With menu set, scene 0 also builds the menu, whose panels start hidden.
        StartMenu menu = MenuScene.Boot(menu: true);
        Assert.False(menu.settingsPanel.activeSelf);
        menu.SettingsON();
        Assert.True(menu.settingsPanel.activeSelf);
        menu.SettingsOFF();
        Assert.False(menu.settingsPanel.activeSelf);

        // With no progress the story start shows a warning, and the arena start with no opened
        // slots shows the arena warning and stays on build index 0.
        menu.ZGameStart();
        Assert.True(menu.warningPanel.activeSelf);
        menu.ArenaGameStart();
        Host.Frame();
        Assert.True(menu.warningArenaPanel.activeSelf);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        // GameManager's options call opens UIcontrol's options panel in the menu too.
        GameManager.instance.OptionsGame();
        Assert.True(UIcontrol.instance.optionsPanel.activeSelf);
        menu.QuitGame();
        Assert.True(Host.QuitRequested);

        // An ArenaMode left in the static is set back to MainGameMode, and UpgradeScene is active
        // after a frame.
        GameManager.gameMode = GameManager.GameMode.ArenaMode;
        menu.MainGameStart();
        Host.Frame();
        Assert.Equal(GameManager.GameMode.MainGameMode, GameManager.gameMode);
        Assert.Equal("UpgradeScene", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArenaNeedsTwoOpenedSlots()
    {
        StartMenu menu = MenuScene.Boot(menu: true);
        // One opened slot still warns; a second switches to ArenaMode and loads build index 1.
        GameManager.openedSlots.Add("STAGE 1-1");
        menu.ArenaGameStart();
        Host.Frame();
        Assert.True(menu.warningArenaPanel.activeSelf);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        GameManager.openedSlots.Add("STAGE 1-3");
        menu.ArenaGameStart();
        Host.Frame();
        Assert.Equal(GameManager.GameMode.ArenaMode, GameManager.gameMode);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SettingsShowSavedDataApplyChangesAndSaveOnClose()
    {
        MenuScene.Boot();
        // Saved settings come back on the next boot; startStage 7 gives nextStage 7.
        GameData saved = DataManager.gameData;
        saved.musicVolume = false;
        saved.hardMode = true;
        saved.recordScore = 42;
        saved.recordKills = 7;
        saved.startStage = 7;
        saved.control = GameManager.GameControl.PadLeft;
        DataManager.SaveData();
        Restart();
        StartMenu menu = MenuScene.Boot(menu: true);
        Assert.Equal(7, GameManager.nextStage);

        menu.SettingsON();
        StartMenuSettings s = Settings(menu);
        Assert.Equal(("42", "7"), (s.score.text, s.maxKills.text));
        Assert.False(T(s.music).isOn);
        Assert.True(T(s.sound).isOn && T(s.mainCamera).isOn && T(s.hardMode).isOn);
        // The saved control's toggle is on and not interactable and the other two are off, so the
        // chosen control can't be turned off directly.
        Assert.True(T(s.controls[1]).isOn);
        Assert.False(T(s.controls[1]).interactable || T(s.controls[0]).isOn || T(s.controls[2]).isOn);

        // Changing isOn runs the handlers MenuScene wired to onValueChanged, so the statics change
        // at once.
        T(s.mainCamera).isOn = false;
        T(s.hardMode).isOn = false;
        Assert.False(GameManager.cameraOrto || GameManager.hardMode);
        // Choosing PadRight moves the on, locked state from PadLeft to PadRight.
        T(s.controls[2]).isOn = true;
        Assert.Equal(GameManager.GameControl.PadRight, GameManager.control);
        Assert.False(T(s.controls[1]).isOn || T(s.controls[2]).interactable);
        Assert.True(T(s.controls[1]).interactable);

        // ResetStage sets both stages back to 2 and closes the reset panel; SettingsOFF then
        // saves, which the boot after the restart confirms.
        s.ResetPanelON();
        s.ResetStage();
        Assert.Equal((2, 2), (GameManager.startStage, GameManager.nextStage));
        Assert.False(s.resetPanel.activeSelf);
        menu.SettingsOFF();
        Assert.Empty(Host.Errors);

        Restart();
        MenuScene.Boot();
        Assert.False(GameManager.cameraOrto || GameManager.hardMode || GameManager.musicVolume);
        Assert.Equal(GameManager.GameControl.PadRight, GameManager.control);
        Assert.Equal(2, GameManager.nextStage);
    }

    [Fact]
    public void AchievementsUnlockFromSavedCountsAndSteamCallbacksRunEveryTenScaledSeconds()
    {
        MenuScene.Boot();
        // 10 kills unlock the 10-kill achievement on the next boot; 9 knife kills stay short of
        // the 10-knife one.
        DataManager.gameData.kills = 10;
        DataManager.gameData.killsKnife = 9;
        DataManager.SaveData();
        Restart();
        MenuScene.Boot();
        Assert.True(Achieved(AchivmentsController.achivment1_10kills));
        Assert.False(Achieved(AchivmentsController.achivment2_100kills) || Achieved(AchivmentsController.achivment4_10knives));
        AchivmentsController.instance.UnlockAchivment(AchivmentsController.achivment6_Helicopter);
        Assert.True(Achieved(AchivmentsController.achivment6_Helicopter));

        // The callback timer runs on scaled time: none after 9.5 seconds, one after 10.1; at
        // timeScale 0 thirty seconds add none, and 10.1 more at scale 1 give the second.
        Host.Run(9.5f);
        Assert.Equal(0, Host.SteamCallbackRuns);
        Host.Run(0.6f);
        Assert.Equal(1, Host.SteamCallbackRuns);
        Time.timeScale = 0f;
        Host.Run(30f);
        Assert.Equal(1, Host.SteamCallbackRuns);
        Time.timeScale = 1f;
        Host.Run(10.1f);
        Assert.Equal(2, Host.SteamCallbackRuns);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HintsShowUntilDismissedAndStayDismissedAfterRestart()
    {
        MenuScene.Boot();
        TutorialManager tm = TutorialManager.instance;
        GameManager.openedSlots.Add("STAGE 1-1");
        // One opened slot with a trooper in Slot1 shows only the first mob-store hint.
        GameManager.trooperInSlot["Slot1"] = "Trooper";
        tm.AllImageON();
        Assert.True(tm.parentTapMobStore.activeSelf);
        Assert.False(tm.parentTapMobStore2.activeSelf || tm.parentTapSupportStore.activeSelf);

        // With Slot1 empty and a support unlocked, the second mob-store hint and the support hint
        // show.
        GameManager.trooperInSlot.Remove("Slot1");
        GameManager.updateSupport["Medic"] = "unlocked";
        tm.AllImageON();
        Assert.True(tm.parentTapMobStore2.activeSelf && tm.parentTapSupportStore.activeSelf);

        // Dismissing a hint from a paused game restores timeScale 1 and fixedDeltaTime 0.02.
        Time.timeScale = 0f;
        tm.ImageOFF(tm.parentTapMobStore);
        Assert.False(tm.parentTapMobStore.activeSelf);
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));

        Restart();
        MenuScene.Boot();
        tm = TutorialManager.instance;
        tm.AllImageON();
        // After the restart the dismissed hint stays hidden while the other two show again.
        Assert.False(tm.parentTapMobStore.activeSelf);
        Assert.True(tm.parentTapMobStore2.activeSelf && tm.parentTapSupportStore.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MusicPlaysMutesSwitchesToBossMusicAndFollowsTheSoundSettings()
    {
        StartMenu menu = MenuScene.Boot(menu: true);
        AudioSource music = SoundManager.instance.musicSource;
        // The menu starts "Sounds/music" playing at volume 1.
        Assert.Same(Resources.Load<AudioClip>("Sounds/music"), music.clip);
        Assert.True(music.isPlaying);
        Assert.Equal(1f, music.volume);

        // An active MuteMusic silences the music; deactivating it brings volume 1 back.
        var mute = new GameObject("Shop").AddComponent<MuteMusic>();
        Assert.Equal(0f, music.volume);
        mute.gameObject.SetActive(false);
        Assert.Equal(1f, music.volume);

        menu.SettingsON();
        StartMenuSettings s = Settings(menu);
        var sfx = new GameObject("Gun").AddComponent<AudioSource>();
        sfx.volume = 0.5f;
        // Sound off zeroes other sources and leaves the music; sound on sets them to 1, not their
        // earlier 0.5.
        T(s.sound).isOn = false;
        Assert.Equal((0f, 1f), (sfx.volume, music.volume));
        T(s.sound).isOn = true;
        Assert.Equal((1f, 1f), (sfx.volume, music.volume));
        // Music off sets globalMusic and the volume to 0 but keeps the track playing.
        T(s.music).isOn = false;
        Assert.Equal((0, 0f), (GameManager.globalMusic, music.volume));
        Assert.True(music.isPlaying);
        T(s.music).isOn = true;
        Assert.Equal(1f, music.volume);
        menu.SettingsOFF();

        // In build index 1, a CameraBoss's EndAnimation switches to "Sounds/boss_music" at full
        // volume.
        Host.LoadScene(1);
        var boss = new GameObject("CameraBoss").AddComponent<CameraBoss>();
        boss._camera = new GameObject("BossCamera", typeof(Animator));
        boss.text1 = new GameObject("Text1", typeof(Text), typeof(Animator)).GetComponent<Text>();
        boss.text2 = new GameObject("Text2", typeof(Text), typeof(Animator)).GetComponent<Text>();
        Host.Frame();
        boss.EndAnimation();
        Assert.Same(Resources.Load<AudioClip>("Sounds/boss_music"), music.clip);
        Assert.True(music.isPlaying && music.volume == 1f);
        Assert.Empty(Host.Errors);
    }
}
