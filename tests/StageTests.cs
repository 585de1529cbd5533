using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageTests : Fresh
{
    [Fact]
    public void J9_StageStartSetsTheStageUpShowsTheTaskPausedAndSavesTheCheckpoint()
    {
        StageScene.Boot();
        GameManager.hardMode = true;
        GameManager.control = GameManager.GameControl.PadRight;
        GameManager.finaledStages.Add("STAGE 2-1");
        GameManager.currentTokens = 150;

        StageScene.Load(7);
        UIcontrol ui = UIcontrol.instance;
        Assert.Equal("STAGE 2-1", GameManager.nameCurrentStage);
        Assert.Equal(150, GameManager.enemiesOnStage);
        Assert.True(ui.canvasUI.activeSelf && ui.gamePanel.activeSelf && ui.pauseButton.activeSelf);
        Assert.Equal("STAGE 2-1\nTASK: KILL 150 ENEMIES", ui.StageImage.GetComponentInChildren<Text>().text);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ui.rightPad.activeSelf && !ui.leftPad.activeSelf);
        Assert.Equal(7, DataManager.gameData.startStage);
        Button fastForward = ui.StageImage.GetComponent<StageImageControl>().fastForward;
        Assert.True(fastForward.gameObject.activeSelf && fastForward.interactable);

        StageScene.StartStage();
        Host.Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.StageImage.activeSelf);
        Assert.True(GameManager.swipeON);

        ui.StageImage.GetComponent<StageImageControl>().FastForward();
        Host.Frame();
        Assert.Equal("STAGE 2-2", SceneManager.GetActiveScene().name);
        Assert.Equal(50, GameManager.currentTokens);
        Assert.Equal(7, DataManager.gameData.finalStage);

        SceneManager.LoadScene(1);
        Host.Frame();
        Assert.False(ui.canvasUI.activeSelf || ui.gamePanel.activeSelf);
        Assert.Empty(Host.Errors);
    }

    static T[] All<T>() where T : Object
    {
        return Object.FindObjectsOfType(typeof(T)) as T[];
    }

    static void Squad(params string[] troopers)
    {
        for (int i = 0; i < troopers.Length; i++) GameManager.trooperInSlot["Slot" + i] = troopers[i];
    }

    [Fact]
    public void J10_SpawningPlacesTheSquadPrisonersStaticEnemiesAndTimedSpawnsUnderTheCap()
    {
        StageScene.Boot(prisoners: 2, statics: 1);
        Squad("Handgun", "Shotgun");
        GameManager.unlockedTypes.Add("Bazooka");
        GameManager.armor = GameManager.support = true;

        StageScene.Load(3);
        Assert.Single(All<HelicopterLanding>());
        Assert.Equal(WeaponController.Weapons.Pistol, StageScene.Player().GetComponent<WeaponController>().currentWeapon);
        Assert.Equal(WeaponController.Weapons.Shotgun, Assert.Single(All<MobController>()).GetComponent<WeaponController>().currentWeapon);
        Assert.Single(GameObject.FindGameObjectsWithTag("Armor"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Support"));

        StageScene.StartStage();
        MobController[] prisoners = System.Array.FindAll(All<MobController>(), m => m.state == CharacterController.States.PrisonerIdle);
        Assert.Equal(2, prisoners.Length);
        Assert.Single(prisoners, m => m.GetComponent<WeaponController>().currentWeapon == WeaponController.Weapons.Bazooka);
        EnemyController guard = Assert.Single(All<EnemyController>());
        Assert.False(guard._active);

        SpawnManager.currentCountEnemies = 4;
        Host.Run(3.1f);
        Assert.Equal(5, SpawnManager.currentCountEnemies);
        Assert.Single(All<EnemyController>(), e => e._active);
        Host.Run(3f);
        Assert.Equal(2, All<EnemyController>().Length);
        Host.Run(4f);
        Assert.Empty(All<HelicopterLanding>());
        Assert.Empty(Host.Errors);
    }

    static EnemyController EnemyAt(string name, Vector3 position)
    {
        GameObject enemy = Object.Instantiate(Resources.Load<GameObject>("Enemies/" + name), position, Quaternion.identity);
        SpawnManager.currentCountEnemies++;
        return enemy.GetComponent<EnemyController>();
    }

    [Fact]
    public void J11_TheSquadShootsAnEnemyInRangeDeadWithItsKillCountedAndItsLootPickedUp()
    {
        StageScene.Boot();
        Squad("Handgun");
        StageScene.Load(3);
        StageScene.StartStage();
        EnemyController enemy = EnemyAt("EnemyCommander", new Vector3(0, 0, 10));
        int target = GameManager.enemiesOnStage;

        Host.Run(2f);
        Assert.True(enemy._dead);
        Assert.Equal(1, GameManager.currentScoresOnStage);
        Assert.Equal(1, GameManager.achivments.kills);
        Assert.Equal(target - 1, GameManager.enemiesOnStage);
        Assert.Equal(0, SpawnManager.currentCountEnemies);
        Assert.Equal("1", UIcontrol.instance.killsText.text);

        Host.Run(2f);
        Assert.True(enemy == null);
        Assert.Equal(25, GameManager.currentTokensOnStage);
        Assert.Equal("25", UIcontrol.instance.tokensText.text);
        Assert.Empty(GameObject.FindGameObjectsWithTag("TokenCommander"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J12_PrisonersJoinOnTouchFollowTheTurnsAndTheMedicHeals()
    {
        StageScene.Boot(prisoners: 1);
        Squad("Handgun");
        StageScene.Load(3);
        GameObject medic = Object.Instantiate(Resources.Load<GameObject>("Mobs/Medic"), new Vector3(0, 0, 20), Quaternion.identity);
        MobController medicMob = medic.GetComponent<MobController>();
        medicMob.state = CharacterController.States.PrisonerIdle;
        medicMob.CurrentState();
        StageScene.StartStage();
        PlayerController player = StageScene.Player();
        MobController prisoner = System.Array.Find(All<MobController>(), m => m.state == CharacterController.States.PrisonerIdle && m != medicMob);
        Assert.True(prisoner.GetComponent<MarkerPrison>().parentImage.activeSelf);

        Host.Run(5f);
        Assert.Equal(new[] { prisoner.gameObject, medic }, player.mobs);
        Assert.Equal(10, GameManager.recordScore);
        Assert.True(prisoner.CompareTag("Mob") && !prisoner.GetComponent<MarkerPrison>().parentImage.activeSelf);
        Assert.True(player.medicON && prisoner.medicON);
        Assert.True(UIcontrol.instance.MedicImage.activeSelf);

        Vector3 corner = player.transform.position;
        UIcontrol.instance.Pad(1);
        Assert.Equal(corner, Assert.Single(medicMob.allVectors));
        Host.Run(4f);
        foreach (GameObject mob in player.mobs)
        {
            Assert.Empty(mob.GetComponent<MobController>().allVectors);
            Assert.True(mob.transform.position.x > corner.x + 5f && System.Math.Abs(mob.transform.position.z - corner.z) < 1f);
        }

        Slider bar = prisoner.GetComponent<MobHealth>().sliderHealth;
        prisoner.TakeDamage(20f, false);
        Assert.True(prisoner.GetComponent<MobHealth>().parentSliderHealth.activeSelf);
        Assert.Equal(30f, bar.value);
        Host.Run(2f);
        Assert.True(bar.value > 35f);
        Assert.Empty(Host.Errors);
    }
}
