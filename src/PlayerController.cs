using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's soldier. It walks forward all the time and turns 90 degrees by a swipe or a pad
/// button; the squad in mobs follows the same path. It picks up what it touches and kills enemy
/// soldiers it runs into with the knife.
/// </summary>
public class PlayerController : CharacterController
{
    public List<GameObject> mobs;
    public GameObject weapon;
    public float armor;             // armor points, spent before health
    public float swipeDistance = 50f;
    public float closeCombatTime = 1f;

    private Vector3 swipeStart;

    void Start()
    {
        speedWalk = speedWalk * GameManager.speed;
        startHealth = startHealth * GameManager.vitality;
        currentHealth = startHealth;
        layerMaskEnemies = 1 << LayerMask.NameToLayer("Enemies");
        direction = _transform.forward;

        // The camera follows the player, who is spawned into the stage.
        CameraController[] cameras = FindObjectsOfType(typeof(CameraController)) as CameraController[];
        foreach (CameraController cameraController in cameras) cameraController.target = _transform;

        state = States.Move;
        CurrentState();
    }

    void Update()
    {
        if (_dead) return;

        if (GameManager.swipeON && GameManager.control == GameManager.GameControl.Swipe) Swipe();

        if (medicON) RecoveryHealth();

        Shooting();
    }

    void FixedUpdate()
    {
        if (_dead || !_translateForward) return;

        _transform.position += direction.normalized * speedWalk * Time.deltaTime;
        if (closedEnemy == null)
            _transform.rotation = Quaternion.Lerp(_transform.rotation, Quaternion.LookRotation(direction), speedRotation * Time.deltaTime);
    }

    /// <summary>
    /// A horizontal swipe longer than swipeDistance pixels turns the player that way.
    /// </summary>
    void Swipe()
    {
        if (Input.GetMouseButtonDown(0)) swipeStart = Input.mousePosition;

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 swipe = Input.mousePosition - swipeStart;
            if (Mathf.Abs(swipe.x) > swipeDistance && Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                Turn(swipe.x > 0 ? 1 : 0);
        }
    }

    /// <summary>
    /// Turns 90 degrees, left for 0 and right for 1. The turning point becomes a waypoint of every
    /// squad mob, so the chain walks the same path.
    /// </summary>
    public void Turn(int side)
    {
        if (_dead) return;

        direction = Quaternion.Euler(0, side == 0 ? -90 : 90, 0) * direction;

        foreach (GameObject mob in mobs)
        {
            if (mob != null) mob.GetComponent<MobController>().allVectors.Add(_transform.position);
        }
    }

    /// <summary>
    /// The dead mob leaves the chain, and the one behind it closes up to the one in front.
    /// </summary>
    public void SpeedMoveMobs(GameObject deadMob)
    {
        int index = mobs.IndexOf(deadMob);
        if (index < 0) return;

        mobs.RemoveAt(index);
        for (int i = index; i < mobs.Count; i++)
        {
            MobController mob = mobs[i].GetComponent<MobController>();
            mob.indexMob = i;
            if (i == index)
            {
                mob.prevMob = index > 0 ? mobs[index - 1] : gameObject;
                mob._speedMove = true;
            }
        }
    }

    public override void TakeDamage(float damage, bool area)
    {
        if (armor > 0f && !_dead)
        {
            float absorbed = Mathf.Min(armor, damage);
            armor -= absorbed;
            damage -= absorbed;
        }
        base.TakeDamage(damage, area);
    }

    void OnTriggerEnter(Collider other)
    {
        if (_dead) return;

        GameObject item = other.gameObject;

        if (item.CompareTag("Token") || item.CompareTag("TokenElite") || item.CompareTag("TokenCommander"))
        {
            if (item.CompareTag("Token")) GameManager.currentTokensOnStage += 1;
            if (item.CompareTag("TokenElite")) GameManager.currentTokensOnStage += 5;
            if (item.CompareTag("TokenCommander")) GameManager.currentTokensOnStage += 25;
            Destroy(item);
            _UIcontrol.UpdateTokens();
        }
        else if (item.CompareTag("Support"))
        {
            _UIcontrol.supportButton.SetActive(true);
            Destroy(item);
        }
        else if (item.CompareTag("Armor"))
        {
            armor = startHealth;
            Destroy(item);
        }
        else if (item.GetComponent<C4Explosion>() != null)
        {
            C4Explosion c4 = item.GetComponent<C4Explosion>();
            c4.StartCoroutine(c4.MassExplosion());
        }
        else if (item.GetComponent<MinaAmmo>() != null)
        {
            item.GetComponent<MinaAmmo>().Explosion();
        }
        else if (item.CompareTag("Enemy") || item.CompareTag("LeaderEnemy"))
        {
            EnemyController enemy = item.GetComponent<EnemyController>();
            if (enemy != null && !enemy._dead) StartCoroutine(CloseCombat(enemy));
        }
    }

    /// <summary>
    /// A knife kill, seen for a moment through the close-combat camera.
    /// </summary>
    IEnumerator CloseCombat(EnemyController enemy)
    {
        CameraController[] cameras = FindObjectsOfType(typeof(CameraController)) as CameraController[];

        EventManager.TriggerEvent("CloseCombatCameraEnable");
        foreach (CameraController cameraController in cameras)
            if (cameraController.closeCombatCamera != null) cameraController.closeCombatCamera.SetActive(true);

        enemy.state = States.DeadKnifeAttack;
        enemy.CurrentState();
        GameManager.achivments.killsKnife++;

        yield return new WaitForSeconds(closeCombatTime);

        foreach (CameraController cameraController in cameras)
            if (cameraController != null && cameraController.closeCombatCamera != null) cameraController.closeCombatCamera.SetActive(false);
        EventManager.TriggerEvent("CloseCombatCameraDisable");
    }
}
