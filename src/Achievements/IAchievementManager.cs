namespace RaltaVan.Achievements
{
    /// <summary>
    /// What the game asks of a platform's achievement service.
    /// </summary>
    public interface IAchievementManager
    {
        bool Initialized { get; }
        void Initialize();
        void Shutdown();
        void SetPresenceString(RichPresenceEnum val);
        void UnlockAchievementWithID(string achID);
        void ShowAchievementsUI();
        void UpdateChapterSolved(int val);
        void UpdateGameProgress(float val);
    }

    public enum RichPresenceEnum
    {
        startup
    }
}
