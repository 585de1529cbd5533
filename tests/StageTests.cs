/*
 * Runs whole stage scenes as xUnit facts. Each fact boots a stage layout through StageScene, sets
 * the GameManager and DataManager statics it needs, and loads a build index. It then starts the
 * stage and steps simulated time with Host.Run or Host.Frame. Finally it asserts on scene objects,
 * UI panels, saved data and the active scene. Where a fact expects the loaded stage to reflect a
 * setting, that static is set before StageScene.Load. Every fact ends by asserting Host.Errors is
 * empty, so an error logged during any simulated frame fails it even when the other checks pass.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact mutates shared static state, including GameManager, SpawnManager, DataManager and
/// Time.timeScale, so a fact's numbers hold only when the fact starts from the same baseline every
/// time.
/// </summary>
public class StageTests : Fresh
{
    [Fact]
    public void StageStartSetsTheStageUpShowsTheTaskPausedAndSavesTheCheckpoint()
    {
        // The statics are set between Boot and Load, so the loaded stage starts in hard mode, uses
        // the right-hand pad and already counts STAGE 2-1 as finished.
        StageScene.Boot();
        GameManager.hardMode = true;
        GameManager.control = GameManager.GameControl.PadRight;
        GameManager.finaledStages.Add("STAGE 2-1");
        GameManager.currentTokens = 150;

        // Build index 7 is the stage named STAGE 2-1, as the next assert shows. The stage stays
        // frozen behind its intro image until StartStage is called.
        StageScene.Load(7);
        UIcontrol ui = UIcontrol.instance;
        Assert.Equal("STAGE 2-1", GameManager.nameCurrentStage);
        // The kill target of 150 is the number the intro text reports as KILL 150 ENEMIES.
        Assert.Equal(150, GameManager.enemiesOnStage);
        Assert.True(ui.canvasUI.activeSelf && ui.gamePanel.activeSelf && ui.pauseButton.activeSelf);
        Assert.Equal("STAGE 2-1\nTASK: KILL 150 ENEMIES", ui.StageImage.GetComponentInChildren<Text>().text);
        // A timeScale of 0 confirms the world is paused while the intro image is up.
        Assert.Equal(0f, Time.timeScale);
        // GameControl.PadRight shows only the right pad and keeps the left one hidden.
        Assert.True(ui.rightPad.activeSelf && !ui.leftPad.activeSelf);
        // Loading the stage records index 7 as the checkpoint in gameData.startStage.
        Assert.Equal(7, DataManager.gameData.startStage);
        Button fastForward = ui.StageImage.GetComponent<StageImageControl>().fastForward;
        // With STAGE 2-1 already finished and 150 tokens held, the fast-forward button is both
        // shown and clickable.
        Assert.True(fastForward.gameObject.activeSelf && fastForward.interactable);

        StageScene.StartStage();
        // Within 0.2 seconds the intro closes: time resumes, the image hides and swipe input turns
        // on.
        Host.Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.StageImage.activeSelf);
        Assert.True(GameManager.swipeON);

        // Fast-forward moves the game to STAGE 2-2 after one frame. Tokens fall from 150 to 50, a
        // cost of 100, and gameData.finalStage saves 7.
        ui.StageImage.GetComponent<StageImageControl>().FastForward();
        Host.Frame();
        Assert.Equal("STAGE 2-2", SceneManager.GetActiveScene().name);
        Assert.Equal(50, GameManager.currentTokens);
        Assert.Equal(7, DataManager.gameData.finalStage);

        // Loading build index 1 leaves the stage. The UIcontrol captured earlier is queried again
        // to check that its canvas and game panel are hidden there.
        SceneManager.LoadScene(1);
        Host.Frame();
        Assert.False(ui.canvasUI.activeSelf || ui.gamePanel.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SpawningPlacesTheSquadPrisonersStaticEnemiesAndTimedSpawnsUnderTheCap()
    {
        // Boot asks for two prisoners, one static enemy and one spawn point. In Squad the first
        // name is the player's weapon and each further name is a follower's, so here the player
        // gets a Pistol and one follower gets a Shotgun.
        StageScene.Boot(prisoners: 2, statics: 1, points: 1);
        StageScene.Squad("Handgun", "Shotgun");
        // Unlocking Bazooka lets exactly one prisoner be armed with it. Setting armor and support
        // places one Armor-tagged object and one Support-tagged object.
        GameManager.unlockedTypes.Add("Bazooka");
        GameManager.armor = GameManager.support = true;

        StageScene.Load(3);
        // The squad arrives by one HelicopterLanding, which is gone after the 10.1 simulated
        // seconds of runs below.
        Assert.Single(StageScene.All<HelicopterLanding>());
        Assert.Equal(WeaponController.Weapons.Pistol, StageScene.Player().GetComponent<WeaponController>().currentWeapon);
        Assert.Equal(WeaponController.Weapons.Shotgun, Assert.Single(StageScene.All<MobController>()).GetComponent<WeaponController>().currentWeapon);
        Assert.Single(GameObject.FindGameObjectsWithTag("Armor"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Support"));
        // This adds an extra copy of the mob prefab with Weapons.None, placed far from the squad
        // at (80, 0, -80).
        Object.Instantiate(Resources.Load<GameObject>("Mobs/Mob"), new Vector3(80, 0, -80), Quaternion.identity)
            .GetComponent<WeaponController>().currentWeapon = WeaponController.Weapons.None;

        StageScene.StartStage();
        // Starting the stage shows the support button and removes the Support-tagged object from
        // the scene.
        Assert.True(UIcontrol.instance.supportButton.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Support"));
        MobController[] prisoners = System.Array.FindAll(StageScene.All<MobController>(), m => m.state == CharacterController.States.PrisonerIdle);
        Assert.Equal(2, prisoners.Length);
        Assert.Single(prisoners, m => m.GetComponent<WeaponController>().currentWeapon == WeaponController.Weapons.Bazooka);
        EnemyController guard = Assert.Single(StageScene.All<EnemyController>());
        // The static enemy from Boot starts inactive.
        Assert.False(guard._active);

        // Setting the live count to 4 shows how kills and spawns change it. Killing the static
        // guard leaves it at 4. A timed spawn within 3.1 seconds raises it to 5, and killing that
        // active spawn brings it back to 4.
        SpawnManager.currentCountEnemies = 4;
        guard.TakeDamage(1000f, true);
        Assert.Equal(4, SpawnManager.currentCountEnemies);
        Host.Run(3.1f);
        Assert.Equal(5, SpawnManager.currentCountEnemies);
        Assert.Single(StageScene.All<EnemyController>(), e => e._active).TakeDamage(1000f, true);
        Assert.Equal(4, SpawnManager.currentCountEnemies);
        // After three more seconds exactly one enemy in the scene is not dead.
        Host.Run(3f);
        Assert.Single(StageScene.All<EnemyController>(), e => !e._dead);
        Host.Run(4f);
        Assert.Empty(StageScene.All<HelicopterLanding>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheSquadShootsAnEnemyInRangeDeadWithItsKillCountedAndItsLootPickedUp()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        StageScene.Load(3);
        StageScene.StartStage();
        // With GameManager.damage at 2, every PistolBullet still in the scene after two seconds
        // must carry an ammoDamage of 10.
        GameManager.damage = 2f;
        EnemyController enemy = StageScene.EnemyAt("EnemyCommander", new Vector3(0, 0, 10));
        // The kill target is snapshotted before the fight, so the kill can be checked as exactly
        // one fewer.
        int target = GameManager.enemiesOnStage;

        Host.Run(2f);
        Assert.True(enemy._dead);
        Assert.Equal(1, GameManager.currentScoresOnStage);
        Assert.Equal(1, GameManager.achivments.kills);
        Assert.Equal(target - 1, GameManager.enemiesOnStage);
        // currentCountEnemies ends at 0 once this enemy has died.
        Assert.Equal(0, SpawnManager.currentCountEnemies);
        Assert.Equal("1", UIcontrol.instance.killsText.text);
        foreach (GameObject round in Host.SceneObjects)
        {
            PistolBullet bullet = round.GetComponent<PistolBullet>();
            if (bullet != null) Assert.Equal(10f, bullet.ammoDamage);
        }

        // Two more seconds remove the corpse and collect its loot. Stage tokens become 25,
        // tokensText shows "25", and no TokenCommander-tagged object is left.
        Host.Run(2f);
        Assert.True(enemy == null);
        Assert.Equal(25, GameManager.currentTokensOnStage);
        Assert.Equal("25", UIcontrol.instance.tokensText.text);
        Assert.Empty(GameObject.FindGameObjectsWithTag("TokenCommander"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PrisonersJoinOnTouchFollowTheTurnsAndTheMedicHeals()
    {
        StageScene.Boot(prisoners: 1);
        StageScene.Squad("Handgun");
        StageScene.Load(3);
        // The medic is made a prisoner by setting its state and then calling CurrentState. It
        // stands 20 units ahead at (0, 0, 20), and this setup happens before StartStage.
        GameObject medic = Object.Instantiate(Resources.Load<GameObject>("Mobs/Medic"), new Vector3(0, 0, 20), Quaternion.identity);
        MobController medicMob = medic.GetComponent<MobController>();
        medicMob.state = CharacterController.States.PrisonerIdle;
        medicMob.CurrentState();
        StageScene.StartStage();
        PlayerController player = StageScene.Player();
        // The Boot prisoner is the PrisonerIdle mob that is not the medic. Its MarkerPrison icon
        // shows while it waits to be picked up.
        MobController prisoner = System.Array.Find(StageScene.All<MobController>(), m => m.state == CharacterController.States.PrisonerIdle && m != medicMob);
        Assert.True(prisoner.GetComponent<MarkerPrison>().parentImage.activeSelf);

        // Within five seconds the squad touches both prisoners. They join player.mobs in the order
        // prisoner then medic, recordScore reaches 10, the prisoner is retagged Mob and its icon
        // hides.
        Host.Run(5f);
        Assert.Equal(new[] { prisoner.gameObject, medic }, player.mobs);
        Assert.Equal(10, GameManager.recordScore);
        Assert.True(prisoner.CompareTag("Mob") && !prisoner.GetComponent<MarkerPrison>().parentImage.activeSelf);
        // Once the medic is in the squad, medicON is set on the player and on the other follower,
        // and the medic image appears.
        Assert.True(player.medicON && prisoner.medicON);
        Assert.True(UIcontrol.instance.MedicImage.activeSelf);

        // Pad(1) turns the squad at the player's current position. The medic queues that corner as
        // its single waypoint in allVectors.
        Vector3 corner = player.transform.position;
        UIcontrol.instance.Pad(1);
        Assert.Equal(corner, Assert.Single(medicMob.allVectors));
        // After four seconds every follower has used up its waypoints. Each one stands more than 5
        // units along +x from the corner and within 1 unit of the corner's z.
        Host.Run(4f);
        foreach (GameObject mob in player.mobs)
        {
            Assert.Empty(mob.GetComponent<MobController>().allVectors);
            Assert.True(mob.transform.position.x > corner.x + 5f && System.Math.Abs(mob.transform.position.z - corner.z) < 1f);
        }

        Slider bar = prisoner.GetComponent<MobHealth>().sliderHealth;
        // 20 damage leaves the slider at 30 and shows the health bar frame. Two seconds of the
        // medic's healing then take it above 35.
        prisoner.TakeDamage(20f, false);
        Assert.True(prisoner.GetComponent<MobHealth>().parentSliderHealth.activeSelf);
        Assert.Equal(30f, bar.value);
        Host.Run(2f);
        Assert.True(bar.value > 35f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheKillTargetEndsTheStageWithRewardsSavedTheTallyAndTheUpgradeScene()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        // Here the Swipe entry is added to TutorialManager.tutorial before the stage loads.
        TutorialManager.tutorial.Add("Swipe");
        GameManager.currentTokens = 10;
        StageScene.Load(2);
        StageScene.StartStage();
        // A kill target of 1 makes the single enemy below the last one, and 7 tokens are already
        // collected on this stage.
        GameManager.enemiesOnStage = 1;
        GameManager.currentTokensOnStage = 7;
        StageScene.EnemyAt("Enemy", new Vector3(0, 0, 10));

        Host.Run(2f);
        Assert.True(GameManager.end);
        // Tokens go from 10 to 117, a gain of 107, of which 7 are the stage tokens. The save read
        // back by LoadData holds the same 117.
        Assert.Equal(117, GameManager.currentTokens);
        Assert.Equal(6, GameManager.recordScore);
        // Build index 2 is finished, so nextStage becomes 3 and finalStage is saved as 2.
        Assert.Equal(3, GameManager.nextStage);
        DataManager.LoadData();
        Assert.Equal(117, DataManager.gameData.tokens);
        Assert.Equal(2, DataManager.gameData.finalStage);
        // Build index 2 is STAGE 1-1. Finishing it records the stage and opens the slot tied to it
        // in the saved data.
        Assert.Equal(new[] { "STAGE 1-1" }, DataManager.gameData.openedSlots);
        Assert.Equal(new[] { "STAGE 1-1" }, DataManager.gameData.finaledStages);

        UIcontrol ui = UIcontrol.instance;
        // Right after the end, the pause button hides and the tally panel is not yet shown. It
        // appears within three seconds, with the opened-slot image visible and the player in
        // EndIdle.
        Assert.False(ui.pauseButton.activeSelf || ui.endStagePanel.activeSelf);
        Host.Run(3f);
        EndStagePanel tally = ui.endStagePanel.GetComponent<EndStagePanel>();
        Assert.True(ui.endStagePanel.activeSelf && tally.openedSlotImage.gameObject.activeSelf);
        Assert.Equal(CharacterController.States.EndIdle, StageScene.Player().state);
        // Over the next three seconds the tally text reaches the 117 total.
        Host.Run(3f);
        Assert.Equal("117", tally.countAllTotensText.text);

        // OpenUpgradeScene changes the active scene after one frame.
        tally.OpenUpgradeScene();
        Host.Frame();
        Assert.Equal("UpgradeScene", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OnABossStageTheKillTargetBringsTheBossWhoseDeathEndsTheStage()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        // Build index 6 is STAGE 1-5, the boss stage, as the finaledStages check at the end shows.
        StageScene.Load(6);
        StageScene.StartStage();
        // The kill target is 1. The last enemy is placed 40 units out, given one frame, then
        // killed with 100 damage.
        GameManager.enemiesOnStage = 1;
        EnemyController last = StageScene.EnemyAt("Enemy", new Vector3(0, 0, 40));
        Host.Frame();
        last.TakeDamage(100f, false);

        // The last kill does not end the stage. It spawns the boss at (0, 0, 80) and points the
        // off-screen indicator at the boss's transform.
        EnemyController boss = System.Array.Find(StageScene.All<EnemyController>(), e => e.isBoss);
        UIcontrol ui = UIcontrol.instance;
        Assert.False(GameManager.end);
        Assert.Equal(new Vector3(0, 0, 80), boss.transform.position);
        Assert.True(ui.indicatorParent.activeSelf);
        Assert.Same(boss.transform, ui.indicatorParent.GetComponent<OffScreenIndicator>().bossPosition);
        // 0.6 seconds into the boss intro, time is frozen and the canvas hidden.
        // CameraBoss.EndAnimation restores both and switches the music to bossMusic.
        Host.Run(0.6f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(ui.canvasUI.activeSelf);

        boss.GetComponent<CameraBoss>().EndAnimation();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(ui.canvasUI.activeSelf);
        Assert.Same(SoundManager.instance.bossMusic, SoundManager.instance.musicSource.clip);
        // Only the boss's death sets end and adds STAGE 1-5 to finaledStages.
        boss.TakeDamage(1000f, false);
        Assert.True(GameManager.end);
        Assert.Contains("STAGE 1-5", GameManager.finaledStages);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThePlayersDeathShowsTheGameOverPanelWhereTokensBuyAContinue()
    {
        StageScene.Boot();
        // Two names give the player plus one follower.
        StageScene.Squad("Handgun", "Handgun");
        GameManager.currentTokens = 100;
        StageScene.Load(3);
        StageScene.StartStage();
        // Half a second passes before the player is killed.
        Host.Run(0.5f);
        PlayerController player = StageScene.Player();

        player.TakeDamage(1000f, false);
        // 2.1 seconds after the death the game-over panel is up. The paid restart image is hidden
        // and the free option reads "Continue 2".
        Host.Run(2.1f);
        GameOverPanel panel = UIcontrol.instance.gameOverPanel.GetComponent<GameOverPanel>();
        Assert.True(panel.gameObject.activeSelf);
        Assert.False(panel.restartImage.gameObject.activeSelf);
        Assert.Equal("Continue 2", panel.restartImageFree.GetComponentInChildren<Text>().text);
        // The surviving follower drops back to Idle.
        Assert.Equal(CharacterController.States.Idle, player.mobs[0].GetComponent<MobController>().state);
        // Before paying, nextStage is 2 and the saved finalStage is still 0.
        Assert.Equal(2, GameManager.nextStage);
        Assert.Equal(0, DataManager.gameData.finalStage);

        // Paying for a continue takes the tokens from 100 to 50, saves finalStage 2 and sets
        // nextStage to 3. After one frame build index 3 is active again with a new player object.
        panel.PayTokens();
        Host.Frame();
        Assert.Equal(50, DataManager.gameData.tokens);
        Assert.Equal(2, DataManager.gameData.finalStage);
        Assert.Equal(3, GameManager.nextStage);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(player, StageScene.Player());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ContinuesRunOutAndChapterStartsOfferOnlyARestart()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        // 49 tokens is one short of the 50 a continue took in the previous fact, so PayTokens only
        // shows notTokensInfo.
        GameManager.currentTokens = 49;
        StageScene.Load(3);
        GameOverPanel panel = UIcontrol.instance.gameOverPanel.GetComponent<GameOverPanel>();
        UIcontrol.instance.GameOverPanelON();
        panel.PayTokens();
        Assert.True(panel.notTokensInfo.activeSelf);

        // Two video continues bring the saved watchCountContinue to 0. After that, opening the
        // panel no longer offers the free continue.
        panel.ContinueAfterVideo();
        panel.ContinueAfterVideo();
        Host.Frame();
        Assert.Equal(0, DataManager.gameData.watchCountContinue);
        UIcontrol.instance.GameOverPanelON();
        Assert.False(panel.restartImageFree.gameObject.activeSelf);

        // On build index 7, STAGE 2-1, the panel offers only the paid restart image and hides the
        // free one.
        StageScene.Load(7);
        UIcontrol.instance.GameOverPanelON();
        Assert.True(panel.restartImage.gameObject.activeSelf && !panel.restartImageFree.gameObject.activeSelf);
        // Exiting to the menu with currentScores at 9 still leaves the saved score at 0 and opens
        // UpgradeScene after one frame.
        GameManager.currentScores = 9;
        panel.ExitInMainMenu();
        Host.Frame();
        Assert.Equal(0, DataManager.gameData.score);
        Assert.Equal("UpgradeScene", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheSupportPanelPausesAndSendsATrooperByHelicopterAndTheOtherSupports()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        // Trooper, PickUpTokens and Helicopter are marked bought while Medic is only unlocked.
        // With 8 earlier uses, the three supports used below bring the saved count to 11.
        foreach (string support in new[] { "Trooper", "PickUpTokens", "Helicopter" }) GameManager.updateSupport[support] = "succes";
        GameManager.updateSupport["Medic"] = "unlocked";
        GameManager.achivments.support = 8;
        StageScene.Load(3);
        StageScene.StartStage();
        UIcontrol ui = UIcontrol.instance;
        SupportPanel panel = ui.SupportPanel.GetComponent<SupportPanel>();

        // Activating the support panel pauses time. The Medic button is not interactable and shows
        // its lock image.
        ui.SupportPanel.SetActive(true);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(panel.trooperImage.interactable && !panel.medicImage.interactable);
        Assert.True(panel.medicImage.GetComponent<SupportInfoInGame>().lockImage.gameObject.activeSelf);
        // The drop point is read before the call. Trooper closes the panel, resumes time and
        // spawns one HelicopterSupport exactly 50 units above that point.
        Vector3 drop = StageScene.Player().transform.position;
        panel.Trooper();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.SupportPanel.activeSelf);
        HelicopterSupport helicopter = Assert.Single(StageScene.All<HelicopterSupport>());
        Assert.Equal(drop + Vector3.up * 50, helicopter.transform.position);

        // After four seconds the trooper is the only mob in the scene. It stands Idle, on the
        // ground at y ≤ 0.02, inactive, with its MarkerPrison icon shown.
        Host.Run(4f);
        MobController trooper = Assert.Single(StageScene.All<MobController>());
        Assert.Equal(CharacterController.States.Idle, trooper.state);
        Assert.True(trooper.transform.position.y <= 0.02f && !trooper._active);
        Assert.True(trooper.GetComponent<MarkerPrison>().parentImage.activeSelf);

        // On reopening, the used Trooper option is not interactable and shows its spent label.
        ui.SupportPanel.SetActive(true);
        Assert.False(panel.trooperImage.interactable);
        Assert.True(panel.trooperImage.GetComponent<SupportInfoInGame>().spentText.gameObject.activeSelf);
        // PickTokensStart turns on SpawnManager.autoPick. It is the second use after the earlier
        // 8, reaching ten uses and setting achievement_07 in the Steamworks stats.
        panel.PickTokensStart();
        Assert.True(SpawnManager.autoPick);
        Steamworks.SteamUserStats.GetAchievement("achievement_07", out bool tenUses);
        Assert.True(tenUses);
        ui.SupportPanel.SetActive(true);
        // Helicopter shows the helicopter image and sets achievement_06. Eight seconds later no
        // HelicopterSupport is left in the scene.
        panel.Helicopter();
        Assert.True(ui.HelicopterImage.activeSelf);
        Steamworks.SteamUserStats.GetAchievement("achievement_06", out bool helicopterUsed);
        Assert.True(helicopterUsed);
        Assert.Equal(11, DataManager.gameData.support);
        Host.Run(8f);
        Assert.Empty(StageScene.All<HelicopterSupport>());
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Instantiates a Resources prefab by path at a position with no rotation. It leaves
    /// SpawnManager counters alone, and callers adjust those by hand where needed.
    /// </summary>
    static GameObject Spawned(string path, Vector3 position)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path), position, Quaternion.identity);
    }

    [Fact]
    public void ArenaWavesRaiseTheSpawnsBringVehiclesAndTheEndPanelGrantsRewards()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        // Arena mode is chosen before loading build index 20, and the first wave banner reads
        // "WAVE 1".
        GameManager.gameMode = GameManager.GameMode.ArenaMode;
        StageScene.Load(20);
        StageScene.StartStage();
        UIcontrol ui = UIcontrol.instance;
        PlayerController player = StageScene.Player();
        // A huge armor value keeps the player alive through the long runs. It is set to 0 later so
        // that one hit ends the arena.
        player.armor = 1e6f;
        Assert.Equal("WAVE 1", ui.waveText.text);
        Assert.True(ui.waveText.gameObject.activeSelf);

        // In the first ten seconds the wave banner hides and exactly three EnemyAssault copies
        // spawn, all of which are then killed.
        Host.Run(10f);
        Assert.False(ui.waveText.gameObject.activeSelf);
        EnemyController[] enemies = StageScene.All<EnemyController>();
        Assert.Equal(3, enemies.Length);
        Assert.All(enemies, e => Assert.Equal("EnemyAssault(Clone)", e.name));
        foreach (EnemyController enemy in enemies) enemy.TakeDamage(1000f, false);

        // The test jumps to wave 5 with the live count filled to the cap. After 53.5 seconds the
        // wave is 6, one spawn pushes the count to cap + 1, and maxCountEnemies itself stays
        // unchanged.
        GameManager.arena.currentWave = 5;
        int cap = GameManager.levelMass.maxCountEnemies;
        SpawnManager.currentCountEnemies = cap;
        Host.Run(53.5f);
        Assert.Equal(6, GameManager.arena.currentWave);
        Assert.Equal(cap + 1, SpawnManager.currentCountEnemies);
        Assert.Equal(cap, GameManager.levelMass.maxCountEnemies);
        // Subtracting the cap frees room under it. Within the next 30.5 seconds one active
        // VehicleEnemy appears.
        SpawnManager.currentCountEnemies -= cap;
        Assert.Empty(StageScene.All<VehicleController>());
        Host.Run(30.5f);
        VehicleController vehicle = Assert.Single(StageScene.All<VehicleController>());
        Assert.True(vehicle._active && vehicle.name == "VehicleEnemy(Clone)");

        // Ending the arena with 160 points shows the opened skin and trooper images. The saved
        // skins become yellow, grey, green and blue, and AssaultrifleG36 is unlocked.
        GameManager.currentScoresOnStage = 160;
        player.armor = 0f;
        player.TakeDamage(1e6f, false);
        Host.Run(2.1f);
        ArenaEndPanel panel = ui.arenaEndPanel.GetComponent<ArenaEndPanel>();
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(panel.openedSkinImage.gameObject.activeSelf);
        Assert.True(panel.openedTrooperImage.gameObject.activeSelf);
        Assert.Equal(new[] { "yellow", "grey", "green", "blue" }, DataManager.gameData.unlockedSkins);
        Assert.Contains("AssaultrifleG36", DataManager.gameData.unlockedTypes);

        // Leaving the arena panel opens UpgradeScene after one frame with arenaImageON off.
        panel.ExitInUpgradeScene();
        Host.Frame();
        Assert.Equal("UpgradeScene", SceneManager.GetActiveScene().name);
        Assert.False(TutorialManager.arenaImageON);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void VehiclesDriveTurnAwayFromWallsShootCrushAndDieWithEffects()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        StageScene.Load(3);
        StageScene.StartStage();
        // The wall is centred at (60, 1, 10) with size (10, 3, 1), so it spans x 55 to 65 and z
        // 9.5 to 10.5. The vehicle starts at (60, 0, 0), the enemy at z 3 lies between them, and
        // the mob stands 10 units to the side.
        StageScene.Obstacle("Wall", new Vector3(60, 1, 10), new Vector3(10, 3, 1));
        EnemyController crushed = StageScene.EnemyAt("Enemy", new Vector3(60, 0, 3));
        MobController target = Spawned("Mobs/Mob", new Vector3(50, 0, 0)).GetComponent<MobController>();
        VehicleController vehicle = Spawned("EnemyVehicles/VehicleEnemy", new Vector3(60, 0, 0)).GetComponent<VehicleController>();
        // The vehicle is activated and given its start heading by hand. The manual count increment
        // accounts for it as one more live enemy.
        vehicle._active = true;
        vehicle.angleRotation = vehicle.startAngle();
        SpawnManager.currentCountEnemies++;

        Host.Run(4f);
        // Within four seconds the enemy and the mob are dead. The vehicle ends between z 2 and 9
        // and more than 1 unit off x 60, so it turned before reaching the wall.
        Assert.True(crushed._dead && target._dead);
        Vector3 position = vehicle.transform.position;
        Assert.True(position.z > 2f && position.z < 9f && System.Math.Abs(position.x - 60f) > 1f);

        // Death shows the dead and smoke effects, silences the hull audio and adds 2 to the stage
        // score. After 3.1 seconds only the smoke remains, and the wreck has not moved.
        vehicle.TakeDamage(1000f, true);
        Assert.True(vehicle._dead && vehicle.deadEffect.activeSelf && vehicle.smokeEffect.activeSelf);
        Assert.False(vehicle.hull.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(2, GameManager.currentScoresOnStage);
        Host.Run(3.1f);
        Assert.False(vehicle.deadEffect.activeSelf);
        Assert.True(vehicle.smokeEffect.activeSelf && vehicle.transform.position == position);

        // A second vehicle at (-60, 0, -60) faces +x at yaw 90, with a thin post 4 units ahead at
        // (-56, 1, -59). One RayCasting call with the Environment layer bit as mask sets
        // needRotate.
        GameObject sideways = Spawned("EnemyVehicles/VehicleEnemy", new Vector3(-60, 0, -60));
        sideways.transform.rotation = Quaternion.Euler(0, 90, 0);
        StageScene.Obstacle("Post", new Vector3(-56, 1, -59), new Vector3(1, 3, 0.4f));
        MovingController moving = sideways.GetComponent<MovingController>();
        moving.RayCasting(sideways.transform, 1 << StageScene.Layer("Environment"));
        Assert.True(moving.needRotate);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThePausePanelShowsTheStageTokensKillsAndTheRewardPreview()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        GameManager.currentTokens = 40;
        GameManager.currentScores = 12;
        // Build index 7 is STAGE 2-1 again. Opening the pause panel shows a +350 token preview,
        // the 40 held tokens and 12 as the kill count.
        StageScene.Load(7);
        GameObject pause = UIcontrol.instance.pausePanel;
        SettingsController settings = pause.GetComponent<SettingsController>();

        pause.SetActive(true);
        Assert.Equal("STAGE 2-1", settings.stage.text);
        Assert.Equal("+350", settings.tokensReward.GetComponentInChildren<Text>().text);
        Assert.Equal("40", settings.tokensText.text);
        Assert.Equal("12", settings.maxKillsText.text);
        // The support reward preview is shown instead of the slot one, and the normal exit text is
        // shown instead of the arena one.
        Assert.True(settings.supportReward.gameObject.activeSelf && !settings.slotReward.gameObject.activeSelf);
        Assert.True(settings.textExit.gameObject.activeSelf && !settings.textExitArena.gameObject.activeSelf);

        // Reopening after PickUpTokens becomes merely unlocked hides both previews, so the panel
        // reads the support state each time it opens.
        pause.SetActive(false);
        GameManager.updateSupport["PickUpTokens"] = "unlocked";
        pause.SetActive(true);
        Assert.False(settings.supportReward.gameObject.activeSelf || settings.slotReward.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ABombCarrierBlowsUpOnTheSquadAndTakesItsNeighboursDamage()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun", "Handgun");
        // The Bomb is added to the EnemyDeadMan asset itself, so each copy placed later carries 40
        // ammoDamage and the Fuse and Light effects.
        GameObject bomber = Resources.Load<GameObject>("Enemies/EnemyDeadMan");
        var bomb = bomber.AddComponent<Bomb>();
        bomb.ammoDamage = 40f;
        bomb.fx1 = Prefabs.Child(bomber, "Fuse");
        bomb.fx2 = Prefabs.Child(bomber, "Light");
        StageScene.Load(3);
        StageScene.StartStage();
        Host.Run(0.5f);
        MobController mob = StageScene.Player().mobs[0].GetComponent<MobController>();

        // A carrier half a unit behind a follower goes off within 0.1 seconds. It dies in
        // DeadExplosion with its bomb and fuse off, and the follower's slider reads 10.
        EnemyController carrier = StageScene.EnemyAt("EnemyDeadMan", mob.transform.position + Vector3.back * 0.5f);
        Host.Run(0.1f);
        Assert.True(carrier._dead);
        Assert.Equal(CharacterController.States.DeadExplosion, carrier.state);
        Assert.False(carrier.GetComponent<Bomb>().bombOn || carrier.GetComponent<Bomb>().fx1.activeSelf);
        Assert.Equal(10f, mob.GetComponent<MobHealth>().sliderHealth.value);

        // A second carrier away from the squad, killed by 100 damage, arms its bomb. The bomb has
        // gone off within 1.1 seconds.
        EnemyController second = StageScene.EnemyAt("EnemyDeadMan", new Vector3(40, 0, 40));
        Host.Frame();
        second.TakeDamage(100f, false);
        Assert.True(second.GetComponent<Bomb>().bombOn);
        Host.Run(1.1f);
        Assert.False(second.GetComponent<Bomb>().bombOn);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheC4PackBlowsUpEnemiesAroundItAndAMineHurtsWhoeverIsNear()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        StageScene.Load(3);
        StageScene.StartStage();
        Vector3 ahead = StageScene.Player().transform.position + new Vector3(0, 0, 5);

        // The C4 pack is built by hand from a trigger box, an icon child and one charge child. The
        // charge sits 10 units along local +x with an AudioSource and 100 ammoDamage on the
        // MobBullets layer.
        var pack = new GameObject("C4");
        pack.transform.position = ahead;
        pack.AddComponent<BoxCollider>().isTrigger = true;
        pack.AddComponent<MeshRenderer>();
        var c4 = pack.AddComponent<C4Explosion>();
        c4.icon = Prefabs.Child(pack, "Icon");
        GameObject charge = Prefabs.Child(pack, "Charge");
        charge.transform.localPosition = new Vector3(10, 0, 0);
        charge.AddComponent<AudioSource>();
        charge.AddComponent<C4Ammo>().ammoDamage = 100f;
        charge.layer = StageScene.Layer("MobBullets");
        // With GameManager.damage at 2, the charge's ammoDamage still reads 100 after the blast.
        GameManager.damage = 2f;
        c4.explosions = new[] { charge };
        c4.c4Ammo = new C4Ammo[1];
        // The pack is not rotated, so the charge sits at ahead + (10, 0, 0) and this enemy is 5
        // units from it.
        EnemyController enemy = StageScene.EnemyAt("Enemy", ahead + new Vector3(15, 0, 0));

        // In 1.5 seconds the enemy dies, the icon hides and the pack's trigger is disabled. Four
        // seconds later the pack object is destroyed.
        Host.Run(1.5f);
        Assert.True(enemy._dead);
        Assert.Equal(100f, charge.GetComponent<C4Ammo>().ammoDamage);
        Assert.False(c4.icon.activeSelf || pack.GetComponent<BoxCollider>().enabled);
        Host.Run(4f);
        Assert.True(pack == null);

        // The mine's 6 by 6 trigger is centred 6 units ahead of the player, so it spans z offsets
        // 3 to 9 from the player's position at that moment.
        var mine = new GameObject("Mine");
        mine.transform.position = StageScene.Player().transform.position + new Vector3(0, 0, 6);
        mine.AddComponent<BoxCollider>().size = new Vector3(6, 2, 6);
        mine.GetComponent<BoxCollider>().isTrigger = true;
        var mina = mine.AddComponent<MinaON>();
        mina.minaMesh = Prefabs.Child(mine, "Mesh");
        mina.minaMesh.AddComponent<MeshRenderer>().enabled = false;
        mina.lamp = Prefabs.Child(mine, "Lamp", false);
        mina.explosionSound = mine.AddComponent<AudioSource>();
        mina.ammoDamage = 30f;
        GameObject fuse = Prefabs.Child(mine, "Fuse");
        fuse.AddComponent<BoxCollider>().isTrigger = true;
        fuse.AddComponent<MinaAmmo>().parent = mine;

        // By 0.7 seconds the lamp is on and the mesh shown. By 1.2 seconds the fuse and lamp are
        // off and the player's slider reads 70 after the 30 damage. One second later the mine is
        // inactive.
        Host.Run(0.7f);
        Assert.True(mina.lamp.activeSelf && mina.minaMesh.GetComponent<MeshRenderer>().enabled);
        Host.Run(0.5f);
        Assert.False(fuse.activeSelf || mina.lamp.activeSelf);
        Assert.Equal(70f, StageScene.Player().GetComponent<MobHealth>().sliderHealth.value);
        Host.Run(1f);
        Assert.False(mine.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCameraFollowsThePlayerInTheChosenViewAndTurnsToCloseCombatForAKnifeKill()
    {
        StageScene.Boot();
        StageScene.Squad("Handgun");
        // The perspective view is chosen before load, and the camera comes up non-orthographic
        // with a 30 degree field of view, targeting the player.
        GameManager.cameraOrto = false;
        // An Item asset is built with an icon, so the test can check that the icon of a placed
        // item hides during the close-combat camera.
        GameObject itemAsset = Host.NewAsset("Item");
        var item = itemAsset.AddComponent<ItemController>();
        item.parentImage = Prefabs.Child(itemAsset, "Icon");
        item.icon = Prefabs.Add<Image>(item.parentImage, "Image");
        item.icon.gameObject.AddComponent<Animator>();
        StageScene.Load(3);
        StageScene.StartStage();
        Camera camera = Camera.main;
        CameraController follow = camera.GetComponent<CameraController>();
        PlayerController player = StageScene.Player();
        Assert.False(camera.orthographic);
        Assert.Equal(30f, camera.fieldOfView);
        Assert.Same(player.transform, follow.target);

        Host.Run(3f);
        // After three seconds the camera is within 3 units of the player's position plus its
        // offset.
        Assert.True(Vector3.Distance(camera.transform.position, player.transform.position + follow.offset) < 3f);

        GameObject icon = Object.Instantiate(itemAsset, new Vector3(50, 0, 0), Quaternion.identity).GetComponent<ItemController>().parentImage;
        // This marker's icon is switched on and its mob destroyed before the knife kill.
        // Host.Errors must stay empty, and its parentImage still reads active afterwards.
        MarkerPrison gone = Spawned("Mobs/Mob", new Vector3(-50, 0, 0)).GetComponent<MarkerPrison>();
        gone.IconON();
        Object.Destroy(gone.gameObject);
        Host.Frame();
        // An enemy placed 0.8 units ahead dies by knife within one frame. It counts one knife kill
        // and switches to the close-combat camera, which hides the item icon. After 1.1 seconds
        // the camera is off and the icon shows again.
        EnemyController enemy = StageScene.EnemyAt("Enemy", player.transform.position + new Vector3(0, 0, 0.8f));
        Host.Frame();
        Assert.True(enemy._dead && enemy.state == CharacterController.States.DeadKnifeAttack);
        Assert.Equal(1, GameManager.achivments.killsKnife);
        Assert.True(follow.closeCombatCamera.activeSelf);
        Assert.False(icon.activeSelf);
        Assert.True(gone.parentImage.activeSelf);
        Host.Run(1.1f);
        Assert.False(follow.closeCombatCamera.activeSelf);
        Assert.True(icon.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
