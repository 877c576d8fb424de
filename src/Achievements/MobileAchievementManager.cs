/*
 * Connects the game's achievement interface to Google Play Games through Unity's Social API. Awake
 * activates the platform so that later Social calls go to Google Play. Initialize starts sign-in,
 * and its callback sets Initialized, loads the achievements for logging and saves whether the user
 * accepted sign-in into the shared settings. Unlocks translate the game's IDs and report full
 * progress. Showing the UI needs a successful sign-in and otherwise starts a new one, and several
 * interface members only log.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System.Collections;
using RaltaVan.SaveSystem;

namespace RaltaVan.Achievements
{
    public class MobileAchievementManager : MonoBehaviour, IAchievementManager
    {
        /// <summary>
        /// Set only by the authentication callback and the private setter. It stays false until
        /// Authenticate reports success, and a later failed attempt sets it back to false.
        /// </summary>
        public bool Initialized { get; private set; }

        void Awake()
        {
            // Activate the Google Play Games platform
            Debug.Log("activate google play platform");
            // Must run before any Social call, or Social.localUser and the reporting methods would
            // not reach Google Play.
            PlayGamesPlatform.Activate();
        }

        public void Initialize()
        {
            // After a success, repeated calls do nothing. Before any result or after a failure,
            // each call starts a new Authenticate request.
            if (!Initialized)
            {
                Social.localUser.Authenticate(ProcessAuthentication);
            }
        }

        // This function gets called when Authenticate completes
        // Note that if the operation is successful, Social.localUser will contain data from the server.
        void ProcessAuthentication(bool success)
        {
            Initialized = success;
            Debug.Log("GC Login Succes:" + success);

            if (Initialized)
            {
                Debug.Log("userID:" + Social.localUser.id);
                Debug.Log("userName:" + Social.localUser.userName);

                Social.LoadAchievements(ProcessLoadedAchievements);

                // Both branches store the outcome in the shared settings and write it to disk
                // straight away, so a cancelled sign-in is remembered as well as an accepted one.
                GlobalSettings.GetSharedSettings().GooglePlayAccepted = true;
                SaveFileSerializer.WriteSettings(GlobalSettings.GetSharedSettings());
            }
            else
            {
                Debug.Log("Login did not work - maybe because user canceled!");
                GlobalSettings.GetSharedSettings().GooglePlayAccepted = false;
                SaveFileSerializer.WriteSettings(GlobalSettings.GetSharedSettings());
                Debug.Log("we save that user didn't want to sign in");
            }
        }

        /// <summary>
        /// Only logs the result. The array is not kept, so a null or empty result has no effect on
        /// later unlocks.
        /// </summary>
        void ProcessLoadedAchievements(IAchievement[] achievements)
        {
            if (achievements == null)
            {
                Debug.LogError("achievements could not be loaded and is null!");
                return;
            }
            if (achievements.Length == 0)
            {
                Debug.Log("Error: no achievements found");
            }
            else
            {
                Debug.Log("Got " + achievements.Length + " achievements");
            }
        }

        public void SetPresenceString(RichPresenceEnum val)
        {
            Debug.Log("Mobile does not need SetPresenceString");
        }

        public void Shutdown()
        {
            Debug.Log("Mobile does not need Shutdown");
        }

        public void UnlockAchievementWithID(string achID)
        {
            // An ID with no match becomes the literal string "NULL", which is still passed on to
            // ReportProgress.
            achID = TranslateAchIDToGooglePlayID(achID);
            
            // A value of 100.0 marks the achievement as fully earned. The callback only logs, and
            // achID there already holds the translated ID.
            Social.ReportProgress(achID, 100.0, (bool result) => {
                if (result)
                {
                    Debug.Log("successfully reported achievement progress on:" + achID);
                }
                else
                    Debug.Log("failed to report achievement:" + achID);
            });
        }

        public void ShowAchievementsUI()
        {
            if (Initialized)
            {
                Social.ShowAchievementsUI();
                // Half a second after the UI opens, the coroutine reads
                // Social.localUser.authenticated and saves it, so the stored flag follows the
                // sign-in state at that moment.
                StartCoroutine(CheckIfStillSignedInWithDelay(.5f));
            }
            else
            {
                // When not signed in, this call only starts sign-in. The UI does not open on this
                // call even if that sign-in succeeds.
                Initialize();
            }
        }

        public IEnumerator CheckIfStillSignedInWithDelay(float delay)
        {
            Debug.Log("Check for login in " + delay + " seconds");
            yield return new WaitForSeconds(delay);
            Debug.Log("now checking ....");

            // Only GooglePlayAccepted is updated here. Initialized keeps its earlier value even if
            // the user is no longer authenticated.
            GlobalSettings.GetSharedSettings().GooglePlayAccepted = Social.localUser.authenticated;
            Debug.Log("User is logged in =>" + Social.localUser.authenticated);
            SaveFileSerializer.WriteSettings(GlobalSettings.GetSharedSettings());
        }
        public void UpdateChapterSolved(int val)
        {
            Debug.Log("Mobile does not need UpdateChapterSolved");
        }

        public void UpdateGameProgress(float val)
        {
            Debug.Log("Mobile does not need UpdateGameProgress");
        }
        
        /// <summary>
        /// Matches the game's achievement keys exactly and case-sensitively, for example "Achie_07"
        /// returns its seventh platform ID.
        /// </summary>
        private string TranslateAchIDToGooglePlayID(string achID)
        {
            switch (achID)
            {
                case "Achie_01":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_01";
                case "Achie_02":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_02";
                case "Achie_03":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_03";
                case "Achie_04":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_04";
                case "Achie_05":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_05";
                case "Achie_06":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_06";
                case "Achie_07":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_07";
                case "Achie_08":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_08";
                case "Achie_09":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_09";
                case "Achie_10":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_10";
                case "Achie_11":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_11";
                case "Achie_12":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_12";
                case "Achie_13":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_13";
                case "Achie_14":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_14";
                case "Achie_15":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_15";
                case "Achie_16":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_16";
                case "Achie_17":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_17";
                case "Achie_18":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_18";
                case "Achie_19":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_19";
                case "Achie_20":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_20";
                case "Achie_21":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_21";
                case "Achie_22":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_22";
                case "Achie_23":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_23";
                case "Achie_24":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_24";
                case "Achie_25":
                    return "GOOGLE_PLAY_ACHIEVEMENT_ID_25";
                default:
                    return "NULL";
            }
        }
    }
}
