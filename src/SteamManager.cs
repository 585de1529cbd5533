using UnityEngine;
using Steamworks;

/// <summary>
/// Starts the Steam API once for the whole run and shuts it down when destroyed.
/// </summary>
public class SteamManager : MonoBehaviour
{
    public static SteamManager s_instance;
    public static bool Initialized;

    void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);

        Initialized = SteamAPI.Init();
    }

    void OnDestroy()
    {
        if (s_instance != this) return;

        s_instance = null;
        if (Initialized) SteamAPI.Shutdown();
        Initialized = false;
    }
}
