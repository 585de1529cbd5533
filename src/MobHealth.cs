using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Screen-space health bar that follows the mob and hides itself 3 seconds after it is shown, when
/// the mob dies, or when the close-combat camera turns on.
/// </summary>
public class MobHealth : MonoBehaviour
{
    public GameObject parentSliderHealth; // HealthBars - объект который отвечает за спрайты
    public Slider sliderHealth; // полоска здоровья
    [HideInInspector] public Vector2 screenPosition; // координаты на экране
    
    private CharacterController characterController;

    public float timer; // чтобы убирался спрайт

    private UnityAction cameraCloseCombatONListener; // вкл. CloseCombatCamera

    /// <summary>
    /// The listener is built in Awake because OnEnable, which subscribes it, runs before Start.
    /// </summary>
    private void Awake() // через метод Start плявается баг с включением спрайта при первом блокирующим состояние камеры каждый раз при рукопашной
    {
        cameraCloseCombatONListener = new UnityAction(ParentSliderOFF);
    }

    void Start()
    {
        characterController = GetComponent<CharacterController>();

        // здоровье в слайдер на старте
        sliderHealth.maxValue = characterController.startHealth;
        sliderHealth.value = sliderHealth.maxValue;

        // The bar starts hidden and is shown from elsewhere; this script only places and hides it.
        if (parentSliderHealth.activeSelf)
        {
            // слайдер ПРИВЯЗАН отключен
            parentSliderHealth.SetActive(false);
        }
    }

    void OnEnable()
    {
        // The 3-second countdown resets only on enable, not each time the bar is shown.
        timer = 3; // через 3 сек. выключится слайдер
        EventManager.StartListening("CloseCombatCameraEnable", cameraCloseCombatONListener);
    }
    void OnDisable()
    {
        EventManager.StopListening("CloseCombatCameraEnable", cameraCloseCombatONListener);
    }

    void LateUpdate()
    {
        if (parentSliderHealth.activeSelf)
        {
            // расчет позиции привязки Health бара (т.е. HealthBars)
            currentPositionHealthBar();

            timer -= 1 * Time.deltaTime;
            if (timer <= 0) 
            {
                // иначе не убирается спрайт
                ParentSliderOFF();
            }

            if (characterController._dead) // вдруг кто-то рядом свои пули 
            {
                ParentSliderOFF();
            }
        }
    }
    public void currentPositionHealthBar()
    {
        // зафиксированные и нормализованные координаты на 2d экран
        screenPosition = Camera.main.WorldToScreenPoint(transform.position + Vector3.up * 3.3f);

        // позиция самого HealthBars - он управляет размещением
        parentSliderHealth.transform.position = screenPosition;
    }

    private void ParentSliderOFF() { parentSliderHealth.SetActive(false); }
}
