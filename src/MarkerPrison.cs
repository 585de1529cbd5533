/*
 * Shows a bobbing marker above a mob that starts as a prisoner and is not yet active, kept 2.7
 * units above it in screen space. It listens for the close-combat camera events only while the
 * marker is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MarkerPrison : MonoBehaviour
{
    public GameObject parentImage;
    public Image icon;

    Animator animator;
    Vector2 screenPosition;
    MobController mc;

    private UnityAction cameraCloseCombatONListener;
    private UnityAction cameraCloseCombatOFFListener;

    void Awake()
    {
        cameraCloseCombatONListener = new UnityAction(IconOFF);
        cameraCloseCombatOFFListener = new UnityAction(IconON);
        animator = icon.GetComponent<Animator>();
        // Requires a MobController on the same object; Start and IconON both read it.
        mc = GetComponent<MobController>();
    }

    void Start()
    {
        if (mc.state == CharacterController.States.PrisonerIdle)
        {
            IconON();
        }
    }

    void LateUpdate()
    {
        if (parentImage.activeSelf)
        {
            screenPosition = Camera.main.WorldToScreenPoint(this.transform.position + Vector3.up * 2.7f);
            parentImage.transform.position = screenPosition;
        }
    }

    public void IconOFF()
    {
        parentImage.SetActive(false);
        // Because this unsubscribes, a later camera-disable event no longer reaches IconON, so the
        // marker stays hidden.
        StopListing();
    }

    public void IconON()
    {
        // Does nothing once the mob is active.
        if (!mc._active)
        {
            parentImage.SetActive(true);
            animator.SetBool("up_down", true);
            StartListing();
        }
    }

    void OnDestroy()
    {
        // Removes the camera handlers when the object is destroyed.
        StopListing();
    }

    public void StartListing()
    {
        EventManager.StartListening("CloseCombatCameraEnable", cameraCloseCombatONListener);
        EventManager.StartListening("CloseCombatCameraDisable", cameraCloseCombatOFFListener);
    }

    public void StopListing()
    {
        EventManager.StopListening("CloseCombatCameraEnable", cameraCloseCombatONListener);
        EventManager.StopListening("CloseCombatCameraDisable", cameraCloseCombatOFFListener);
    }
}
