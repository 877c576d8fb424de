/*
 * These tests check how SeldevexContainer starts up in a fresh run. Awake reads the settings file
 * and the saves in the data folder, sets the language, picks the mobile setup and signs in only
 * when accepted. The tests also cover the single-instance rule, the splash handing over to the
 * menu scene, a language change kept across runs, the tear-down, and the camera scale. Log lines
 * are checked through World.Log, which captures everything written to the console.
 */
using System.IO;
using RaltaVan;
using RaltaVan.Achievements;
using RaltaVan.LocationScreen;
using RaltaVan.SaveSystem;
using RaltaVan.Screen.Splash;
using RaltaVan.ValueStorage;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void Awake_ReadsSavesAndSettings_StartsInTheirLanguage_AndSignsIn()
    {
        // The settings file and an empty save file are both written before the first scene loads,
        // so Awake finds them.
        World.NewRun(new GlobalSettings { TheLanguage = "de", GooglePlayAccepted = true });
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "savegame_3.xml"), "");
        SeldevexContainer container = UnityPlayer.LoadFirstScene();

        Assert.Equal("de", container.LocalizationHandler.Language);
        Assert.IsType<MobileAchievementManager>(container.achievementManager);
        Assert.True(container.achievementManager.Initialized);
        Assert.Contains("3", container.actSaveObjectHandler.SaveFileIDs);
        Assert.Contains("Qualitysettings set to Ultra", World.Log.ToString());
        Assert.Equal("Mobile", container.Platform);
        Assert.True(container.showMobileButtons);

        // Loading the start-up scene again must not destroy the container that already exists.
        SceneManager.LoadScene("StartUp_Mobile");
        World.Frames(1);
        Assert.True(container != null);
    }

    [Fact]
    public void Awake_WithoutSettingsOrWithGooglePlayRefused_KeepsDefaults_AndDoesNotSignIn()
    {
        // With no settings file, the defaults apply: English, and no sign-in.
        SeldevexContainer container = World.Start();
        Assert.Equal("en", container.LocalizationHandler.Language);
        Assert.False(container.achievementManager.Initialized);

        // With Google Play refused, the language is still read from the settings, but sign-in is
        // skipped and a log line says so.
        container = World.Start(new GlobalSettings { TheLanguage = "de", GooglePlayAccepted = false });
        Assert.Equal("de", container.LocalizationHandler.Language);
        Assert.False(container.achievementManager.Initialized);
        Assert.Contains("Google play was not accepted", World.Log.ToString());
    }

    [Fact]
    public void SecondContainer_DestroysItself_AndLeavesTheFirstsAchievementsRunning()
    {
        SeldevexContainer first = World.Start(new GlobalSettings { GooglePlayAccepted = true });
        // A second container destroys itself within one frame. The first stays the singleton, and
        // its achievements are not shut down.
        SeldevexContainer second = new GameObject("SeldevexContainer").AddComponent<SeldevexContainer>();
        World.Frames(1);

        Assert.True(second == null);
        Assert.Same(first, SeldevexContainer.GetTheSeldevex());
        Assert.True(first.achievementManager.Initialized);
        Assert.DoesNotContain("Mobile does not need Shutdown", World.Log.ToString());
    }

    [Fact]
    public void Splash_WhenItsSecondsAreOver_GivesWayToTheMenuScene()
    {
        SeldevexContainer container = World.Start();
        SplashScreenManager splash = GameObject.FindGameObjectWithTag("SplashScreen").GetComponent<SplashScreenManager>();
        container.ShowSplashScreen();
        // Until frame 170 the menu is not up, and by frame 190 it is, with the splash object gone.
        World.Frames(170);
        Assert.True(container.actStartScreen == null);

        World.Frames(20);
        Assert.True(container.actStartScreen != null);
        Assert.True(splash == null);
        Assert.False(Input.multiTouchEnabled);
        Assert.Contains("Mobile does not need SetPresenceString", World.Log.ToString());
    }

    [Fact]
    public void SetLanguageTo_WritesTheSetting_ResetsItemScripts_AndSwitches()
    {
        SeldevexContainer container = World.Start();
        var itemScripts = GameObjectDataContainer.GetSharedDataInstance().ItemScriptHandler;
        // SetLanguageTo writes the settings file, replaces the item script handler and switches
        // the language at once.
        container.SetLanguageTo("de");

        Assert.Equal("de", SaveFileSerializer.ReadSettings().TheLanguage);
        Assert.NotSame(itemScripts, GameObjectDataContainer.GetSharedDataInstance().ItemScriptHandler);
        Assert.Equal("de", container.LocalizationHandler.Language);

        string dataPath = Application.persistentDataPath;
        // NewRun makes a new temporary folder, so the previous path is put back. The next run then
        // reads the stored "de".
        World.NewRun();
        Application.persistentDataPath = dataPath;
        Assert.Equal("de", UnityPlayer.LoadFirstScene().LocalizationHandler.Language);
    }

    [Fact]
    public void DestroySeldevexContainer_ClearsAtlasesAndGame_AndLeavesNoContainer()
    {
        SeldevexContainer container = World.Start();
        Assert.Same(container, SeldevexContainer.GetTheSeldevex());
        container.StartGame();
        // An atlas is marked as loaded, so the tear-down can be seen emptying the list.
        LSAtlasManager.GetSharedAtlasManager().loadedAtlases.Add("LS010");

        SeldevexContainer.DestroySeldevexContainer();
        World.Frames(1);

        Assert.Empty(LSAtlasManager.GetSharedAtlasManager().loadedAtlases);
        Assert.True(GameContainer.GetGC() == null);
        Assert.True(container == null);
        Assert.Null(Object.FindObjectOfType<SeldevexContainer>());
    }

    [Fact]
    public void SetCameraScale_ScalesToTheMainCamerasSize()
    {
        SeldevexContainer container = World.Start();
        // With a main camera whose orthographic size is 1080, the scale comes out at 2.0.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 1080;
        container.SetCameraScale();
        Assert.Equal(2.0f, container.cameraScale);
    }
}
