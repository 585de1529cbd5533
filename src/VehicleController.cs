/*
 * Drives an armed vehicle unit: the hull moves forward and turns by quarter turns, while the
 * turret tracks the nearest enemy. While the vehicle moves forward, Update checks its surroundings
 * every fifth frame through MovingController, picks a left or right turn, and changes
 * angleRotation and direction. FixedUpdate then applies the movement and rotation. While the
 * vehicle is active, Update also fires and aims the turret at closedEnemy, or eases it back to the
 * hull's forward when there is none. Enemy vehicles kill units they drive into, and EffectON plays
 * the death explosion, sound and smoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleController : CharacterController
{
    private MovingController movingController;
    public Transform turret;
    public float angleRotation;
    public bool isBoss;
    private bool isTank;

    public float turnSpeed = 10f;
    public GameObject deadEffect;
    public GameObject smokeEffect;
    public AudioSource deadSound;
    private AudioSource moveSound;
    public GameObject hull;

    private bool startDead;

    /// <summary>
    /// These are a frame countdown; the surroundings are checked only when _currentFrames reaches
    /// zero, after which it is reset to _startFrames.
    /// </summary>
    private int _currentFrames;
    private int _startFrames;

    void Start()
    {        
        _startFrames = 5;
        _currentFrames = _startFrames;
        angleRotation = startAngle();
        direction = _transform.forward;
        movingController = GetComponent<MovingController>();

        currentHealth = startHealth;
        if (isCharacter != Characters.isStatic)
        {            
            StartCoroutine(forwardON());
        }        

        // The masks are single-bit layer masks: most vehicles target the Mobs layer, while Robot
        // and HelicopterMob vehicles target Enemies.
        layerMaskEnemies = 1 << LayerMask.NameToLayer("Mobs");
        if (gameObject.tag == "Robot" || gameObject.tag == "HelicopterMob")
        {
            layerMaskEnemies = 1 << LayerMask.NameToLayer("Enemies");
        }

        if (gameObject.name.StartsWith("Tank"))
            isTank = true;

        deadSound = deadEffect.GetComponent<AudioSource>();
        moveSound = hull.GetComponentInChildren<AudioSource>();
    }    

    void Update()
    {
        // A dead boss reports to SpawnManager exactly once, because isBoss is cleared right after
        // the call.
        if (_dead)
        {
            if (isBoss)
            {                
                SpawnManager.DeadBoss();
                isBoss = false;
            }
            return;
        }

        if (_translateForward)
        {
            _currentFrames--;
            if (_currentFrames <= 0)
            {
                // The roll is 0 to 299, and only 10 (turn right) and 50 (turn left) cause a turn.
                // Without an obstacle, each check therefore has a 1 in 300 chance of either turn.
                movingController._randomRotation = Random.Range(0, 300);

                movingController.RayCasting(_transform, layerMaskEnvironment);

                // When a turn is needed, it goes to the free side. If both sides are free, a coin
                // flip between 10 and 50 decides.
                if(movingController.needRotate)
                {
                    if (movingController.notLeft && !movingController.notRight)
                        movingController._randomRotation = 10;

                    if (!movingController.notLeft && movingController.notRight)
                        movingController._randomRotation = 50;

                    if (!movingController.notLeft && !movingController.notRight)
                    {
                        int choice = Random.Range(0, 2);
                        if (choice == 0)
                            movingController._randomRotation = 10;
                        else
                            movingController._randomRotation = 50;
                    }
                }   

                // With both sides blocked the roll becomes 0, so no turn happens on this check.
                if (movingController.notLeft && movingController.notRight)
                    movingController._randomRotation = 0;


                if (movingController._randomRotation == 10 && !movingController.notRight)
                {
                    // Forward movement stops during a turn and forwardON is started again. The
                    // direction and target angle change by a quarter turn: +90 for right, -90 for
                    // left.
                    _translateForward = false;
                    StartCoroutine(forwardON());
                    direction = _transform.right;
                    angleRotation += 90;
                }
                if (movingController._randomRotation == 50 && !movingController.notLeft)
                {
                    _translateForward = false;
                    StartCoroutine(forwardON());
                    direction = -_transform.right;
                    angleRotation -= 90;

                }
                _currentFrames = _startFrames;
            }
        }

        if (_active)
        {
            Shooting();
            
            if (closedEnemy != null)
            {                
                LookTarget(closedEnemy.transform.position);
            }
            else
            {
                ReturnTurret();
            }         
        }
    }

    private void FixedUpdate()
    {
        if (_active && state == States.Move)
        {
            movingController.Move();
            movingController.Rotation(angleRotation);
        }
    }

    private void LookTarget(Vector3 _look)
    {
        Vector3 relativePos = _look - turret.transform.position;

        // Adding Vector3.up makes the turret aim one unit above the target's position.
        Quaternion rotation = Quaternion.LookRotation(relativePos + Vector3.up);
       
        // The turret closes a fraction turnSpeed × deltaTime of the gap each frame; with 10 and
        // 0.02 that is a fifth. Tanks then drop the pitch so that only their turret's yaw follows
        // the target.
        Vector3 eulerAngle = Quaternion.Lerp(turret.rotation, rotation, turnSpeed * Time.deltaTime).eulerAngles;

        if (isTank)
        {
            turret.rotation = Quaternion.Euler(0, eulerAngle.y, 0);
        }
        else
        {
            turret.rotation = Quaternion.Euler(eulerAngle.x, eulerAngle.y, 0);
        }       

    }

    private void ReturnTurret()
    {
        // The relative position is just the hull's forward vector, so the turret eases back to
        // face straight ahead, keeping the interpolated pitch.
        Vector3 _look = _transform.position + _transform.forward;

        Vector3 relativePos = _look - _transform.position;

        Quaternion rotation = Quaternion.LookRotation(relativePos);
        
        Vector3 eulerAngle = Quaternion.Lerp(turret.rotation, rotation, turnSpeed * Time.deltaTime).eulerAngles;

        turret.rotation = Quaternion.Euler(eulerAngle.x, eulerAngle.y, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        // Only vehicles tagged VehicleEnemy crush what they touch. Player, Mob and Enemy units are
        // switched to the Dead state and apply it at once.
        if (gameObject.CompareTag("VehicleEnemy"))
        {
            if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Mob")
                || other.gameObject.CompareTag("Enemy"))
            {
                var _other = other.gameObject.GetComponent<CharacterController>();
                _other.state = States.Dead;
                _other.CurrentState();
            }
        }       
    }

    public IEnumerator EffectON()
    {        
        deadEffect.SetActive(true);
        // The death sound plays only when global sound is set to 1. The movement sound is stopped
        // either way, and the smoke stays on after the explosion is hidden three seconds later.
        if (GameManager.globalSound == 1)
            deadSound.Play();

        moveSound.loop = false;
        moveSound.Stop();
        smokeEffect.SetActive(true);
  

        yield return new WaitForSeconds(3f);        

        deadEffect.SetActive(false);
    }    
}
