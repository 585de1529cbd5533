/*
 * Fills a stage with enemies, prisoners, troopers and drops. Awake sorts the children of the
 * object tagged Spawn into point lists by tag. Start then places prisoner mobs and static enemies
 * once and starts repeating timers: Spawn in the main mode, or SpawnArena, SpawnVehicleArena and
 * WaveChange in arena mode, all capped by one shared static enemy count. OnLevelWasLoaded adds the
 * landing helicopter and the slotted troopers. SpawnBoss and DeadBoss set and clear the boss
 * state, SpawnItems runs as a coroutine to drop items, and PickTokens turns each active token into
 * stage tokens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//Спавн мобов и персонажей на основе списков
public class SpawnManager : MonoBehaviour
{

    #region variables
    /// <summary>
    /// Number of prisoners still to be armed with a random unlocked weapon; SpawnMobs sets it from
    /// the stage and counts it down.
    /// </summary>
    private int count;
    /// <summary>
    /// Parent object tagged Spawn whose direct children are the spawn points.
    /// </summary>
    private Transform spawns;

    /// <summary>
    /// Reused as a scratch slot: Spawn, SpawnArena and SpawnStatic overwrite it with a prefab
    /// loaded from Resources before each Instantiate.
    /// </summary>
    public GameObject enemyPrefab;
    public GameObject vehiclePrefab;
    public GameObject mobPrefab;
    public GameObject helicopterLanding;

    /// <summary>
    /// Holds the boss instance created by SpawnBoss, whose transform is also handed to the
    /// off-screen indicator.
    /// </summary>
    public GameObject boss;
    /// <summary>
    /// Static so DeadBoss can clear it; SpawnBoss sets it, and it blocks a second boss until
    /// DeadBoss or a scene load clears it.
    /// </summary>
    public static bool bossON;

    //max count enemies on map
    private int maxCountEnemies;

    //current count enemies on map
    public static int currentCountEnemies;

    //master pool list
    private List<Transform> spawnPoints = new List<Transform>();

    //master pool list
    private List<Transform> spawnPointsStatic = new List<Transform>();

    //master pool list
    private List<Transform> spawnPointsMobs = new List<Transform>();

    //master pool list
    private List<Transform> spawnPointsBoss = new List<Transform>();

    //master pool list
    private List<Transform> spawnPointsVehicle = new List<Transform>();

    /// <summary>
    /// Both the first delay and the repeat period, in seconds, of the enemy spawn timers.
    /// </summary>
    public float spawnTime = 3f;

    //ID of Item
    public GameObject[] listItems;
    /// <summary>
    /// Stage bands read by SpawnMobs; only the first element and the length are used, so each band
    /// must list consecutive stage numbers.
    /// </summary>
    private int[] verylowStage = {2, 3, 4, 5, 6};
    private int[] lowStage = {7, 8, 9};
    private int[] mediumStage = {10, 11, 12};
    private int[] highStage = {13, 14, 15};
    private int[] veryhighStage = {16, 17, 18};
    private int[] arena = {20};
    /// <summary>
    /// When set, each token drop is followed by PickTokens at once; Start resets it to false.
    /// </summary>
    public static bool autoPick;

    private GameObject ui;
    /// <summary>
    /// Static so the static PickTokens can reach the UI; it is assigned in Start, so PickTokens
    /// needs Start to have run.
    /// </summary>
    private static UIcontrol _uiControl;
    // Singleton instance.
    public static SpawnManager Instance;
    #endregion

    #region methods
    /// <summary>
    /// Each direct child of the Spawn object goes into the list matching its tag, and children with
    /// other tags are skipped. This runs in Awake so the lists are filled before Start spawns from
    /// them.
    /// </summary>
    private void Awake()
    {
        spawns = GameObject.FindWithTag("Spawn").transform;
        //Record spawn points by tag
        foreach (Transform sp in spawns)
        {
            if (sp.gameObject.CompareTag("SpawnPoint")) spawnPoints.Add(sp);
            if (sp.gameObject.CompareTag("SpawnPointStatic")) spawnPointsStatic.Add(sp);
            if (sp.gameObject.CompareTag("SpawnPointMobs")) spawnPointsMobs.Add(sp);
            if (sp.gameObject.CompareTag("SpawnPointBoss")) spawnPointsBoss.Add(sp);
            if (sp.gameObject.CompareTag("SpawnPointVehicle")) spawnPointsVehicle.Add(sp);
        }
    }

    void Start()
    {
        // Instance is assigned in Start, not Awake, so it is not yet set during other objects'
        // Awake.
        Instance = this;
        autoPick = false;
        ui = GameObject.FindWithTag("DisplayUI");
        _uiControl = ui.GetComponent<UIcontrol>();
        // The per-level cap; in arena mode WaveChange raises this copy, not the level data.
        maxCountEnemies = GameManager.levelMass.maxCountEnemies;
        SpawnMobs();
        SpawnStatic();

        
        // InvokeRepeating runs Spawn after spawnTime seconds and then every spawnTime seconds;
        // with the default 3 that is at 3 s, 6 s, 9 s and so on.
        if (GameManager.gameMode ==
            GameManager.GameMode.MainGameMode) InvokeRepeating("Spawn", spawnTime, spawnTime);

        if (GameManager.gameMode ==
            GameManager.GameMode.ArenaMode)
        {
            InvokeRepeating("SpawnArena", spawnTime, spawnTime);
            // Vehicles first come after spawnTime seconds and then every 45 s, but
            // SpawnVehicleArena does nothing before wave 6, and waves advance every 60 s.
            InvokeRepeating("SpawnVehicleArena", spawnTime, 45f);
            InvokeRepeating("WaveChange", 60f, 60f);
            StartCoroutine(UIcontrol.instance.ArenaTextAnimation());
        }

        
    }

    /// <summary>
    /// Unity calls this after a scene is loaded; it places the helicopter and troopers and clears
    /// the boss flag so a boss can appear in the new stage.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        SpawnHelicopter();
        SpawnTroopers();
        bossON = false;
    }

    public void StopSpawn()
    {
        // CancelInvoke with no name stops all four repeating timers of this component; coroutines
        // already started keep running.
        CancelInvoke();
    }

    public void SpawnBoss()
    {
        // Both the level's boss setting and the static flag must allow it, so repeated calls spawn
        // at most one boss until DeadBoss or a scene load clears bossON.
        if (GameManager.levelMass.bossON && !bossON)
        {
            int index = UnityEngine.Random.Range(0, spawnPointsBoss.Count);
            // The boss point is picked at random; the helicopter check below compares the prefab's
            // name, so only a prefab named exactly HelicopterEnemy is lifted to a height of 10.
            boss = Instantiate(GameManager.levelMass.bossGameobject, spawnPointsBoss[index].position,
                spawnPointsBoss[index].rotation);
            
            //raise helicopter
            if (GameManager.levelMass.bossGameobject.name ==
                "HelicopterEnemy") boss.transform.position = new Vector3(spawnPointsBoss[index].position.x,
                10, spawnPointsBoss[index].position.z);
            // The tag decides which controller is flagged: vehicles only get isBoss, while foot
            // enemies are also activated and given their start angle.
            if (boss.CompareTag("VehicleEnemy"))
            {
                
                VehicleController vehicleController = boss.GetComponent<VehicleController>();
                vehicleController.isBoss = true;
            }
            if (boss.CompareTag("Enemy"))
            {
                EnemyController enemyController = boss.GetComponent<EnemyController>();
                enemyController.isBoss = true;
                enemyController._active = true;
                enemyController.angleRotation = enemyController.startAngle();
            }
            bossON = true;
            // The boss prefab must carry a CameraBoss component, and the indicator parent is
            // switched on so it can track the boss transform.
            OffScreenIndicator indicator = _uiControl.indicatorParent.GetComponent<OffScreenIndicator>();
            _uiControl.indicatorParent.gameObject.SetActive(true);
            indicator.bossPosition = boss.transform;
            boss.GetComponent<CameraBoss>().StartAnimation();
        }
    }

    /// <summary>
    /// Clears both the level flag and the static flag before ending the stage, so SpawnBoss will
    /// not spawn another boss for this level.
    /// </summary>
    public static void DeadBoss()
    {
        GameManager.levelMass.bossON = false;
        bossON = false;
        GameManager.EndStage();
    }
    

    private void Spawn()
    {
        // currentCountEnemies is static and shared by every spawn method, so main, arena and
        // vehicle spawns all count against the same cap.
        if (currentCountEnemies < maxCountEnemies)
        {
            // ei falls in 0 to 19 because the int Random.Range excludes its upper bound: 0–15 (16
            // of 20, 80%) picks the first enemy entry, and 16–19 (20%) picks one from index 2 to
            // the last.
            int ei = UnityEngine.Random.Range(0, 20);
            // Rerolls until the point differs from the previous spawn unless there is only one
            // point, so two spawns in a row never share a point.
            int spawnindex = UnityEngine.Random.Range(0, spawnPoints.Count);

            //while spawnPlayer is equal currentindex get a new one
            while (spawnindex == currentSpawnPoint && spawnPoints.Count > 1)
            {
                spawnindex = UnityEngine.Random.Range(0, spawnPoints.Count);
            }
            currentSpawnPoint = spawnindex;

            // Random.Range(0, 1) can only return 0, so this branch always loads enemies[0].
            if (ei >= 0 && ei <= 15) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(0, 1)]);
            if (ei > 15 && ei <= 20) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(2, GameManager.levelMass.enemies.Length)]);
        


            // The new enemy is activated and given its start angle before it is counted.
            GameObject mob = Instantiate(enemyPrefab, spawnPoints[spawnindex].position,
                spawnPoints[spawnindex].rotation);
            EnemyController ec = mob.GetComponent<EnemyController>();
            ec._active = true;
            ec.angleRotation = ec.startAngle();
            currentCountEnemies++;
        }
    }

//В арене должны появляться мобы, которых не было ранее на других локация ( в основном босы)
    private void SpawnArena()
    {
        if (currentCountEnemies < maxCountEnemies)
        {
            // Arena odds by wave, with ei from 0 to 19: wave 1 or below always loads enemies[0];
            // wave 2 is 95% enemies[0] and 5% index 2 to Length-3; wave 3 is 80% enemies[0] and
            // 20% index 2 to Length-2.
            int ei = UnityEngine.Random.Range(0, 20);
            int spawnindex = UnityEngine.Random.Range(0, spawnPoints.Count);

            //while spawnPlayer is equal currentindex get a new one
            while (spawnindex == currentSpawnPoint && spawnPoints.Count > 1)
            {
                spawnindex = UnityEngine.Random.Range(0, spawnPoints.Count);
            }
            currentSpawnPoint = spawnindex;
            if (GameManager.arena.currentWave <= 1)
                if (ei >= 0 && ei <= 20) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(0, 1)]);

            if (GameManager.arena.currentWave == 2)
            {
                if (ei >= 0 && ei <= 18) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(0, 1)]);

                if (ei > 18 && ei <= 20) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[
                         UnityEngine.Random.Range(2, GameManager.levelMass.enemies.Length - 2)]);
            }
            
            if (GameManager.arena.currentWave == 3)
            {
                if (ei >= 0 && ei <= 15) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(0, 1)]);

                if (ei > 15 && ei <= 20) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[
                         UnityEngine.Random.Range(2, GameManager.levelMass.enemies.Length - 1)]);
            }
            
            // Wave 4: ei 0–10 gives enemies[0] (55%), 11–18 an entry from index 2 on (40%), and 19
            // the BossEnemy prefab (5%).
            if (GameManager.arena.currentWave == 4)
            {
                if (ei >= 0 && ei <= 10) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(0, 1)]);

                if (ei > 10 && ei <= 18) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(2, GameManager.levelMass.enemies.Length)]);
                
                if (ei > 18 && ei <= 20) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/BossEnemy");
            }

            // Wave 5 and later: 30% enemies[0], 60% from index 2 on, 5% BossEnemy and 5% BigEnemy.
            if (GameManager.arena.currentWave >= 5)
            {
                if (ei >= 0 && ei <= 5) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(0, 1)]);

                if (ei > 5 && ei <= 17) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemies[UnityEngine.Random.Range(2, GameManager.levelMass.enemies.Length)]);
                
                if (ei > 17 && ei <= 18) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/BossEnemy");
                
                if (ei > 18 && ei <= 20) enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/BigEnemy");
            }
            
            
            GameObject mob = Instantiate(enemyPrefab, spawnPoints[spawnindex].position,
                spawnPoints[spawnindex].rotation);
            EnemyController ec = mob.GetComponent<EnemyController>();
            ec._active = true;
            ec.angleRotation = ec.startAngle();
            currentCountEnemies++;
            // Clears isBoss on the new instance so an arena spawn, even the BossEnemy prefab, is
            // never left flagged as a boss.
            if (ec.isBoss) ec.isBoss = false;
        }
    }

    private void SpawnVehicleArena()
    {
        // Vehicles join only from wave 6, so before then they add nothing to the shared count.
        if (GameManager.arena.currentWave < 6) return;
        if (currentCountEnemies < maxCountEnemies)
        {
            int ei = UnityEngine.Random.Range(0, 20);
            // Vehicle points have no repeat check, so the same point can be used twice in a row.
            int spawnindex = UnityEngine.Random.Range(0, spawnPointsVehicle.Count);

            
            if (GameManager.arena.currentWave == 6)
                if (ei >= 0 && ei <= 20) vehiclePrefab = Resources.Load<GameObject>
                    ("EnemyVehicles/VehicleEnemy");
            
            // Wave 7: ei 0–14 loads VehicleEnemy and 15–19 HelicopterEnemy (75%/25%); ei 15 passes
            // both tests and the later assignment wins.
            if (GameManager.arena.currentWave == 7)
            {
                if (ei >= 0 && ei <= 15) vehiclePrefab = Resources.Load<GameObject>
                    ("EnemyVehicles/VehicleEnemy");

                if (ei >= 15 && ei <= 20) vehiclePrefab = Resources.Load<GameObject>
                    ("EnemyVehicles/HelicopterEnemy");
            }
            // Wave 8: ei 0–9 loads HelicopterEnemy and 10–19 Tank (50%/50%).
            if (GameManager.arena.currentWave == 8)
            {
                if (ei >= 0 && ei <= 10) vehiclePrefab = Resources.Load<GameObject>
                    ("EnemyVehicles/HelicopterEnemy");

                if (ei >= 10 && ei <= 20) vehiclePrefab = Resources.Load<GameObject>
                    ("EnemyVehicles/Tank");
            }

            if (GameManager.arena.currentWave >= 9)
                if (ei >= 0 && ei <= 20) vehiclePrefab = Resources.Load<GameObject>
                    ("EnemyVehicles/MechEnemy");
            // Instantiate names the copy after the prefab with a (Clone) suffix, which is why the
            // helicopter check below uses StartsWith before lifting it to height 10.
            GameObject vehicle = Instantiate(vehiclePrefab, spawnPointsVehicle[spawnindex].position,
                spawnPointsVehicle[spawnindex].rotation);
            
            //raise helicopter
            if (vehicle.name.StartsWith("HelicopterEnemy")) vehicle.transform.position = new Vector3(spawnPointsVehicle[spawnindex].position.x,
                10, spawnPointsVehicle[spawnindex].position.z);
            VehicleController vehicleController = vehicle.GetComponent<VehicleController>();

            vehicleController._active = true;
            vehicleController.angleRotation = vehicleController.startAngle();
            currentCountEnemies++;
            // As in SpawnArena, a boss flag carried by the prefab is cleared on the new vehicle.
            if (vehicleController.isBoss) vehicleController.isBoss = false;
        }
    }

    /// <summary>
    /// change wave and apply new parameters
    /// </summary>
    void WaveChange()
    {
        // SpawnArena and SpawnVehicleArena read the new wave on their next tick.
        GameManager.arena.currentWave++;
        
        // The spawner's cap grows by one per wave and stops once it passes 30, so it tops out at 31.
        if (maxCountEnemies <= 30) maxCountEnemies++;

        // The arena text animation is replayed for each new wave.
        StartCoroutine(UIcontrol.instance.ArenaTextAnimation());
        
    }
    
    /// <summary>
    /// Places one enemy per static point, drawn at random from the level's static list and left
    /// with _active false; these are not added to currentCountEnemies.
    /// </summary>
    private void SpawnStatic()
    {
        
        for (int i = 0; i < spawnPointsStatic.Count; i++)
        {
            enemyPrefab = Resources.Load<GameObject>
                    ("Enemies/" + GameManager.levelMass.enemiesStatic[
                         UnityEngine.Random.Range(0, GameManager.levelMass.enemiesStatic.Length)]);

            GameObject mob = Instantiate(enemyPrefab, spawnPointsStatic[i].position,
                spawnPointsStatic[i].rotation);
            EnemyController ec = mob.GetComponent<EnemyController>();
            ec._active = false;
        }
    }
    
    //index of currentPosition
    private int currentSpawnPoint;

    /// <summary>
    /// Swaps each position with a random index anywhere in the list; the list is changed in place
    /// and the same instance is returned.
    /// </summary>
    List<Transform> Shuffle(List<Transform> deck)
    {
        for (int i = 0; i < deck.Count; i++)
        {
            Transform temp = deck[i];
            int randomIndex = UnityEngine.Random.Range(0, deck.Count);
            deck[i] = deck[randomIndex];
            deck[randomIndex] = temp;
        }
        return deck;
    }

    private void SpawnMobs()
    {
        // Enumerable.Range(first, length) covers consecutive stages: 2–6 give 1, 7–9 give 2, 10–12
        // give 3, 13–15 give 4, 16–18 give 5, 20 gives 10, and any other stage, such as 19, gives
        // 0.
        if (Enumerable.Range(verylowStage[0], verylowStage.Length).Contains(GameManager.currentStage)) count = 1;
        else if (Enumerable.Range(lowStage[0], lowStage.Length).Contains(GameManager.currentStage)) count = 2;
        else if (Enumerable.Range(mediumStage[0], mediumStage.Length).Contains(GameManager.currentStage)) count = 3;
        else if (Enumerable.Range(highStage[0], highStage.Length).Contains(GameManager.currentStage)) count = 4;
        else if (Enumerable.Range(veryhighStage[0], veryhighStage.Length).Contains(GameManager.currentStage)) count = 5;
        else if (Enumerable.Range(arena[0], arena.Length).Contains(GameManager.currentStage)) count = 10;
        else count = 0;
        // Shuffling decides which prisoner points receive the unlocked weapons, since only the
        // first count prisoners get one.
        spawnPointsMobs = Shuffle(spawnPointsMobs);
        
        foreach(Transform sp in spawnPointsMobs)
        {
            
            GameObject mob = Instantiate(mobPrefab, sp.position, sp.rotation);
            MobController mc = mob.GetComponent<MobController>();
            mc.state = CharacterController.States.PrisonerIdle;
            mc.CurrentState();
            string weaponName;
            // Example: at stage 8 count is 2, so two prisoners get a random unlocked type (repeats
            // possible) and the rest carry Handgun; an empty unlocked list gives Handgun to all.
            if (GameManager.unlockedTypes.Count > 0 && count > 0)
            {
                weaponName = GameManager.unlockedTypes[UnityEngine.Random.Range(0, GameManager.unlockedTypes.Count)];
                count--;
            }
            else weaponName = "Handgun";
            WeaponController wc = mob.GetComponent<WeaponController>();

            // A name not in this list leaves the weapon the prefab already had.
            if (weaponName == "Handgun") wc.currentWeapon = WeaponController.Weapons.Pistol;
            if (weaponName == "Submachinegun") wc.currentWeapon = WeaponController.Weapons.Submachinegun;
            if (weaponName == "Grenade") wc.currentWeapon = WeaponController.Weapons.Granade;
            if (weaponName == "Assaultrifle") wc.currentWeapon = WeaponController.Weapons.Automat;
            if (weaponName == "Shotgun") wc.currentWeapon = WeaponController.Weapons.Shotgun;
            if (weaponName == "Sniperrifle") wc.currentWeapon = WeaponController.Weapons.SniperRifle;
            if (weaponName == "Bazooka") wc.currentWeapon = WeaponController.Weapons.Bazooka;
            if (weaponName == "HeavyMachineGun") wc.currentWeapon = WeaponController.Weapons.MachineGun;
            if (weaponName == "Flamethrower") wc.currentWeapon = WeaponController.Weapons.Flamethrower;
            if (weaponName == "Laser") wc.currentWeapon = WeaponController.Weapons.Laser;
            if (weaponName == "AssaultrifleG36") wc.currentWeapon = WeaponController.Weapons.AutomatG36;
            if (weaponName == "RG6") wc.currentWeapon = WeaponController.Weapons.RG6;
        }
    }

    private void SpawnHelicopter()
    {
        // The instance has no parent, so localPosition is also its world position.
        Instantiate(helicopterLanding).transform.localPosition =
            new Vector3(-2, 2, -3);
    }

    private void SpawnTroopers()
    {
        // Slot0 spawns the player with its armor and support items, and every other slot spawns a
        // mob; all are placed at the origin.
        foreach (KeyValuePair<string, string> trooper in GameManager.trooperInSlot)
        {
            //spawn by key
            GameObject tr;
            if (trooper.Key == "Slot0")
            {
                tr = Instantiate(Resources.Load<GameObject>("Mobs/Player"));
                tr.transform.localPosition =
                    new Vector3(0, 0, 0);
                // Armor uses listItems[0] and support uses listItems[3], both placed at the
                // player's position.
                if (GameManager.armor) Instantiate(listItems[0], tr.transform.position, tr.transform.rotation);
                if (GameManager.support) Instantiate(listItems[3], tr.transform.position, tr.transform.rotation);
            } else
            {
                tr = Instantiate(Resources.Load<GameObject>("Mobs/Mob"));
                tr.transform.localPosition =
                    new Vector3(0, 0, 0);
             }
             
            //apply weapon
             WeaponController wc= tr.GetComponent<WeaponController>();

            // The slot's value names the weapon; unknown names keep the prefab's default.
            if (trooper.Value == "Handgun") wc.currentWeapon = WeaponController.Weapons.Pistol;
            if (trooper.Value == "Submachinegun") wc.currentWeapon = WeaponController.Weapons.Submachinegun;
            if (trooper.Value == "Grenade") wc.currentWeapon = WeaponController.Weapons.Granade;
            if (trooper.Value == "Assaultrifle") wc.currentWeapon = WeaponController.Weapons.Automat;
            if (trooper.Value == "Shotgun") wc.currentWeapon = WeaponController.Weapons.Shotgun;
            if (trooper.Value == "Sniperrifle") wc.currentWeapon = WeaponController.Weapons.SniperRifle;
            if (trooper.Value == "Bazooka") wc.currentWeapon = WeaponController.Weapons.Bazooka;
            if (trooper.Value == "HeavyMachineGun") wc.currentWeapon = WeaponController.Weapons.MachineGun;
            if (trooper.Value == "Flamethrower") wc.currentWeapon = WeaponController.Weapons.Flamethrower;
            if (trooper.Value == "Laser") wc.currentWeapon = WeaponController.Weapons.Laser;
            if (trooper.Value == "AssaultrifleG36") wc.currentWeapon = WeaponController.Weapons.AutomatG36;
            if (trooper.Value == "RG6") wc.currentWeapon = WeaponController.Weapons.RG6;
        }
    }

    /// <summary>
    /// Run as a coroutine, it waits half a second and then drops by enemy type; tags other than
    /// Enemy drop nothing, and items take the spawner's rotation.
    /// </summary>
    public IEnumerator SpawnItems(Transform pos, string enemyTag, EnemyController enemyController)
    {
        yield return new WaitForSeconds(0.5f);
        
        if (enemyTag == "Enemy")
        {
            // Commanders drop listItems[6] and elites listItems[5], each followed by PickTokens
            // when autoPick is on.
            if (enemyController.isCharacter == CharacterController.Characters.isCommander)
            {
                
                Instantiate(listItems[6], pos.position,
                    transform.rotation);
                if (autoPick) PickTokens();
                yield return null;
            }
            else if (enemyController.isCharacter == CharacterController.Characters.isElite)
            {
                Instantiate(listItems[5], pos.position,
                    transform.rotation);
                if (autoPick) PickTokens();
                yield return null;
            }
            else
            {
               // i is 0 to 9: 0–5 (60%) drops listItems[4], 6 drops listItems[0], 7 listItems[1],
               // 8 listItems[2], and 9 listItems[3] if GameManager.updateSupport has entries, else
               // listItems[4].
               int i = UnityEngine.Random.Range(0, 10);
            if (i >= 0 && i <= 5)
            {
                Instantiate(listItems[4], pos.position,
                    transform.rotation);
                if (autoPick) PickTokens();
            }

            if (i == 6 || i==10) Instantiate(listItems[0], pos.position,
                transform.rotation);
            if (i == 7) Instantiate(listItems[1], pos.position,
                transform.rotation);
            if (i == 8) Instantiate(listItems[2], pos.position,
                transform.rotation);
            if (i == 9)
            {
                if(GameManager.updateSupport.Count > 0) Instantiate(listItems[3], pos.position,
                    transform.rotation);
                else Instantiate(listItems[4], pos.position,
                    transform.rotation);
            }
            }
        }
    }

    public static void PickTokens()
    {
        // Each tag has its own value: Token adds 1, TokenElite 5 and TokenCommander 25; for
        // example, 3 tokens and 1 elite token add 8.
        GameObject[] tokens = GameObject.FindGameObjectsWithTag("Token");
        GameObject[] tokensElite = GameObject.FindGameObjectsWithTag("TokenElite");
        GameObject[] tokensCommander = GameObject.FindGameObjectsWithTag("TokenCommander");
        if (tokens.Length > 0)
        {
            foreach (GameObject tok in tokens)
            {
                GameManager.currentTokensOnStage++;
                // Destroy only takes effect at the end of the frame; deactivating first hides the
                // token at once and removes it from FindGameObjectsWithTag, which finds only
                // active objects, so a second call in the same frame cannot count it again.
                tok.SetActive(false);
                Destroy(tok);
            }
        }
        if (tokensElite.Length > 0)
        {
            foreach (GameObject tok in tokensElite)
            {
                GameManager.currentTokensOnStage += 5;
                tok.SetActive(false);
                Destroy(tok);
            }
        }
        if (tokensCommander.Length > 0)
        {
            foreach (GameObject tok in tokensCommander)
            {
                GameManager.currentTokensOnStage += 25;
                tok.SetActive(false);
                Destroy(tok);
            }
        }

        // Refreshes the token display once, after all three groups are counted.
        _uiControl.UpdateTokens();
    }
    #endregion

}
