using System;
using System.IO;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.SaveSystem;
using UnityEngine;

// The game is full of singletons: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new run of the Unity player for each test, as example/Program.cs plays it, in a data folder
/// of its own, with the console's lines kept in Log.
/// </summary>
static class World
{
    public static StringWriter Log;

    /// <summary>Before the first scene: the settings file, when given, as the game wrote it.</summary>
    public static void NewRun(GlobalSettings settings = null)
    {
        StandIn.Reset();
        SeldevexContainer.theSeldevex = null;
        GlobalSettings.InitFromLoadedGS(new GlobalSettings());
        GameStates.ClearSharedGameDataInstance();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("raltavan-test").FullName;
        Console.SetOut(Log = new StringWriter());
        if (settings != null)
        {
            SaveFileSerializer.WriteSettings(settings);
        }
        UnityPlayer.RegisterScenes();
    }

    public static SeldevexContainer Start(GlobalSettings settings = null)
    {
        NewRun(settings);
        return UnityPlayer.LoadFirstScene();
    }

    /// <summary>Splash, then the menu scene, as the player sees them.</summary>
    public static SeldevexContainer AtMenu()
    {
        SeldevexContainer container = Start();
        container.ShowSplashScreen();
        Frames(200);
        return container;
    }

    /// <summary>A new game, started as the menu's button starts it.</summary>
    public static GameContainer InGame()
    {
        AtMenu().StartGame();
        return GameContainer.GetGC();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            StandIn.RunFrame();
        }
    }

    public static string[] SaveFiles()
    {
        return Directory.GetFiles(Application.persistentDataPath, "savegame_*.xml");
    }

    /// <summary>What the save holds, read as the game reads it.</summary>
    public static GameStates ReadSave(string id)
    {
        Xunit.Assert.True(new SaveObjectHandler().LoadSaveFileWithID(id));
        return GameStates.GetSharedGameDataInstance();
    }
}
