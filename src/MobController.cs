using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A freed prisoner that joins the player's squad on touch and follows in a chain, each mob walking
/// after the one that joined before it.
/// </summary>
public class MobController : CharacterController
{
    public Vector3 directionPoint;  // вектор направления к точке
    public List<Vector3> allVectors; // куда надо переместиться мобу к игроку ==> коллайдер частокола захватывает всех мобов сразу
    public List<GameObject> mobs; // список мобов
    protected GameObject lastMob;
    public int indexMob; // индекс на котором я сейчас нахожусь
    public GameObject prevMob; // предыдущий моб
    public float distanceToPrev; // текущая дистанция к предыдущему мобу
    public bool _speedMove; // увеличение скорости ходьбы

    private Ray rayForwardMob;
    private MarkerPrison marker;

    void Start()
    {
        // Speeds and health are scaled by GameManager multipliers once; with speed 1.5, a
        // speedWalk of 2 becomes 3.
        speedStart = speedStart * GameManager.speed;
        speedWalk = speedWalk * GameManager.speed;
        speedRun = speedRun * GameManager.speed;
        startHealth = startHealth * GameManager.vitality;
        layerMaskEnemies = 1 << LayerMask.NameToLayer("Enemies"); 
        currentHealth = startHealth;

        marker = GetComponent<MarkerPrison>();
    }

    // registration Mob on SoldierController
    private void OnTriggerEnter(Collider _collider)
    {
        // The _active check makes joining happen once; later touches from the player do nothing.
        if (!_active && _collider.gameObject.tag == "Player")
        {
            // отключаем маркер
            marker.IconOFF();

            // проверка, есть ли уже мобы рядом
            if (playerController.mobs.Count > 0)
            {
                // The new mob is placed 2.2 units behind the last squad member, facing the same
                // way, so the chain stays in a line.
                lastMob = playerController.mobs[playerController.mobs.Count - 1];

                if (lastMob != null)
                {
                    prevMob = lastMob; // предыдущий лежит перед игроком
                    MobController _mob = lastMob.GetComponent<MobController>();
                    _transform.forward = _mob.transform.forward;

                    // размещаем перед игроком 
                    _transform.position = lastMob.transform.position + _transform.forward * -2.2f;

                    // лист векторов, к которым мобы будут перемещаться
                    if (_mob.allVectors.Count > 0)
                    {
                        // Copies the leader's pending waypoints so this mob walks the same route
                        // before it goes back to following the player.
                        for (int i = 0; i < _mob.allVectors.Count; i++)
                        {
                            allVectors.Add(_mob.allVectors[i]);
                        }
                    }
                }
                else // удалился из списка вдруг
                {
                    _transform.forward = playerController.direction;
                    _transform.position = player.transform.position + _transform.forward * -2.2f;
                }
            }
            else
            {
                prevMob = player;
                _transform.forward = playerController.direction;

                // располагаем перед игроком, чтобы он шел к нему
                _transform.position = player.transform.position + _transform.forward * -2.2f;
            }

            // если выйгран медик вызывается метод вкл.
            if (isCharacter == Characters.isMedic)
            {
                MedicController _mobMedic = gameObject.GetComponent<MedicController>();
                _mobMedic.MedicON(); // вкл. у всех
                _UIcontrol.MedicImage.SetActive(true);
            }

            // The index is read right after Add, so it equals the squad size before joining.
            playerController.mobs.Add(this.gameObject); // список IN
            indexMob = playerController.mobs.IndexOf(this.gameObject); // узнаю свой номер в списке

            // Picks up healing from a medic that joined earlier.
            if (playerController.medicON) // если в держании есть медик и он сейчас вошел в список
            {
                medicON = true; // тоже переключается
            }

            _active = true; // переключатель
            if (!this.gameObject.CompareTag("Mob")) // если что ни будь происходит не так по логике или почему то не заэкипирован тэг
                this.gameObject.tag = "Mob";

            // Only prisoners still in PrisonerIdle add 5 to the score, and the state is changed
            // right after, so each counts once.
            if (state == States.PrisonerIdle) // если состояние заключенного - стража когда разбросаны угловые
                GameManager.recordScore += 5; // кто найден таким образом +5 очков

            state = States.Move; // всем мобам
            CurrentState();
        }
    }

    void Update()
    {
        if (state == States.Dead || state == States.DeadExplosion || state == States.DeadKnifeAttack)
        {
            DeadMob();
            return;
        }

        // While the player is dead every mob holds Idle and skips landing, healing and shooting.
        if (playerController._dead) // параллельно смэрти игрока
        {
            state = States.Idle;
            CurrentState();
            return;
        }

        if (landing) // если спрыгнул сверху с перекрытия
        {
            // Falls until y drops to 0.02, then stands idle and shows its marker again.
            if (_transform.position.y > 0.02f)
            {
                Landing();
            }
            else
            {
                landing = false;
                state = States.Idle;
                CurrentState();

                marker.IconON();
            }
        }

        if (medicON) // если я в группе медика
        {
            RecoveryHealth();
        }

        // моб в группе игрока
        if (_active)
        {
            Shooting();
        }

    }

    void FixedUpdate()
    {
        if (state == States.Move)
        {
            if (_speedMove)
            {
                SpeedMove();
            }

            if (_translateForward) // движение за игроком
            {
                // Waypoints take priority over following the player: the first one becomes the
                // target and is walked to in the branch below.
                if (allVectors.Count <= 0) // и если не раскиданы при сейве уже
                {
                    // движение к игроку
                    _transform.Translate((player.transform.position - _transform.position).normalized * speedWalk * Time.deltaTime, Space.World);
                    RotationLook(player.transform.position);
                } else
                {
                    _translateForward = false;
                    directionPoint = allVectors[0];
                }
            }
            else // движение по нормам ограничения выхода, которые раскиданы по карте
            {
                _transform.Translate( (directionPoint - _transform.position).normalized * speedWalk * Time.deltaTime, Space.World);

                RotationLook(directionPoint);

                // удаление из списка векторов актуальный и ПРИВЯЗКА к перемещению
                if (Vector3.Distance(_transform.position, directionPoint) < 0.2f)
                {
                    allVectors.RemoveAt(0); // удаление из списка векторов актуальный
                    _translateForward = true;
                    RaycastForward();
                }
            }
        }
    }

    /// <summary>
    /// prevMob must be set here; farther than 2.5 units from it switches the mob to running.
    /// </summary>
    public void RaycastForward()
    {
        distanceToPrev = Vector3.Distance(_transform.position, prevMob.transform.position);
        if (distanceToPrev > 2.5)
        {
            _speedMove = true;
        }
    }

    public void DeadMob() // строчки для смерти
    {
        playerController.SpeedMoveMobs(this.gameObject);

        if (isCharacter == Characters.isMedic)
        {
            MedicController _mobMedic = GetComponent<MedicController>();
            _mobMedic.MedicOFF(); // выкл. у всех
            _UIcontrol.MedicImage.SetActive(false);
        }
    }

    /// <summary>
    /// Runs until within 2.25 units of prevMob; the gap between 2.5 and 2.25 keeps the mob from
    /// toggling speed on every step.
    /// </summary>
    public void SpeedMove()
    {
        if (_translateForward) // только при движении за игроком
        {
            speedWalk = speedRun;// быстрым ходом
            distanceToPrev = Vector3.Distance(_transform.position, prevMob.transform.position);

            if (distanceToPrev <= 2.25)
            {
                _speedMove = false;
                speedWalk = speedStart; // медленное перемещение
            }
        }
        else
        {
            speedWalk = speedStart; // иначе медленно должны идти за игроком
        }

    }

    public void RotationLook(Vector3 look)
    {
        Quaternion qRotate = Quaternion.LookRotation(look - _transform.position);
        // Zeroing x and z of the quaternion keeps turning in the horizontal plane; these are
        // quaternion parts, not Euler angles.
        qRotate.z = 0;
        qRotate.x = 0;
        transform.rotation = Quaternion.Lerp(_transform.rotation, qRotate, speedRotation * Time.fixedDeltaTime);
    }

    private void Landing()
    {
        _transform.Translate(Vector3.down * 10 * Time.deltaTime);
    }

}
