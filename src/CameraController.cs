/*
 * Sets the main camera's projection from a GameManager flag at start, then on each physics step
 * eases this object toward the target's position plus offset.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public Transform target;
    public GameObject closeCombatCamera;
    public Vector3 offset;
    Transform _transform;
    public float smoothing = 2f;

    void Start()
    {
        _transform = transform;
        if (GameManager.cameraOrto != true)
        {
            Camera.main.orthographic = false;
            Camera.main.fieldOfView = 30;
        }
        else if (GameManager.cameraOrto == true)
        {
            Camera.main.orthographic = true;
            Camera.main.orthographicSize = 10;
        }
    }

    void FixedUpdate()
    {
        if (target != null)
        {
            Vector3 targetPosition = target.position + offset;
            // Smoothing 2 at a 0.02 s step gives t of 0.04, closing 4% of the remaining gap per
            // step; Lerp clamps t, so a t of 1 or more snaps straight onto the goal.
            _transform.position = Vector3.Lerp(_transform.position, targetPosition, smoothing * Time.fixedDeltaTime);
        }
    }
}
