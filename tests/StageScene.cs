/*
 * Builds a stage in Host: PutPrefabs sets the layer collision rules and puts bullet, fighter, mob,
 * vehicle and enemy prefabs at their Resources paths, and Boot registers build indexes 2 to 18 and
 * 20 with a builder that runs the Loader and adds camera, spawn points and SpawnManager. Load and
 * StartStage then bring a test into a running stage, and EnemyAt, Obstacle and Bullet add objects
 * afterwards. The fighter prefabs share Fighter's collider, weapon, muzzle and health bar. Prefabs
 * are put before any stage loads, since Build reads "Mobs/Mob" from Resources.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A stage as the host builds it: the fighters' and rounds' prefabs at their Resources paths, and
/// the stage scene (Loader, camera, spawn points, SpawnManager with its item prefabs).
/// </summary>
public static class StageScene
{
    public static int Layer(string name) { return LayerMask.NameToLayer(name); }

    /// <summary>
    /// Boots scene 0 with the stages (and the arena) registered, each with the given prisoner,
    /// static-enemy and timed-spawn points.
    /// </summary>
    public static void Boot(int prisoners = 0, int statics = 0, int points = 2)
    {
        Prefabs.RegisterScenes();
        PutPrefabs();
        // Index i takes Prefabs.Stages[i - 2], so that list needs at least 17 names; every builder
        // captures the same three counts.
        for (int i = 2; i <= 18; i++) Host.RegisterScene(i, Prefabs.Stages[i - 2], () => Build(prisoners, statics, points));
        // The arena sits at build index 20 with the same builder.
        Host.RegisterScene(20, "Arena1", () => Build(prisoners, statics, points));
        Host.LoadScene(0);
        Host.Frame();
    }

    /// <summary>
    /// Loads a stage as the game does; its intro then waits, paused, for StartStage.
    /// </summary>
    public static void Load(int buildIndex)
    {
        // Goes through SceneManager as the game does; the frame lets the scene's builder and its
        // objects start.
        SceneManager.LoadScene(buildIndex);
        Host.Frame();
    }

    /// <summary>
    /// The intro's start button, then a frame so the stage's objects start.
    /// </summary>
    public static void StartStage()
    {
        // The intro is reached through UIcontrol's StageImage, which the stage's Loader must have
        // made.
        UIcontrol.instance.StageImage.GetComponent<StageImageControl>().StartStage();
        Host.Frame();
    }

    public static T[] All<T>() where T : Object
    {
        return Object.FindObjectsOfType(typeof(T)) as T[];
    }

    /// <summary>
    /// The squad's weapons by slot, Slot0 being the player's.
    /// </summary>
    public static void Squad(params string[] troopers)
    {
        // Slots are "Slot0", "Slot1" and so on; slots past the array keep whatever they held.
        for (int i = 0; i < troopers.Length; i++) GameManager.trooperInSlot["Slot" + i] = troopers[i];
    }

    /// <summary>
    /// An enemy put into the stage and counted as a spawner counts it.
    /// </summary>
    public static EnemyController EnemyAt(string name, Vector3 position)
    {
        // Loaded from "Enemies/" + name, so PutPrefabs must have run; the count and the active
        // flag make the enemy act as if spawned.
        EnemyController enemy = Object.Instantiate(Resources.Load<GameObject>("Enemies/" + name), position, Quaternion.identity).GetComponent<EnemyController>();
        SpawnManager.currentCountEnemies++;
        enemy._active = true;
        return enemy;
    }

    public static PlayerController Player()
    {
        // Found by the "Player" tag that Fighter sets on the player prefab.
        return GameObject.FindWithTag("Player").GetComponent<PlayerController>();
    }

    public static void PutPrefabs()
    {
        int mobs = Layer("Mobs"), enemies = Layer("Enemies"), mobBullets = Layer("MobBullets"), enemyBullets = Layer("EnemyBullets");
        // Bullets pass through their own side's fighters and through any other bullets; the rules
        // only set collisions off.
        Physics.IgnoreLayerCollision(mobBullets, mobs);
        Physics.IgnoreLayerCollision(enemyBullets, enemies);
        Physics.IgnoreLayerCollision(mobBullets, enemyBullets);
        Physics.IgnoreLayerCollision(mobBullets, mobBullets);
        Physics.IgnoreLayerCollision(enemyBullets, enemyBullets);

        // Pistol bullets go on the MobBullets layer; the enemy pistol and machine-gun rounds reuse
        // the same type on EnemyBullets.
        Host.PutResource("Ammos/PistolBullet", Bullet<PistolBullet>(mobBullets));
        Host.PutResource("AmmosEnemy/PistolBullet", Bullet<PistolBullet>(enemyBullets));
        Host.PutResource("AmmosEnemy/MGBullet", Bullet<PistolBullet>(enemyBullets));

        // The player has 100 health; mobs get 50 and enemies 30 from their builders.
        Host.PutResource("Mobs/Player", Fighter<PlayerController>("Player", "Player", mobs, 100));
        Host.PutResource("Mobs/Mob", Mob("Mob"));
        // The medic is a mob with an added MedicController and its character kind set on
        // MobController.
        GameObject medic = Mob("Medic");
        medic.AddComponent<MedicController>();
        medic.GetComponent<MobController>().isCharacter = CharacterController.Characters.isMedic;
        Host.PutResource("Mobs/Medic", medic);
        Host.PutResource("Support/HelicopterSupport", Prefabs.Asset("HelicopterSupport", typeof(HelicopterSupport)));

        foreach (string name in new[] { "VehicleEnemy", "HelicopterEnemy", "Tank", "MechEnemy" })
            Host.PutResource("EnemyVehicles/" + name, Vehicle(name));

        // The names decide each enemy's kind in Enemy.
        foreach (string name in new[] { "Enemy", "EnemyAssault", "EnemyElite", "EnemyGrenade", "EnemyCommander", "EnemySniper",
                     "EnemyEliteShotgun", "EnemyElitePMK", "EnemyBazooka", "EnemyDeadMan", "BigEnemy", "BossEnemy" })
            Host.PutResource("Enemies/" + name, Enemy(name));
    }

    /// <summary>
    /// A box on the Environment layer, which the walkers' and vehicles' rays see as an obstacle.
    /// </summary>
    public static GameObject Obstacle(string name, Vector3 position, Vector3 size)
    {
        var go = new GameObject(name);
        // On the Environment layer so the rays treat it as an obstacle.
        go.layer = Layer("Environment");
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    public static GameObject Bullet<T>(int layer) where T : AmmoController
    {
        // The asset is named after the type, so clones appear as e.g. "PistolBullet(Clone)".
        GameObject go = Host.NewAsset(typeof(T).Name);
        go.layer = layer;
        // A 0.2 trigger cube without gravity, with 30 speed, 10 damage and 2 seconds of life;
        // callers can change these, as the grenade test does.
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<AudioSource>();
        var ammo = go.AddComponent<T>();
        ammo.ammoSpeed = 30f;
        ammo.ammoDamage = 10f;
        ammo.timeLife = 2f;
        return go;
    }

    public static GameObject Fighter<T>(string name, string tag, int layer, float health) where T : CharacterController
    {
        GameObject go = Host.NewAsset(name);
        go.tag = tag;
        go.layer = layer;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Centred 1 up and 2 tall, the box spans a standing figure from the ground to 2.
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        go.AddComponent<AudioSource>();
        var fighter = go.AddComponent<T>();
        // Walk and start speed are both 5, run speed 8.
        fighter.speedWalk = fighter.speedStart = 5f;
        fighter.speedRun = 8f;
        fighter.speedRotation = 10f;
        fighter.startHealth = health;
        var weapon = go.AddComponent<WeaponController>();
        weapon.currentWeapon = WeaponController.Weapons.Pistol;
        // One muzzle, 1 up and 1 forward, serves all three gunFires entries and the grenade point.
        Transform muzzle = Prefabs.Child(go, "Muzzle").transform;
        muzzle.localPosition = new Vector3(0, 1, 1);
        weapon.gunFires = new[] { muzzle, muzzle, muzzle };
        weapon.grenadePoint = muzzle;
        var health_ = go.AddComponent<MobHealth>();
        // The health bar child starts inactive and carries the Slider.
        health_.parentSliderHealth = Prefabs.Child(go, "HealthBar", false);
        health_.sliderHealth = health_.parentSliderHealth.AddComponent<Slider>();
        return go;
    }

    static GameObject Mob(string name)
    {
        GameObject go = Fighter<MobController>(name, "Mob", Layer("Mobs"), 50);
        var marker = go.AddComponent<MarkerPrison>();
        // The prison marker's parent starts hidden and holds an animated icon.
        marker.parentImage = Prefabs.Child(go, "Marker", false);
        marker.icon = Prefabs.Add<Image>(marker.parentImage, "Icon");
        marker.icon.gameObject.AddComponent<Animator>();
        return go;
    }

    static GameObject Enemy(string name)
    {
        GameObject go = Fighter<EnemyController>(name, "Enemy", Layer("Enemies"), 30);
        var enemy = go.GetComponent<EnemyController>();
        // The checks run in turn, so a later match overrides an earlier one; "EnemyEliteShotgun"
        // and "EnemyElitePMK" are elite, "EnemySniper" is static.
        if (name.Contains("Elite")) enemy.isCharacter = CharacterController.Characters.isElite;
        if (name.Contains("Commander")) enemy.isCharacter = CharacterController.Characters.isCommander;
        if (name.Contains("Sniper")) enemy.isCharacter = CharacterController.Characters.isStatic;
        // Enemies walk at 2 instead of Fighter's 5.
        enemy.speedWalk = 2f;
        enemy.flameEffect = Prefabs.Child(go, "Flame", false);
        go.AddComponent<MovingController>().distanceRayCast = 3f;
        // Every enemy prefab gets a CameraBoss with a hidden camera child and two title Texts,
        // each with an Animator.
        var boss = go.AddComponent<CameraBoss>();
        boss._camera = Prefabs.Child(go, "BossCamera", false);
        boss._camera.AddComponent<Animator>();
        boss.text1 = Prefabs.Add<Text>(go, "Title1");
        boss.text1.gameObject.AddComponent<Animator>();
        boss.text2 = Prefabs.Add<Text>(go, "Title2");
        boss.text2.gameObject.AddComponent<Animator>();
        return go;
    }

    static GameObject Vehicle(string name)
    {
        // Vehicles are tagged "VehicleEnemy" on the Enemies layer, with a 2 by 2 by 3 trigger box,
        // and start in the Move state.
        GameObject go = Host.NewAsset(name);
        go.tag = "VehicleEnemy";
        go.layer = Layer("Enemies");
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(2, 2, 3);
        go.AddComponent<AudioSource>();
        var vehicle = go.AddComponent<VehicleController>();
        vehicle.speedWalk = 4f;
        vehicle.speedRotation = 5f;
        vehicle.startHealth = 100f;
        vehicle.state = CharacterController.States.Move;
        vehicle.isCharacter = CharacterController.Characters.isVehicle;
        vehicle.turret = Prefabs.Child(go, "Turret").transform;
        vehicle.deadEffect = Prefabs.Child(go, "DeadEffect", false);
        vehicle.deadEffect.AddComponent<AudioSource>();
        vehicle.smokeEffect = Prefabs.Child(go, "Smoke", false);
        vehicle.hull = Prefabs.Child(go, "Hull");
        vehicle.hull.AddComponent<AudioSource>();
        // The muzzle hangs under the turret so it follows the turret's turn; vehicles look 5 units
        // ahead against 3 for enemies.
        Transform muzzle = Prefabs.Child(vehicle.turret.gameObject, "Muzzle").transform;
        muzzle.localPosition = new Vector3(0, 0.5f, 1.5f);
        var weapon = go.AddComponent<WeaponController>();
        weapon.currentWeapon = WeaponController.Weapons.RobotGun;
        weapon.gunFires = new[] { muzzle };
        go.AddComponent<MovingController>().distanceRayCast = 5f;
        return go;
    }

    static GameObject Item(string name, string tag)
    {
        // Items are trigger boxes told apart by tag; Medkit and Ammo stay untagged.
        GameObject go = Host.NewAsset(name);
        go.tag = tag;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    static Transform Point(GameObject spawns, string tag, Vector3 position)
    {
        // A tagged child of the spawn root at a world position.
        GameObject point = Prefabs.Child(spawns, tag);
        point.tag = tag;
        point.transform.position = position;
        return point.transform;
    }

    /// <summary>
    /// The stage's own objects, after its Loader.
    /// </summary>
    static void Build(int prisoners, int statics, int points)
    {
        // The Loader goes first, then the stage's own objects.
        Prefabs.Loader();

        var cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        var follow = cameraObject.AddComponent<CameraController>();
        // The camera sits 20 up and 10 back, with its close-combat camera child hidden.
        follow.offset = new Vector3(0, 20, -10);
        follow.closeCombatCamera = Prefabs.Child(cameraObject, "CloseCombatCamera", false);

        var spawns = new GameObject("Spawns");
        spawns.tag = "Spawn";
        // With points = 2 the timed spawns sit at (30,0,60) and (−30,0,60); prisoners go at z =
        // 10, 20 and on, statics at x = −40, −50 and on along z = −40.
        for (int i = 0; i < points; i++) Point(spawns, "SpawnPoint", new Vector3(30 - 60 * i, 0, 60));
        Point(spawns, "SpawnPointBoss", new Vector3(0, 0, 80));
        Point(spawns, "SpawnPointVehicle", new Vector3(60, 0, 0));
        for (int i = 0; i < prisoners; i++) Point(spawns, "SpawnPointMobs", new Vector3(0, 0, 10 + 10 * i));
        for (int i = 0; i < statics; i++) Point(spawns, "SpawnPointStatic", new Vector3(-40 - 10 * i, 0, -40));

        var spawnManager = new GameObject("SpawnManager").AddComponent<SpawnManager>();
        // Read from Resources, so PutPrefabs has to run before the stage loads.
        spawnManager.mobPrefab = Resources.Load<GameObject>("Mobs/Mob");
        spawnManager.helicopterLanding = Host.NewAsset("HelicopterLanding");
        spawnManager.helicopterLanding.AddComponent<HelicopterLanding>().speed = 10f;
        // Seven items in a fixed order, stored as an array.
        spawnManager.listItems = new List<GameObject>
        {
            Item("Armor", "Armor"), Item("Medkit", "Untagged"), Item("Ammo", "Untagged"), Item("Support", "Support"),
            Item("Token", "Token"), Item("TokenElite", "TokenElite"), Item("TokenCommander", "TokenCommander")
        }.ToArray();
    }
}
