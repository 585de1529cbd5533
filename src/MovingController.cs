using UnityEngine;

/// <summary>
/// Steering helper: moves a CharacterController and casts rays to report obstacles ahead and to the
/// sides.
/// </summary>
public class MovingController : MonoBehaviour
{

    public float distanceRayCast;
    [HideInInspector] public int _randomRotation; // плавность вращения дома
    private Ray rayForward;
    private Ray rayForward_L; // для машин чтобы обходили препятствия
    private Ray rayForward_R; // для машин чтобы обходили препятствия

    private Ray rayRight;
    private Ray rayLeft;

    [HideInInspector] public bool needRotate; // вращение
    [HideInInspector] public bool notRight; // есть объект справа
    [HideInInspector] public bool notLeft; // слева

    private CharacterController characterController;

    void Start()
    {
        characterController = GetComponent<CharacterController>();
    }

    public void Move()
    {
        // Overwrites direction with this frame's step, so after the first call direction holds a
        // short displacement, not a unit vector.
        characterController.direction = characterController.direction.normalized * characterController.speedWalk * Time.deltaTime;
        characterController._transform.position += characterController.direction;
    }

    public void Rotation(float angle)
    {
        Quaternion qStart;
        Quaternion qEnd;
        qStart = characterController._transform.rotation;
        // angle is the heading to turn to, in degrees.
        qEnd = Quaternion.Euler(0, angle, 0);
        characterController._transform.rotation = Quaternion.Lerp(qStart, qEnd, Time.deltaTime * characterController.speedRotation);
    }

    /// <summary>
    /// Rays start 1 unit above the pivot so low ground geometry does not count as an obstacle.
    /// </summary>
    public void RayCasting(Transform _transform, LayerMask _layer)
    {
        rayForward = new Ray(_transform.position + Vector3.up, _transform.forward);

        // Vehicles cast two extra forward rays offset 1 unit to their left and right, so their
        // width is checked whichever way they face.
        if (gameObject.CompareTag("VehicleEnemy"))
        {
            rayForward_L = new Ray(_transform.position + Vector3.up - _transform.right, _transform.forward);
            rayForward_R = new Ray(_transform.position + Vector3.up + _transform.right, _transform.forward);
        }
        
        rayLeft = new Ray(_transform.position + Vector3.up, -_transform.right);
        rayRight = new Ray(_transform.position + Vector3.up, _transform.right);

        // если в зоне видимости rayForward есть ray попавший в препятствие
        if (gameObject.CompareTag("VehicleEnemy"))
        {
            if (Physics.Raycast(rayForward_L, distanceRayCast, _layer) 
                || Physics.Raycast(rayForward_R, distanceRayCast, _layer)
                || Physics.Raycast(rayForward, distanceRayCast, _layer))
            {
                needRotate = true;
            }
            else
            {
                needRotate = false; // и тогда ехать
            }
        }
        else if (Physics.Raycast(rayForward, distanceRayCast, _layer)) // rayForward - проверяет впереди препятствие
        {
            needRotate = true;
        }
        else
        {
            needRotate = false;
        }

        // если в зоне видимости rayLeft есть ray попавший в препятствие
        if (Physics.Raycast(rayLeft, distanceRayCast, _layer))
        {
            notLeft = true;
        }
        else
        {
            notLeft = false;
        }

        // если в зоне видимости rayRight есть ray попавший в препятствие
        if (Physics.Raycast(rayRight, distanceRayCast, _layer))
        {
            notRight = true;
        }
        else
        {
            notRight = false;
        }
    }
}
