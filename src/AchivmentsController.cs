/*
 * Unlocks Steam achievements from the progress counters kept on GameManager.achivments and keeps
 * the Steam callback queue running. A single persistent instance is kept. On Awake it runs
 * CheckAchivments, which compares each counter with a fixed threshold and calls UnlockAchivment
 * for every threshold reached. UnlockAchivment sets the achievement and uploads the stats once
 * SteamManager reports initialization. Update pumps SteamAPI.RunCallbacks about every ten seconds
 * while Steam is initialized.
 */
using UnityEngine;
using Steamworks;

public class AchivmentsController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; CheckAchivments unlocks through this reference, so it must be
    /// assigned before CheckAchivments is called.
    /// </summary>
    public static AchivmentsController instance = null;

    /// <summary>
    /// Steam achievement API names; they must match the names configured for the game on Steam, or
    /// the Steam calls will not find them.
    /// </summary>
    public const string achivment1_10kills = "achievement_01";
    public const string achivment2_100kills = "achievement_02";
    public const string achivment3_1000kills = "achievement_03";
    public const string achivment4_10knives = "achievement_04";
    public const string achivment5_Fullsquad = "achievement_05";
    public const string achivment6_Helicopter = "achievement_06";

    public const string achivment7_10support = "achievement_07";
    public const string achivment8_100support = "achievement_08";
    public const string achivment9_Allguns = "achievement_09";
    public const string achivment10_TheEnd = "achievement_10";

    /// <summary>
    /// Seconds left until the next RunCallbacks call; counts down in Update and is reset to 10.
    /// </summary>
    private float callbackTimer = 10.0f;

    /// <summary>
    /// Receives the achieved flag from each SteamUserStats.GetAchievement call in CheckAchivments.
    /// </summary>
    public bool Check_It;

    void Awake()
    {
        if (instance == null)
            instance = this;

        else if (instance != this)
            Destroy(gameObject);

        // Keeps the controller alive across scene loads so the callback timer and instance survive
        // level changes.
        DontDestroyOnLoad(gameObject);

        CheckAchivments();
    }

    public void UnlockAchivment(string id)
    {
        // SetAchievement only changes the local achievement state; StoreStats below is what sends
        // it to Steam.
        SteamUserStats.SetAchievement(id);

        // Storing is skipped until Steam is initialized, so the achievement is only set locally in
        // that case.
        if (SteamManager.Initialized)
            SteamUserStats.StoreStats();
    }

    public void ClearAchivments(string id)
    {
        SteamUserStats.ClearAchievement(id);
    }

    /// <summary>
    /// Each block checks a counter against its threshold. The inner condition is the return value
    /// of GetAchievement, so an unlock is sent whenever the lookup succeeds, whether or not the
    /// achievement is already set. Example: kills = 150 passes the 10 and 100 checks but not the
    /// 1000 check, so two unlocks are sent.
    /// </summary>
    public void CheckAchivments()
    {
        if (GameManager.achivments.kills >= 10)
        {
            if (SteamUserStats.GetAchievement(achivment1_10kills, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment1_10kills);
        }

        if (GameManager.achivments.kills >= 100)
        {
            if (SteamUserStats.GetAchievement(achivment2_100kills, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment2_100kills);
        }

        if (GameManager.achivments.kills >= 1000)
        {
            if (SteamUserStats.GetAchievement(achivment3_1000kills, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment3_1000kills);
        }

        if (GameManager.achivments.killsKnife >= 10)
        {
            if (SteamUserStats.GetAchievement(achivment4_10knives, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment4_10knives);
        }

        // Unlocks once fullSquad reaches 7.
        if (GameManager.achivments.fullSquad >= 7)
        {
            if (SteamUserStats.GetAchievement(achivment5_Fullsquad, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment5_Fullsquad);
        }

        if (GameManager.achivments.helicopter >= 1)
        {
            if (SteamUserStats.GetAchievement(achivment6_Helicopter, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment6_Helicopter);
        }

        if (GameManager.achivments.support >= 10)
        {
            if (SteamUserStats.GetAchievement(achivment7_10support, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment7_10support);
        }

        if (GameManager.achivments.support >= 100)
        {
            if (SteamUserStats.GetAchievement(achivment8_100support, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment8_100support);
        }

        // Unlocks once allGuns reaches 11.
        if (GameManager.achivments.allGuns >= 11)
        {
            if (SteamUserStats.GetAchievement(achivment9_Allguns, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment9_Allguns);
        }

        if (GameManager.achivments.theEnd >= 1)
        {
            if (SteamUserStats.GetAchievement(achivment10_TheEnd, out Check_It))
                AchivmentsController.instance.UnlockAchivment(achivment10_TheEnd);
        }
    }

    void Update()
    {
        // No callbacks are pumped and the timer does not run until Steam is initialized.
        if (!SteamManager.Initialized) { return; }

        if (callbackTimer > 0.0f)
        {
            // Frame-rate independent countdown: at 60 fps deltaTime is about 0.0167, so 10 seconds
            // take about 600 frames.
            callbackTimer -= 1.0f * Time.deltaTime;
        }
        else
        {
            // Processes queued Steam callbacks. Because of the timer, replies can take up to about
            // ten seconds to be handled.
            SteamAPI.RunCallbacks();

            callbackTimer = 10.0f;
        }
    }
}
