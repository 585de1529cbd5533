/*
 * Sets up and fires one weapon for a player, mob, enemy or vehicle. Start fetches the sibling
 * audio source and character controller, then CurrentWeapon uses the currentWeapon value to load
 * the ammo prefab, instantiate a muzzle flash, pick a muzzle point and set range, shot interval,
 * magazine size, reload time, look angle and shot sound. Start then fills the magazine, builds a
 * pool of 50 ammo objects and scales reload time for Mob and Player tags. Shoot is meant to be
 * called repeatedly: it accumulates time between calls, spawns ammo from the pool, shows the flash
 * and sets reload once the magazine is empty. ThrowGrenadeShoot delays a single Shoot call, and
 * DeadCharacter reuses the weapon's audio source for a death sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Must share its GameObject with an AudioSource and a controller exposing angleLook: CurrentWeapon
/// writes angleLook for every weapon but None, and most cases also configure the audio source.
/// </summary>
public class WeaponController : MonoBehaviour {

    /// <summary>
    /// Every named value has its own case in CurrentWeapon.
    /// </summary>
    public enum Weapons {
        None = 0,
        Pistol = 1,
        Automat = 2,
        Shotgun = 3,
        SniperRifle = 4,
        MachineGun = 5,
        Bazooka = 6,
        Granade = 7,
        Flamethrower = 8,
        RobotGun = 9,
        HelicopterRockets = 10,
        Submachinegun = 11,
        Laser = 12,
        Bomb = 13,
        TankAmmo = 14,
        MechAmmo = 15,
        AutomatG36 = 16,
        RG6 = 17

    }
    /// <summary>
    /// Parameterless callback that ThrowGrenadeShoot invokes before its delay.
    /// </summary>
    public delegate void callbackShoot();
    /// <summary>
    /// Read only when CurrentWeapon runs, which Start does once; changing it later has no effect
    /// until CurrentWeapon runs again, and each run instantiates new flash objects.
    /// </summary>
    public Weapons currentWeapon;
    /// <summary>
    /// Set per weapon by CurrentWeapon, from 0 for Bomb up to 30 for HelicopterRockets and
    /// TankAmmo.
    /// </summary>
    public float distanceFire;
    /// <summary>
    /// Set only in the MechAmmo case; makes Shoot pick a random muzzle from gunFires instead of
    /// using gunFire.
    /// </summary>
    bool multiGuns;

    /// <summary>
    /// gunFires lists the muzzle points; CurrentWeapon indexes 0, 1 or 2 depending on the weapon,
    /// so the array needs enough entries for the chosen weapon. Start activates all of them, and
    /// MechAmmo parents a flash to each one.
    /// </summary>
    [Header("Points")]
    public Transform[] gunFires;
    /// <summary>
    /// Muzzle used by single-muzzle weapons, copied from gunFires by CurrentWeapon; Granade and
    /// Bomb leave whatever was assigned before.
    /// </summary>
    public Transform gunFire;
    /// <summary>
    /// Spawn point used only when the weapon is Granade.
    /// </summary>
    public Transform grenadePoint;
    /// <summary>
    /// Prefab loaded by CurrentWeapon; it is the key passed to both CreatePool and ReuseObject.
    /// </summary>
    GameObject ammo;
    /// <summary>
    /// Flash instance that Shoot activates; for MechAmmo it first holds the last flash created, and
    /// Shoot then swaps in the flash of the muzzle it fires from.
    /// </summary>
    GameObject fireEffect;

    /// <summary>
    /// timer gains Time.deltaTime on each Shoot call and is reset to 0 after every shot, so it
    /// measures real time only if Shoot is called every frame.
    /// </summary>
    [Header("For shooting")]
    public float timer;
    /// <summary>
    /// Minimum timer value before a shot; 0 lets every call fire while rounds remain.
    /// </summary>
    float timeShoot;
    /// <summary>
    /// Overwritten by CurrentWeapon for every weapon but None, then divided by
    /// GameManager.rateOfFire in Start for Mob and Player tags; Shoot does not read it.
    /// </summary>
    public float timeReload;
    /// <summary>
    /// Magazine size; Start copies it into currentBulletCount.
    /// </summary>
    public int bulletCount;
    /// <summary>
    /// Drops by one per shot; at 0 or below Shoot sets reload.
    /// </summary>
    public int currentBulletCount;
    /// <summary>
    /// Start clears it and Shoot sets it when the magazine runs out; while it is true Shoot fires
    /// nothing.
    /// </summary>
    public bool reload;

    /// <summary>
    /// Fetched in Start before CurrentWeapon writes its angleLook.
    /// </summary>
    CharacterController characterController;

    /// <summary>
    /// soundWeaponClip is replaced by CurrentWeapon for each weapon that has a shot sound; None,
    /// Granade and Bomb keep the Inspector value, and for them it is not copied into the audio
    /// source.
    /// </summary>
    [Header("Audio")]
    public AudioClip soundWeaponClip;
    /// <summary>
    /// Shared by shot sounds and DeadCharacter; Shoot plays it only when its clip is set.
    /// </summary>
    AudioSource soundWeaponSource;

    ParticleSystem system;
    ParticleSystem.EmissionModule emissionModule;

    /// <summary>
    /// Order matters: the audio source and controller must be fetched before CurrentWeapon writes
    /// to them, and the reload scaling must come after CurrentWeapon, which would otherwise
    /// overwrite it.
    /// </summary>
    void Start () {
        characterController = GetComponent<CharacterController>();

        soundWeaponSource = GetComponent<AudioSource>();
        CurrentWeapon();
        // Every weapon but None creates a flash here. With None there is no flash and no ammo
        // pool.
        if (fireEffect != null && fireEffect.activeSelf) fireEffect.SetActive(false);

        // Begins with a full magazine.
        currentBulletCount = bulletCount;
        // Priming timer with timeShoot lets the first Shoot call fire at once: for Automat timer
        // starts at 0.1, and adding any frame's deltaTime keeps it at or above 0.1.
        timer = timeShoot;
        reload = false;
        // Reactivates any inactive muzzle point; children of an inactive object stay hidden, and
        // the flashes are parented to these points.
        foreach(Transform _gunFire in gunFires) { if(!_gunFire.gameObject.activeSelf) _gunFire.gameObject.SetActive(true); }
        // Each weapon with ammo gets a pool of 50; Granade passes true as the last CreatePool
        // argument and every other weapon false. None leaves ammo null and gets no pool.
        if (currentWeapon == Weapons.Granade) PoolManager.instance.CreatePool(ammo, 50, true);
        else if (ammo != null) PoolManager.instance.CreatePool(ammo, 50, false);

        // Example: the pistol's 0.6 with rateOfFire 2 becomes 0.3; objects with any other tag keep
        // the CurrentWeapon value.
        if (gameObject.CompareTag("Mob") || gameObject.CompareTag("Player")) {
            timeReload = timeReload / GameManager.rateOfFire;
        }
    }

    /// <summary>
    /// Subclasses may override it; Start calls it once. Each case loads the ammo prefab,
    /// instantiates a flash, picks a muzzle and sets the firing numbers and sound. Objects tagged
    /// Enemy or LeaderEnemy load ammo from AmmosEnemy and all others from Ammos, except that
    /// RobotGun and the vehicle weapons test their own tag lists.
    /// </summary>
    public virtual void CurrentWeapon() {
        switch (currentWeapon) {        
            // None configures nothing: ammo and fireEffect stay null and the Inspector timing
            // values remain.
            case Weapons.None:
                break;
            case Weapons.Pistol:
                // For the pistol the tag also picks the pitch: 1 for enemies, 0.8 otherwise.
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/PistolBullet");
                    soundWeaponClip = Resources.Load<AudioClip>("Sounds/glock_shot");   
                    soundWeaponSource.clip = soundWeaponClip;
                    soundWeaponSource.playOnAwake = false;
                    soundWeaponSource.pitch = 1f;
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/PistolBullet");
                    soundWeaponClip = Resources.Load<AudioClip>("Sounds/glock_shot");
                    soundWeaponSource.clip = soundWeaponClip;
                    soundWeaponSource.playOnAwake = false;
                    soundWeaponSource.pitch = 0.8f;
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/PistolFlash"));
                // Pistol, Submachinegun, RobotGun, HelicopterRockets and TankAmmo fire from muzzle
                // 0.
                gunFire = gunFires[0];

                // Parenting with a zero local position puts the flash on the muzzle and keeps it
                // there as the muzzle moves.
                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 12f;
                // With timeShoot 0 and a magazine of 1, the first allowed call fires one round and
                // then reload is set.
                timeShoot = 0f;
                timeReload = 0.6f;
                bulletCount = 1;
                characterController.angleLook = 90f;
                break;
            case Weapons.Submachinegun:
                // Enemies get the first shot clip at pitch 1, everyone else a second clip at pitch
                // 1.2.
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/PistolBullet");
                    soundWeaponClip = Resources.Load<AudioClip>("Sounds/submachinegun_shot");
                    soundWeaponSource.clip = soundWeaponClip;
                    soundWeaponSource.playOnAwake = false;
                    soundWeaponSource.pitch = 1f;
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/PistolBullet");
                    soundWeaponClip = Resources.Load<AudioClip>("Sounds/submachinegun_shot2");
                    soundWeaponSource.clip = soundWeaponClip;
                    soundWeaponSource.playOnAwake = false;
                    soundWeaponSource.pitch = 1.2f;
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/AutomatFlash"));
                gunFire = gunFires[0];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 12f;
                // Three rounds, each at least 0.2 s after the previous one, then reload.
                timeShoot = 0.2f;
                timeReload = 1f;
                bulletCount = 3;
                characterController.angleLook = 90f;
                break;
            case Weapons.Automat:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/AutomatBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/AutomatBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/AutomatFlash"));
                // Automat, AutomatG36, RG6 and Shotgun fire from muzzle 1, so gunFires needs at
                // least two entries for them.
                gunFire = gunFires[1];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 15f;
                timeShoot= 0.1f;
                timeReload = 1f;
                bulletCount = 3;
                characterController.angleLook = 90f;

                soundWeaponClip = Resources.Load<AudioClip>("Sounds/assaultrifle_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 1f;
                break;
            case Weapons.AutomatG36:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/AutomatBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/AutomatBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/AutomatFlash"));
                gunFire = gunFires[1];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 17f;
                timeShoot = 0.1f;
                timeReload = 1f;
                // Same muzzle and interval as Automat, but 5 rounds, range 17 and pitch 0.9.
                bulletCount = 5;
                characterController.angleLook = 90f;

                soundWeaponClip = Resources.Load<AudioClip>("Sounds/assaultrifle_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 0.9f;
                break;
            // For RG6, Shoot passes its target position on to the pool.
            case Weapons.RG6:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/GrenadeRG6");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/GrenadeRG6");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/ShotgunFlash"));
                gunFire = gunFires[1];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 15f;
                timeShoot = 1f;
                timeReload = 4f;
                // Six rounds at least 1 s apart, then reload.
                bulletCount = 6;
                characterController.angleLook = 90f;

                soundWeaponClip = Resources.Load<AudioClip>("Sounds/tank_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 1.3f;
                break;
            // Shoot adds a random spread to each shotgun round.
            case Weapons.Shotgun:
                if (gameObject.tag == "Enemy" ||  gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/ShotgunBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/ShotgunBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/ShotgunFlash"));
                gunFire = gunFires[1];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 15f;
                timeShoot = 0f;
                timeReload = 1f;
                bulletCount = 3;
                characterController.angleLook = 90f;

                soundWeaponClip = Resources.Load<AudioClip>("Sounds/shotgun_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 1.1f;
                break;

            case Weapons.SniperRifle:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/SniperRifleBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/SniperRifleBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/SniperRifleFlash"));
                // SniperRifle, MachineGun, Bazooka, Flamethrower and Laser fire from muzzle 2, so
                // gunFires needs at least three entries for them.
                gunFire = gunFires[2];
                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                
                distanceFire = 20f;
                timeShoot = 0f;
                timeReload = 2f;
                bulletCount = 1;
                characterController.angleLook = 90f;

                soundWeaponClip = Resources.Load<AudioClip>("Sounds/sniperrifle_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 1f;
                break;
            case Weapons.MachineGun:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/MGBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/MGBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/SniperRifleFlash"));
                gunFire = gunFires[2];
                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 20f;
                timeShoot = 0.1f;
                timeReload = 3f;
                // Fifteen rounds 0.1 s apart: after the primed first shot, the other 14 need at
                // least 1.4 s of Shoot calls.
                bulletCount = 15;
                characterController.angleLook = 90f;
                soundWeaponClip = Resources.Load<AudioClip>("Sounds/machinegun");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 1f;
                break;
            case Weapons.Bazooka:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/BazookaBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/BazookaBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/SniperRifleFlash"));
                gunFire = gunFires[2];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 20f;
                timeShoot = 0f;
                timeReload = 5f;
                bulletCount = 1;
                // Bazooka and Granade narrow angleLook to 75, while RobotGun, TankAmmo and Bomb
                // widen it to 180.
                characterController.angleLook = 75f;
                soundWeaponClip = Resources.Load<AudioClip>("Sounds/bazooka_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 0.8f;
                break;
            // No muzzle is chosen and the flash is not parented; Shoot spawns grenades at
            // grenadePoint. No sound is set, so Shoot plays whatever clip the audio source already
            // has, if any.
            case Weapons.Granade:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/Grenade");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/Grenade");
                }

                // Gives Shoot a fireEffect to activate, since Shoot calls SetActive on it without
                // a null check.
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/EmptyEffect"));

                distanceFire = 20f;
                timeShoot = 0f;
                timeReload = 5f;
                bulletCount = 1;
                characterController.angleLook = 75f;
                break;

            // Range 12, one round per magazine and a timeReload of 0.1.
            case Weapons.Flamethrower:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/FlameBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/FlameBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/FlameThrowerEffect"));
                gunFire = gunFires[2];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 12f;
                timeShoot = 0f;
                timeReload = 0.1f;
                bulletCount = 1;
                characterController.angleLook = 90f;
                soundWeaponClip = Resources.Load<AudioClip>("Sounds/flamethrower");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 0.6f;
                break;

            case Weapons.Laser:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/LaserBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/LaserBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/LaserEffect"));
                gunFire = gunFires[2];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 20f;
                timeShoot = 0f;
                timeReload = 2f;
                bulletCount = 1;
                characterController.angleLook = 90f;

                soundWeaponClip = Resources.Load<AudioClip>("Sounds/laser_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 0.8f;
                break;

            case Weapons.RobotGun:
                // Only VehicleEnemy and Enemy tags get enemy ammo here; LeaderEnemy loads from
                // Ammos.
                if (gameObject.tag == "VehicleEnemy" || gameObject.tag == "Enemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/MGBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/MGBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/SniperRifleFlash"));
                gunFire = gunFires[0];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 20f;
                timeShoot = 0.1f;
                timeReload = 3f;
                bulletCount = 15;
                characterController.angleLook = 180f;

                soundWeaponClip = Resources.Load<AudioClip>("Sounds/machinegun");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 1f;
                break;
            case Weapons.HelicopterRockets:
                // Enemy, LeaderEnemy and VehicleEnemy tags get enemy rockets.
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy" || gameObject.tag == "VehicleEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/RocketBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/RocketBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/SniperRifleFlash"));
                gunFire = gunFires[0];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 30f;
                timeShoot = 0f;
                timeReload = 3f;
                bulletCount = 1;
                characterController.angleLook = 150f;
                soundWeaponClip = Resources.Load<AudioClip>("Sounds/grenade_explosion2");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 0.9f;
                break;
            case Weapons.TankAmmo:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy" || gameObject.tag == "VehicleEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/RocketBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/RocketBullet");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/TankShotFlash"));
                gunFire = gunFires[0];

                fireEffect.transform.SetParent(gunFire);
                fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

                distanceFire = 30f;
                timeShoot = 0f;
                timeReload = 5f;
                bulletCount = 1;
                characterController.angleLook = 180f;
                soundWeaponClip = Resources.Load<AudioClip>("Sounds/tank_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 1f;
                break;
            case Weapons.MechAmmo:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy" || gameObject.tag == "VehicleEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/MechBullet");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/MechBullet");
                }

                // One flash per muzzle, its last child. Shoot turns on the one at the muzzle it
                // fires from.
                foreach(Transform _gunFire in gunFires) {
                    fireEffect = Instantiate(Resources.Load<GameObject>("FX/SniperRifleFlash"));
                    fireEffect.transform.SetParent(_gunFire);
                    fireEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                    fireEffect.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                }

                multiGuns = true;
                distanceFire = 20f;
                timeShoot = 0f;
                timeReload = 0.3f;
                bulletCount = 1;
                // With timeShoot 0 and one round per magazine, each allowed call fires from one
                // random muzzle and then sets reload.
                characterController.angleLook = 160f;
                soundWeaponClip = Resources.Load<AudioClip>("Sounds/helicopter_shot");
                soundWeaponSource.clip = soundWeaponClip;
                soundWeaponSource.playOnAwake = false;
                soundWeaponSource.pitch = 1.1f;
                break;
            // Bomb sets no muzzle and no sound. With bulletCount 0, Start leaves
            // currentBulletCount at 0, so the first Shoot still fires, drops it to -1 and sets
            // reload.
            case Weapons.Bomb:
                if (gameObject.tag == "Enemy" || gameObject.tag == "LeaderEnemy") {
                    ammo = Resources.Load<GameObject>("AmmosEnemy/Bomb");
                }
                else {
                    ammo = Resources.Load<GameObject>("Ammos/Bomb");
                }
                fireEffect = Instantiate(Resources.Load<GameObject>("FX/EmptyEffect"));
                distanceFire = 0f;
                timeShoot = 0f;
                timeReload = 0f;
                bulletCount = 0;
                characterController.angleLook = 180f;
                break;
            default:
                // Weapons with no case here leave ammo and fireEffect null, as None does.
                print("default");
                break;
        }
    }

    /// <summary>
    /// Coroutine to run through StartCoroutine: it invokes callback at once, waits 0.3 s of scaled
    /// time, then makes one Shoot call toward pos. That call adds only one frame's deltaTime to
    /// timer, so it fires only if the timer and reload check already pass.
    /// </summary>
    public IEnumerator ThrowGrenadeShoot(Vector3 pos, callbackShoot callback) {
        callback();
        yield return new WaitForSeconds(0.3f);
        Shoot(pos);        
    }
    /// <summary>
    /// Each call adds Time.deltaTime to timer, and a shot happens only when timer has reached
    /// timeShoot and reload is false. pos is used only by RG6 and Granade.
    /// </summary>
    public void Shoot(Vector3 pos) {
        timer += Time.deltaTime;
        if (timer >= timeShoot && !reload) {
            
            if (soundWeaponSource.clip != null) {
                // The shot sound plays only when GameManager.globalSound is 1.
                if (GameManager.globalSound == 1) soundWeaponSource.Play();            
            }

            // MechAmmo fires from a random muzzle; Shotgun turns each round by a random -10 to 10
            // degrees about the ammo prefab's up axis, so a roll of 7 turns the muzzle rotation 7
            // degrees; RG6 and Granade pass pos as the last argument; every other weapon fires
            // straight from gunFire with default.
            if (multiGuns) {
                // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1
                // can be chosen.
                Transform muzzle = gunFires[Random.Range(0, gunFires.Length)];
                // Depends on the flash being the muzzle's last child, so a child added to a muzzle
                // after CurrentWeapon would be the one activated instead.
                fireEffect = muzzle.GetChild(muzzle.childCount - 1).gameObject;
                PoolManager.instance.ReuseObject(ammo, muzzle.position, muzzle.rotation, default); 
            }
            else if (currentWeapon == Weapons.Shotgun) { PoolManager.instance.ReuseObject(ammo, gunFire.position, gunFire.rotation * Quaternion.AngleAxis(Random.Range(-10f, 10f), ammo.transform.up), default); }
            else if (currentWeapon == Weapons.RG6) { PoolManager.instance.ReuseObject(ammo, gunFire.position, gunFire.rotation, pos); }
            else if (currentWeapon == Weapons.Granade) { PoolManager.instance.ReuseObject(ammo, grenadePoint.position, grenadePoint.rotation, pos); }
            else PoolManager.instance.ReuseObject(ammo, gunFire.position, gunFire.rotation, default);

            // For MechAmmo this is the chosen muzzle's flash.
            fireEffect.SetActive(true);
            
            // Resetting to 0 makes the next shot wait a full timeShoot, such as 0.2 s for
            // Submachinegun.
            timer = 0f;
            currentBulletCount--;
            // The <= test is what sends Bomb, which drops to -1, into reload.
            if (currentBulletCount <= 0) {               
                reload = true;             
            }
        }
    }
    /// <summary>
    /// Plays a death clip on the weapon's audio source at a random pitch from 0.9 to 1 and full
    /// volume, if GameManager.globalSound is 1. The clip replaces the shot sound, so any later
    /// Shoot call plays this clip.
    /// </summary>
    public void DeadCharacter(AudioClip _clip) {
        soundWeaponSource.clip = _clip;
        soundWeaponSource.pitch = Random.Range(0.9f, 1f);
        soundWeaponSource.volume = 1f;
        if (GameManager.globalSound == 1) soundWeaponSource.Play();        
    }
}
