/*
 * Floats an animated icon above a dropped item in screen space. The icon hides while the
 * close-combat camera is on and comes back when that camera turns off. Thirty seconds after Start,
 * the item deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemController : MonoBehaviour
{
    public GameObject parentImage;
    public Image icon;

    Animator animator;
    Vector2 screenPosition;
    bool active;

    private UnityAction cameraCloseCombatONListener;
    private UnityAction cameraCloseCombatOFFListener;

    void Awake()
    {
        // The delegates are built once here so that StopListing removes the same instances
        // StartListing added.
        cameraCloseCombatONListener = new UnityAction(IconOFF);
        cameraCloseCombatOFFListener = new UnityAction(IconON);
        animator = icon.GetComponent<Animator>();
        active = true;
        IconON();
    }

    void Start()
    {
        Invoke("DestroyItem", 30);
    }

    void DestroyItem()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        StartListing();
    }

    void OnDisable()
    {
        StopListing();
        // Once cleared, active is set true again only in Awake, so IconON does nothing after the
        // item is re-enabled.
        active = false;
    }

    void LateUpdate()
    {
        if (parentImage.activeSelf)
        {
            // Recomputed every frame after movement, 1.5 world units above the item.
            screenPosition = Camera.main.WorldToScreenPoint(this.transform.position + Vector3.up * 1.5f);
            parentImage.transform.position = screenPosition;
        }
    }

    public void IconOFF()
    {
        parentImage.SetActive(false);
    }

    public void IconON()
    {
        if (active)
        {
            parentImage.SetActive(true);
            animator.SetBool("up_down", true);
        }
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
