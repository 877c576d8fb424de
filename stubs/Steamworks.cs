// Stand-in for Steamworks.NET and the Steam client (Steamworks), a host program that can't be had
// here. RestartAppIfNecessary is the game's DRM check: this stand-in always answers "relaunch
// through Steam". Init starts the client stand-in; achievements are kept in a local copy and stored
// on StoreStats, where tests can read them.
using System.Collections.Generic;
using System.Text;

namespace Steamworks
{
    public static class Packsize
    {
        public static bool Test() { return true; }
    }

    public static class DllCheck
    {
        public static bool Test() { return true; }
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public static readonly AppId_t Invalid = new AppId_t { m_AppId = 0 };
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public static class SteamAPI
    {
        internal static bool running;

        /// <summary>Stand-in only: how often the callbacks ran while the client ran.</summary>
        public static int CallbacksRun { get; private set; }

        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return true; }

        public static bool Init()
        {
            running = true;
            return true;
        }

        public static void RunCallbacks()
        {
            if (running)
            {
                CallbacksRun++;
            }
        }

        public static void Shutdown() { running = false; }

        internal static void ResetStandIn()
        {
            running = false;
            CallbacksRun = 0;
            SteamClient.WarningMessageHook = null;
            SteamUserStats.local.Clear();
            SteamUserStats.stored.Clear();
        }
    }

    public static class SteamClient
    {
        /// <summary>Stand-in only: the hook last set.</summary>
        public static SteamAPIWarningMessageHook_t WarningMessageHook { get; internal set; }

        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { WarningMessageHook = pFunction; }
    }

    public static class SteamUserStats
    {
        internal static readonly HashSet<string> local = new HashSet<string>();
        internal static readonly HashSet<string> stored = new HashSet<string>();

        /// <summary>Stand-in only: the achievements stored.</summary>
        public static IReadOnlyCollection<string> Stored { get { return stored; } }

        public static bool SetAchievement(string pchName)
        {
            if (SteamAPI.running)
            {
                local.Add(pchName);
            }
            return SteamAPI.running;
        }

        public static bool StoreStats()
        {
            if (SteamAPI.running)
            {
                stored.UnionWith(local);
            }
            return SteamAPI.running;
        }
    }
}
