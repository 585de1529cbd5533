using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every fighter: the player, squad mobs, enemies and vehicles. It holds the state and
/// health, aims and fires the WeaponController on the same object, and runs the death of a fighter.
/// The kinds declare their own Start and Update, so the base sets itself up in Awake.
/// </summary>
public class CharacterController : MonoBehaviour
{
    public enum States
    {
        Idle,
        Move,
        PrisonerIdle,
        EndIdle,
        Dead,
        DeadExplosion,
        DeadKnifeAttack
    }

    public enum Characters
    {
        isSoldier,
        isMedic,
        isStatic,
        isVehicle,
        isElite,
        isCommander
    }

    public States state;
    public Characters isCharacter;

    public bool _active;
    public bool _dead;
    public bool landing;
    public bool medicON;

    public Transform _transform;
    public Vector3 direction;

    public float speedWalk;
    public float speedRotation;
    public float speedStart;
    public float speedRun;
    public float startHealth;
    public float angleLook;
    public float healthRecovery = 5f; // health per second in the medic's group
    public float removeAfterDeath = 2f;

    protected bool _translateForward;
    protected float currentHealth;
    protected int layerMaskEnemies;
    protected LayerMask layerMaskEnvironment;
    protected GameObject closedEnemy;
    protected UIcontrol _UIcontrol;

    protected WeaponController weaponController;
    MobHealth mobHealth;
    GameObject _player;
    PlayerController _playerController;
    float reloadTimer;
    bool throwing;

    // The player may be spawned after the fighters that follow it, so it is looked up again
    // while it is missing.
    protected GameObject player
    {
        get
        {
            if (_player == null) _player = GameObject.FindWithTag("Player");
            return _player;
        }
    }

    protected PlayerController playerController
    {
        get
        {
            if (_playerController == null && player != null) _playerController = player.GetComponent<PlayerController>();
            return _playerController;
        }
    }

    protected void Awake()
    {
        _transform = transform;
        _UIcontrol = UIcontrol.instance;
        layerMaskEnvironment = 1 << LayerMask.NameToLayer("Environment");
        weaponController = GetComponent<WeaponController>();
        mobHealth = GetComponent<MobHealth>();
    }

    /// <summary>
    /// Applies state: standing states stop, Move walks, the dead states kill the fighter once.
    /// </summary>
    public void CurrentState()
    {
        switch (state)
        {
            case States.Move:
                _translateForward = true;
                break;
            case States.Dead:
            case States.DeadExplosion:
            case States.DeadKnifeAttack:
                Dead();
                break;
            default:
                _translateForward = false;
                break;
        }
    }

    public virtual void TakeDamage(float damage, bool area)
    {
        if (_dead) return;

        currentHealth -= damage;

        if (mobHealth != null)
        {
            mobHealth.sliderHealth.value = currentHealth;
            mobHealth.timer = 3;
            mobHealth.parentSliderHealth.SetActive(true);
        }

        if (currentHealth <= 0)
        {
            state = area ? States.DeadExplosion : States.Dead;
            CurrentState();
        }
    }

    void Dead()
    {
        if (_dead) return;
        _dead = true;
        _translateForward = false;

        Collider body = GetComponent<Collider>();
        if (body != null) body.enabled = false;

        if (weaponController != null) weaponController.DeadCharacter(Resources.Load<AudioClip>("Sounds/dead"));

        VehicleController vehicle = this as VehicleController;
        if (vehicle != null)
        {
            StartCoroutine(vehicle.EffectON());
            if (vehicle.CompareTag("VehicleEnemy")) EnemyKilled(vehicle.isBoss);
            return;
        }

        EnemyController enemy = this as EnemyController;
        if (enemy != null)
        {
            EnemyKilled(enemy.isBoss);
            enemy.DeadEnemy();
        }

        PlayerController playerDead = this as PlayerController;
        if (playerDead != null)
        {
            GameManager.instance.StartCoroutine(GameManager.GameOver());
            return;
        }

        Destroy(gameObject, removeAfterDeath);
    }

    /// <summary>
    /// Counts an enemy kill; the stage ends when its kill target is met.
    /// </summary>
    void EnemyKilled(bool boss)
    {
        // Only enemies the spawner counted (active, not a boss, not a static guard) free a place.
        if (!boss && _active) SpawnManager.currentCountEnemies--;

        GameManager.currentScoresOnStage++;
        GameManager.achivments.kills++;
        if (_UIcontrol != null) _UIcontrol.UpdateScores();

        GameManager.enemiesOnStage--;
        if (GameManager.enemiesOnStage == 0) GameManager.EndStage();
    }

    /// <summary>
    /// Aims at the nearest living opponent in range and in view and fires at it every frame. The
    /// magazine refills timeReload seconds after it runs empty.
    /// </summary>
    protected void Shooting()
    {
        if (weaponController == null || _dead) return;

        if (weaponController.reload)
        {
            reloadTimer += Time.deltaTime;
            if (reloadTimer >= weaponController.timeReload)
            {
                reloadTimer = 0f;
                weaponController.currentBulletCount = weaponController.bulletCount;
                weaponController.reload = false;
                throwing = false;
            }
        }

        closedEnemy = NearestEnemy();
        if (closedEnemy == null) return;

        Vector3 target = closedEnemy.transform.position;
        if (!(this is VehicleController))
        {
            Vector3 look = target - _transform.position;
            look.y = 0;
            if (look.sqrMagnitude > 0f) _transform.rotation = Quaternion.LookRotation(look);
        }

        if (weaponController.currentWeapon == WeaponController.Weapons.Granade)
        {
            if (!weaponController.reload && !throwing)
            {
                throwing = true;
                StartCoroutine(weaponController.ThrowGrenadeShoot(target, ThrowStart));
            }
        }
        else
        {
            weaponController.Shoot(target);
        }
    }

    void ThrowStart()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null) animator.SetTrigger("throw");
    }

    GameObject NearestEnemy()
    {
        GameObject nearest = null;
        float best = float.MaxValue;
        foreach (Collider hit in Physics.OverlapSphere(_transform.position, weaponController.distanceFire, layerMaskEnemies))
        {
            CharacterController other = hit.GetComponent<CharacterController>();
            if (other == null || other == this || other._dead) continue;

            Vector3 toOther = other.transform.position - _transform.position;
            toOther.y = 0;
            if (Vector3.Angle(_transform.forward, toOther) > angleLook) continue;

            float distance = toOther.sqrMagnitude;
            if (distance < best)
            {
                best = distance;
                nearest = other.gameObject;
            }
        }
        return nearest;
    }

    protected void RecoveryHealth()
    {
        if (_dead || currentHealth >= startHealth) return;

        currentHealth = Mathf.Min(startHealth, currentHealth + healthRecovery * Time.deltaTime);
        if (mobHealth != null) mobHealth.sliderHealth.value = currentHealth;
    }

    /// <summary>
    /// Forward motion resumes after a short pause, so a turn finishes first.
    /// </summary>
    protected IEnumerator forwardON()
    {
        yield return new WaitForSeconds(0.5f);
        _translateForward = true;
    }

    /// <summary>
    /// The current heading, rounded to a multiple of 90 degrees.
    /// </summary>
    public float startAngle()
    {
        return Mathf.RoundToInt(_transform.eulerAngles.y / 90f) * 90f;
    }
}
