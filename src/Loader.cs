/*
 * Bootstraps the game's service objects: in Awake each prefab field is instantiated only when its
 * class's static instance is null, so a scene that already has them gets no duplicates.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameManager; // чекпоинт/спавн // текущая зона
    public GameObject UI;          // панель UI объектов
    public GameObject soundManager;// включение отключение звука
    public GameObject poolManager; // система объектов для спавнинга
    public GameObject tutorialManager; // обучение
    public GameObject eventManager;    // система событий
    public GameObject steamManager;
    public GameObject steamAchivments;

    /// <summary>
    /// Instantiate runs the new object's Awake at once, so a prefab that sets its instance there is
    /// seen by later checks and Start calls.
    /// </summary>
    private void Awake()
    {
        // служебные объекты системы
        if (GameManager.instance == null)
            Instantiate(gameManager);
        if (UIcontrol.instance == null)
            Instantiate(UI);
        if (SoundManager.instance == null)
            Instantiate(soundManager);
        if (PoolManager.instance == null)
            Instantiate(poolManager);
        if (TutorialManager.instance == null)
            Instantiate(tutorialManager);
        if (EventManager.instance == null)
            Instantiate(eventManager);
        if (SteamManager.s_instance == null)
            Instantiate(steamManager);
        if (AchivmentsController.instance == null)
            Instantiate(steamAchivments);
    }
}
