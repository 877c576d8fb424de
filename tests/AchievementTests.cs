using System.Linq;
using GooglePlayGames;
using RaltaVan.Achievements;
using RaltaVan.SaveSystem;
using Steamworks;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    private static IAchievementManager Mobile()
    {
        return World.Start().achievementManager;
    }

    private static SteamAchievementManager Steam()
    {
        World.NewRun();
        return new GameObject("Steam").AddComponent<SteamAchievementManager>();
    }

    [Fact]
    public void Mobile_Initialize_SignsInAndSavesIt_OrSavesTheCancel()
    {
        IAchievementManager manager = Mobile();
        manager.Initialize();
        Assert.True(manager.Initialized);
        Assert.Contains("Got 25 achievements", World.Log.ToString());
        Assert.True(SaveFileSerializer.ReadSettings().GooglePlayAccepted);

        manager = Mobile();
        PlayGamesPlatform.PlayerCancels = true;
        manager.Initialize();
        Assert.False(manager.Initialized);
        Assert.False(SaveFileSerializer.ReadSettings().GooglePlayAccepted);
    }

    [Fact]
    public void Mobile_Unlock_ReportsTheMappedIdInFull_AndAnUnmappedOneFails()
    {
        IAchievementManager manager = Mobile();
        manager.Initialize();
        manager.UnlockAchievementWithID("Achie_07");
        manager.UnlockAchievementWithID("Achie_99");

        Social.LoadAchievements(all => Assert.Equal(100, all.Single(a => a.id == "GOOGLE_PLAY_ACHIEVEMENT_ID_07").percentCompleted));
        Assert.Contains("successfully reported achievement progress on:GOOGLE_PLAY_ACHIEVEMENT_ID_07", World.Log.ToString());
        Assert.Contains("failed to report achievement:NULL", World.Log.ToString());
    }

    [Fact]
    public void Mobile_ShowAchievementsUI_ShowsAndRechecksTheSignIn_OrOnlySignsIn()
    {
        IAchievementManager manager = Mobile();
        manager.ShowAchievementsUI();
        Assert.True(manager.Initialized);
        Assert.DoesNotContain("Achievements:", World.Log.ToString());

        GlobalSettings.GetSharedSettings().GooglePlayAccepted = false;
        SaveFileSerializer.WriteSettings(GlobalSettings.GetSharedSettings());
        manager.ShowAchievementsUI();
        Assert.Contains("Achievements:", World.Log.ToString());
        World.Frames(20);
        Assert.False(SaveFileSerializer.ReadSettings().GooglePlayAccepted);
        World.Frames(20);
        Assert.True(SaveFileSerializer.ReadSettings().GooglePlayAccepted);
    }

    [Fact]
    public void Steam_Awake_QuitsForTheRelaunchThroughSteam()
    {
        SteamAchievementManager manager = Steam();
        Assert.Contains("Application.Quit requested", World.Log.ToString());
        Assert.DoesNotContain("Error:", World.Log.ToString());
        Assert.False(manager.Initialized);
    }

    [Fact]
    public void Steam_Initialize_SetsTheHookOnce_AndCallbacksRunOnlyWhileInitialized()
    {
        SteamAchievementManager manager = Steam();
        World.Frames(2);
        Assert.Equal(0, SteamAPI.CallbacksRun);

        manager.Initialize();
        Assert.True(manager.Initialized);
        SteamAPIWarningMessageHook_t hook = SteamClient.WarningMessageHook;
        Assert.NotNull(hook);
        World.Frames(2);
        Assert.Equal(2, SteamAPI.CallbacksRun);

        manager.Shutdown();
        manager.Initialize();
        Assert.Same(hook, SteamClient.WarningMessageHook);
    }

    [Fact]
    public void Steam_Unlock_StoresTheAchievement_NotBeforeInitialize()
    {
        SteamAchievementManager manager = Steam();
        manager.UnlockAchievementWithID("Achie_01");
        Assert.Empty(SteamUserStats.Stored);

        manager.Initialize();
        manager.UnlockAchievementWithID("Achie_01");
        Assert.Contains("Achie_01", SteamUserStats.Stored);
    }

    [Fact]
    public void Steam_ShutsDownOnce_AndOnDestroyOnlyWhenInitialized()
    {
        SteamAchievementManager manager = Steam();
        manager.Initialize();
        manager.Shutdown();
        Assert.False(manager.Initialized);
        Assert.DoesNotContain("Shutdown() failed", World.Log.ToString());
        manager.Shutdown();
        Assert.Contains("Shutdown() failed", World.Log.ToString());

        manager = Steam();
        Object.Destroy(manager.gameObject);
        World.Frames(1);
        Assert.DoesNotContain("Shutdown() failed", World.Log.ToString());

        manager = Steam();
        manager.Initialize();
        Object.Destroy(manager.gameObject);
        World.Frames(1);
        Assert.False(manager.Initialized);
    }
}
