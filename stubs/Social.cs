// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and the Google
// Play Games plug-in (GooglePlayGames), a sign-in service that can't be had here. The player signs in
// at once unless a test's own call makes them cancel; the console holds the achievements
// GOOGLE_PLAY_ACHIEVEMENT_ID_01 to _25, and progress is kept only while the player runs.
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }

    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        private static PlayGamesPlatform instance;

        /// <summary>Stand-in only: a test sets this to make the player cancel the sign-in.</summary>
        public static bool PlayerCancels;

        private readonly Achievement[] achievements = Enumerable.Range(1, 25).Select(i => new Achievement { id = "GOOGLE_PLAY_ACHIEVEMENT_ID_" + i.ToString("00") }).ToArray();

        public string id { get; private set; }
        public string userName { get; private set; }
        public bool authenticated { get; private set; }
        public ILocalUser localUser { get { return this; } }

        public static PlayGamesPlatform Activate()
        {
            instance = instance ?? new PlayGamesPlatform();
            UnityEngine.Social.Active = instance;
            return instance;
        }

        internal static void ResetStandIn()
        {
            instance = null;
            PlayerCancels = false;
            UnityEngine.Social.Active = null;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !PlayerCancels;
            id = authenticated ? "player-0001" : null;
            userName = authenticated ? "Player" : null;
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement tAchievement = achievements.FirstOrDefault(a => a.id == achievementID);
            if (authenticated && tAchievement != null)
            {
                tAchievement.percentCompleted = Math.Max(tAchievement.percentCompleted, progress);
            }
            callback(authenticated && tAchievement != null);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) { callback(achievements.ToArray<IAchievement>()); }

        public void ShowAchievementsUI()
        {
            UnityEngine.Debug.Log("Achievements: " + string.Join(", ", achievements.Select(a => a.id + " " + a.percentCompleted + "%")));
        }
    }
}
