using UnityEngine;
using Steamworks;

namespace RaltaVan.Achievements
{
    /// <summary>
    /// Steamworks keeps process-wide state, so only one manager per object is allowed; Init,
    /// RunCallbacks and Shutdown are all tied to this component's lifetime.
    /// </summary>
    [DisallowMultipleComponent]
    public class SteamAchievementManager : MonoBehaviour, IAchievementManager
    {
        private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;
        public bool Initialized { get; private set; }

        void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
        {
            Debug.LogWarning(pchDebugText);
        }

        void Awake()
        {
            // Ensure that the DLL is in the correct location.
            if (!Packsize.Test())
            {
                // Only logged; start-up carries on so that the Init failure below reports the
                // problem too.
                Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
            }

            if (!DllCheck.Test())
            {
                Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
            }

            try
            {
                // If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the 
                // Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.

                // Once you get a Steam AppID assigned by Valve, you need to replace AppId_t.Invalid with it and
                // remove steam_appid.txt from the game depot.
                if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
                {
                    // Steam relaunches the game through its client, so this copy quits and skips
                    // the rest of Awake.
                    Application.Quit();
                    return;
                }
            }
            catch (System.DllNotFoundException e)
            {
                // We catch this exception here, as it will be the first occurrence of it.
                Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

                // Without the native library no Steam call can work, so the game quits instead of
                // running on without achievements.
                Application.Quit();
            }
        }
        // Update is called once per frame
        void Update()
        {
            if (Initialized)
            {
                // Steam only delivers its callbacks during RunCallbacks, so calling it once a
                // frame is needed for any Steam result to arrive.
                SteamAPI.RunCallbacks();
            }
        }

        void OnDestroy()
        {
            if (!Initialized)
            {
                // Skips the warning Shutdown logs when it is called before Init has succeeded.
                return;
            }

            Shutdown();
        }
        
        public void Initialize()
        {
            if (!Initialized)
            {
                // Init is only tried while not yet initialized; a failure is logged below, and
                // later calls try again.
                Initialized = SteamAPI.Init();
            }

            if (!Initialized)
            {
                Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
                return;
            }

            // The delegate is held in a field so the garbage collector cannot collect it while
            // native code still calls it; it is registered only once.
            if (m_SteamAPIWarningMessageHook == null)
            {
                // Set up our callback to receive warning messages.
                m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
                SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
            }
        }

        public void Shutdown()
        {
            if (Initialized)
            {
                SteamAPI.Shutdown();
                Initialized = false;
            }
            else
            {
                Debug.LogWarning("[Steamworks.NET] Shutdown() failed. Steamworks hasn't been initialized.", this);
            }
        }
        
        public void ShowAchievementsUI()
        {
            Debug.Log("ShowAchievementsUI is not implemented in Steam");
        }

        public void UnlockAchievementWithID(string achID)
        {
            if (Initialized)
            {
                // SetAchievement only changes the local copy; StoreStats sends it to the server.
                // Before Init succeeds, calls are ignored.
                SteamUserStats.SetAchievement(achID);
                SteamUserStats.StoreStats();
            }
        }

        public void UpdateGameProgress(float val)
        {
            Debug.Log("UpdateGameProgess is not implemented in Steam");
        }

        public void UpdateChapterSolved(int val)
        {
            Debug.Log("UpdateChapterSolved is not implemented in Steam");
        }

        public void SetPresenceString(RichPresenceEnum val)
        {
            Debug.Log("SetPresenceString is not implemented in Steam");
        }
    }
}
