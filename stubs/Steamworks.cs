// Stand-in for Steamworks: a running Steam client with a signed-in user. Init succeeds; every
// achievement name is known and unachieved at first; SetAchievement and ClearAchievement change
// the user's achievements, kept in memory; StoreStats succeeds while the API runs.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static bool s_Running;
        internal static int s_CallbackRuns;

        public static bool Init()
        {
            s_Running = true;
            return true;
        }

        public static void RunCallbacks() { s_CallbackRuns++; }

        public static void Shutdown() { s_Running = false; }

        internal static void Reset()
        {
            s_Running = false;
            s_CallbackRuns = 0;
            SteamUserStats.s_Achieved.Clear();
        }
    }

    public static class SteamUserStats
    {
        internal static readonly HashSet<string> s_Achieved = new HashSet<string>();

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_Achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            s_Achieved.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            s_Achieved.Remove(pchName);
            return true;
        }

        public static bool StoreStats() { return SteamAPI.s_Running; }
    }
}
