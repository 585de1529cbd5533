/*
 * Runs the combat and squad rules in a live stage: each test boots scene 0 through StageScene,
 * sets the squad and the armor flag, loads build index 3 and presses the intro's start button,
 * then steps frames with Host and checks the player, mobs, enemies and grenades. An error logged
 * during the run fails the check on Host.Errors.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The rules the combat and squad jobs rest on: targeting, armor, pools and grenades, turning by
/// swipe, the chain closing up, enemies walking around walls, and named events.
/// </summary>
public class FighterRulesTests : Fresh
{
    /// <summary>
    /// The squad and armor flag go into GameManager's statics after scene 0 boots and before stage
    /// 3 loads; StartStage then unpauses the intro so the returned player is running.
    /// </summary>
    static PlayerController Stage(bool armor = false, params string[] squad)
    {
        StageScene.Boot();
        StageScene.Squad(squad);
        GameManager.armor = armor;
        StageScene.Load(3);
        StageScene.StartStage();
        return StageScene.Player();
    }

    [Fact]
    public void TheNearestLivingEnemyInViewIsTargetedAndArmorTakesHitsFirst()
    {
        PlayerController player = Stage(true, "Handgun");
        StageScene.EnemyAt("Enemy", new Vector3(0, 0, -5));
        EnemyController dead = StageScene.EnemyAt("Enemy", new Vector3(-2, 0, 4));
        StageScene.EnemyAt("Enemy", new Vector3(0, 0, 10));
        // One enemy is behind the start heading, one is killed below and one is far ahead; the
        // target is expected at (6,0,6), about 8.5 units from the origin against 10 for (0,0,10).
        EnemyController nearest = StageScene.EnemyAt("Enemy", new Vector3(6, 0, 6));
        Host.Frame();
        dead.TakeDamage(100f, false);
        Host.Frame();
        Vector3 aim = nearest.transform.position - player.transform.position;
        // Zeroing y compares only the horizontal heading.
        aim.y = 0;
        Assert.True(Vector3.Angle(player.transform.forward, aim) < 1f);

        Assert.Equal(100f, player.armor);
        // With armor on, the hit comes off armor first: 100 − 30 leaves 70 armor and the health
        // slider stays at 100.
        player.TakeDamage(30f, false);
        Assert.Equal(70f, player.armor);
        Assert.Equal(100f, player.GetComponent<MobHealth>().sliderHealth.value);
        // 90 against 70 armor left sends 20 through: 100 − 20 = 80 health.
        player.TakeDamage(90f, false);
        Assert.Equal(80f, player.GetComponent<MobHealth>().sliderHealth.value);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PoolsAreMadeOncePerPrefabAndAGrenadeIsThrownAtTheTargetAndBlowsUpAroundIt()
    {
        // Gravity and a slow speed make the grenade arc; 500 damage makes one blast enough for the
        // 200-health enemy below.
        GameObject grenade = StageScene.Bullet<Grenade>(StageScene.Layer("MobBullets"));
        grenade.GetComponent<Grenade>().ammoSpeed = 8f;
        grenade.GetComponent<Rigidbody>().useGravity = true;
        grenade.GetComponent<Grenade>().ammoDamage = 500f;
        Host.PutResource("Ammos/Grenade", grenade);
        PlayerController player = Stage(false, "Handgun", "Grenade", "Handgun");
        // The check below that ammoDamage is still 500 with damage at 2 expects the multiplier not
        // to be written into the grenade's field.
        GameManager.damage = 2f;
        Host.Run(0.2f);
        // Slots 0 and 2 both use Handgun; 50 clones in all expects one pool for the shared prefab,
        // not one per shooter.
        Assert.Equal(50, Count("PistolBullet(Clone)"));

        EnemyController enemy = StageScene.EnemyAt("Enemy", player.transform.position + new Vector3(-3, 0, 8));
        enemy.startHealth = 200f;
        Host.Run(0.4f);
        Grenade thrown = Assert.Single(StageScene.All<Grenade>());
        // Positive vertical speed shows the grenade is thrown upward in an arc.
        Assert.True(thrown.GetComponent<Rigidbody>().velocity.y > 0f);
        Host.Run(2f);
        Assert.True(enemy._dead);
        Assert.Equal(CharacterController.States.DeadExplosion, enemy.state);
        Assert.Equal(500f, thrown.ammoDamage);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Counts scene objects by exact name, e.g. pooled clones named "PistolBullet(Clone)".
    /// </summary>
    static int Count(string name)
    {
        int n = 0;
        foreach (GameObject go in Host.SceneObjects)
            if (go.name == name) n++;
        return n;
    }

    [Fact]
    public void ASidewaysSwipeTurnsThePlayerOnlyInSwipeControlAndADeadMobLeavesTheChain()
    {
        PlayerController player = Stage(false, "Handgun", "Handgun", "Handgun", "Handgun");
        Host.Run(0.3f);
        // A copy of the chain, since player.mobs changes when a mob dies.
        GameObject[] chain = player.mobs.ToArray();

        // From (100,100) to (300,420) the vertical move of 320 beats the sideways 200, so the
        // direction stays forward.
        Swipe(new Vector3(300, 420, 0));
        Assert.Equal(Vector3.forward, player.direction);
        // To (300,110) the move is 200 sideways against 10 up, so the player turns right.
        Swipe(new Vector3(300, 110, 0));
        Assert.Equal(Vector3.right, player.direction);
        GameManager.control = GameManager.GameControl.PadLeft;
        // Under PadLeft a leftward swipe is ignored and the direction stays right.
        Swipe(new Vector3(-100, 110, 0));
        Assert.Equal(Vector3.right, player.direction);

        MobController middle = chain[1].GetComponent<MobController>();
        // After the middle mob dies the chain closes up: the last mob follows chain[0] and takes
        // index 1.
        middle.TakeDamage(100f, false);
        Host.Frame();
        Assert.Equal(new[] { chain[0], chain[2] }, player.mobs);
        MobController last = chain[2].GetComponent<MobController>();
        Assert.Same(chain[0], last.prevMob);
        Assert.Equal(1, last.indexMob);
        // Within 2.1 seconds the dead mob's object is destroyed.
        Host.Run(2.1f);
        Assert.True(middle == null);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// A press at (100,100) and a release at end, one frame each, which the game reads as one
    /// swipe.
    /// </summary>
    static void Swipe(Vector3 end)
    {
        Host.SetMousePosition(new Vector3(100, 100, 0));
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.SetMousePosition(end);
        Host.SetMouseButton(0, false);
        Host.Frame();
    }

    [Fact]
    public void AnActiveEnemyWalksAndTurnsAwayFromAWallWhileAStaticOneStays()
    {
        Stage(false, "Handgun");
        // The wall is centred on the walker's x at z = 8 and 1 thick, so its near face is at 7.5;
        // after 5 seconds the walker must have moved forward, stayed short of that face and
        // drifted more than 1 unit sideways.
        StageScene.Obstacle("Wall", new Vector3(-50, 1, 8), new Vector3(10, 3, 1));
        EnemyController walker = StageScene.EnemyAt("Enemy", new Vector3(-50, 0, 0));
        walker._active = true;
        walker.angleRotation = walker.startAngle();
        EnemyController guard = StageScene.EnemyAt("EnemySniper", new Vector3(-80, 0, 0));
        guard._active = true;

        Host.Run(5f);
        Vector3 moved = walker.transform.position;
        Assert.True(moved.z > 2f && moved.z < 7.5f && Math.Abs(moved.x + 50f) > 1f);
        // The walker faces its angleRotation to within 0.1 degrees.
        Assert.True(Vector3.Angle(walker.transform.forward, Quaternion.Euler(0, walker.angleRotation, 0) * Vector3.forward) < 0.1f);
        // EnemySniper prefabs are built as isStatic, so this enemy stays at its spawn.
        Assert.Equal(new Vector3(-80, 0, 0), guard.transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NamedEventsReachTheirListenersUntilRemovedAndIgnoreAGoneManager()
    {
        StageScene.Boot();
        int calls = 0;
        UnityAction listener = () => calls++;
        EventManager.StartListening("CloseCombatCameraEnable", listener);
        EventManager.TriggerEvent("CloseCombatCameraEnable");
        // A different event name does not reach the listener, and after StopListening the first
        // name does not either, leaving one call.
        EventManager.TriggerEvent("CloseCombatCameraDisable");
        EventManager.StopListening("CloseCombatCameraEnable", listener);
        EventManager.TriggerEvent("CloseCombatCameraEnable");
        Assert.Equal(1, calls);

        // Once the manager's object is destroyed, stopping and triggering must neither throw nor
        // call the listener.
        UnityEngine.Object.Destroy(EventManager.instance.gameObject);
        Host.Frame();
        EventManager.StopListening("CloseCombatCameraEnable", listener);
        EventManager.TriggerEvent("CloseCombatCameraEnable");
        Assert.Equal(1, calls);
    }
}
