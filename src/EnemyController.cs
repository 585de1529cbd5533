using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy soldier. It shoots the squad when it sees it; an active one walks and turns like the
/// vehicles (MovingController) while it has no target. Its death drops loot and may end the stage.
/// </summary>
public class EnemyController : CharacterController
{
    public bool isBoss;
    public float angleRotation;
    public GameObject flameEffect;
    public bool flameEffectON;
    public float flameTime = 3f;

    private MovingController movingController;
    private int _currentFrames;

    void Start()
    {
        currentHealth = startHealth;
        layerMaskEnemies = 1 << LayerMask.NameToLayer("Mobs");
        direction = _transform.forward;
        movingController = GetComponent<MovingController>();

        if (isCharacter != Characters.isStatic)
        {
            StartCoroutine(forwardON());
        }
    }

    void Update()
    {
        if (_dead) return;

        Shooting();

        // Obstacles are checked every fifth frame; a blocked enemy turns to a free side.
        if (_active && _translateForward && movingController != null && --_currentFrames <= 0)
        {
            _currentFrames = 5;
            movingController.RayCasting(_transform, layerMaskEnvironment);
            if (movingController.needRotate && (!movingController.notRight || !movingController.notLeft))
            {
                bool right = !movingController.notRight;
                _translateForward = false;
                StartCoroutine(forwardON());
                direction = right ? _transform.right : -_transform.right;
                angleRotation += right ? 90 : -90;
            }
        }
    }

    void FixedUpdate()
    {
        if (_dead || !_active || !_translateForward || closedEnemy != null || movingController == null) return;

        movingController.Move();
        movingController.Rotation(angleRotation);
    }

    public void StartFlameEffectOFF()
    {
        StartCoroutine(FlameEffectOFF());
    }

    IEnumerator FlameEffectOFF()
    {
        yield return new WaitForSeconds(flameTime);
        flameEffect.SetActive(false);
        flameEffectON = false;
    }

    /// <summary>
    /// What an enemy's death does besides the kill count: loot, the boss report and the carried bomb.
    /// </summary>
    public void DeadEnemy()
    {
        if (SpawnManager.Instance != null)
            SpawnManager.Instance.StartCoroutine(SpawnManager.Instance.SpawnItems(_transform, gameObject.tag, this));

        if (isBoss)
        {
            isBoss = false;
            SpawnManager.DeadBoss();
        }

        Bomb bomb = GetComponent<Bomb>();
        if (bomb != null && bomb.bombOn) StartCoroutine(bomb.DeadExplosion());
    }
}
