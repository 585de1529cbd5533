using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Named events without arguments: scripts listen by name and TriggerEvent calls every listener of
/// that name.
/// </summary>
public class EventManager : MonoBehaviour
{
    public static EventManager instance;

    private Dictionary<string, UnityAction> eventDictionary = new Dictionary<string, UnityAction>();

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    public static void StartListening(string eventName, UnityAction listener)
    {
        if (instance == null) return;

        UnityAction listeners;
        instance.eventDictionary.TryGetValue(eventName, out listeners);
        instance.eventDictionary[eventName] = listeners + listener;
    }

    /// <summary>
    /// Listeners also leave from OnDisable during teardown, when the manager may already be gone.
    /// </summary>
    public static void StopListening(string eventName, UnityAction listener)
    {
        if (instance == null) return;

        UnityAction listeners;
        if (instance.eventDictionary.TryGetValue(eventName, out listeners))
            instance.eventDictionary[eventName] = listeners - listener;
    }

    public static void TriggerEvent(string eventName)
    {
        if (instance == null) return;

        UnityAction listeners;
        if (instance.eventDictionary.TryGetValue(eventName, out listeners) && listeners != null)
            listeners();
    }
}
