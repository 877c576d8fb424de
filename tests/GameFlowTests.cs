/*
 * These tests drive the game the way a player moves through it, starting each one from a fresh run
 * built by the World helpers. They cover starting a new game, auto-saving, loading a save file,
 * cheat jumps, returning to the menu and the credits. Saves are read back with World.ReadSave.
 * That call loads the file into the shared GameStates instance, so each read replaces the data the
 * running game holds. After BackToMainMenu, each test runs one frame before loading again or
 * asserting, because the tear-down only shows after that frame.
 */
using System;
using System.IO;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Screen;
using RaltaVan.Sound;
using UnityEngine;
using Xunit;
using Event = RaltaVan.Events.Event;

public class GameFlowTests
{
    [Fact]
    public void StartGame_OpensTheFirstLocation_AndEnteringAnotherWritesASave()
    {
        // AtMenu plays the splash and 200 frames, so the menu scene is already up when StartGame
        // is called.
        SeldevexContainer container = World.AtMenu();
        // The device is set on the container before the game starts, and the last assertion checks
        // that the new GameContainer took it over.
        container.actDevice = SeldevexContainer.DEVICE_IPAD;
        container.StartGame();
        GameContainer game = GameContainer.GetGC();
        Assert.Equal("LS010", game.ActLS.lsID);
        Assert.Equal("EN_010.10", game.ActLS.entryPointID);
        Assert.Equal(SeldevexContainer.DEVICE_IPAD, game.actDevice);

        // Entering a location writes a save. The run's data folder starts empty, so exactly one
        // savegame file must exist afterwards, and it has the id "0".
        game.LoadLSWithIDAndEntryPointID("LS020", "EN_020.10");
        Assert.Single(World.SaveFiles());
        GameStates save = World.ReadSave("0");
        Assert.Equal("LS020", save.CurrentLSID);
        // The save's date must fall within a minute of now, so it was written by this call and not
        // by an earlier run.
        Assert.True((DateTime.Now - save.SaveDate).TotalMinutes < 1);
    }

    [Fact]
    public void TriggerAutoSave_SavesRobertAndTheActiveCharacter_NotThePlaceholders()
    {
        LSContainer location = World.InGame().ActLS;
        // Robert gets a distinct position. The laura and hack objects are moved too, so a save
        // that stored them would show entries under CH_10 or CH_20.
        location.robert.x = 120;
        location.robert.y = 45;
        location.laura.x = 7;
        location.hack.x = 9;
        // An auto-save triggered on the singleton container writes save "0", which is read back on
        // the next line.
        SeldevexContainer.GetTheSeldevex().TriggerAutoSave();

        GameStates save = World.ReadSave("0");
        Assert.Equal(new Vector2(120, 45), save.CurrentRobertPos);
        Assert.False(save.PlayerPositions.ContainsKey("CH_10"));
        Assert.False(save.PlayerPositions.ContainsKey("CH_20"));
        Assert.Equal("CH_00", save.CustomDataSet["changedScreenWithChar"]);
    }

    [Fact]
    public void LoadGameWithGivenFile_OpensTheSavedLocationAtRobertsPosition_AndSavesOnEntering()
    {
        GameContainer game = World.InGame();
        game.LoadLSWithIDAndEntryPointID("LS020", "EN_020.10");
        game.ActLS.robert.x = 120;
        game.ActLS.robert.y = 45;
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        // Robert's position is auto-saved in LS020 before the game is left, so the load below has
        // a position to restore.
        container.TriggerAutoSave();
        container.BackToMainMenu();
        World.Frames(1);

        // A save holding Robert's position opens the location with no entry point and places him
        // where he was saved.
        container.LoadGameWithGivenFile("0");
        LSContainer location = GameContainer.GetGC().ActLS;
        Assert.Equal("LS020", location.lsID);
        Assert.Null(location.entryPointID);
        Assert.Equal(120, location.robert.x);
        Assert.Equal(45, location.robert.y);

        // Entering another location after a load keeps writing to the loaded save's id, not to a
        // new file.
        GameContainer.GetGC().LoadLSWithIDAndEntryPointID("LS030", "EN_030.10");
        Assert.Equal("LS030", World.ReadSave("0").CurrentLSID);
    }

    [Fact]
    public void LoadGameWithGivenFile_WithoutPosition_OpensTheEntryPoint_AndAMissingSaveStartsANewGame()
    {
        // This save comes only from entering LS030, with no TriggerAutoSave call. Loading it
        // therefore opens the location at that entry point.
        World.InGame().LoadLSWithIDAndEntryPointID("LS030", "EN_030.10");
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        container.BackToMainMenu();
        World.Frames(1);

        container.LoadGameWithGivenFile("0");
        Assert.Equal("LS030", GameContainer.GetGC().ActLS.lsID);
        Assert.Equal("EN_030.10", GameContainer.GetGC().ActLS.entryPointID);
        container.BackToMainMenu();
        World.Frames(1);

        // No save "9" exists in this run's folder, so the load falls back to a new game at the
        // first entry point.
        container.LoadGameWithGivenFile("9");
        Assert.True(container.newGame);
        Assert.Equal("EN_010.10", GameContainer.GetGC().ActLS.entryPointID);
    }

    [Fact]
    public void CheatGameWithGivenID_JumpsWithTheSongFlags_SavesOnEntering_AndTheNextLoadFollowsTheSave()
    {
        SeldevexContainer container = World.AtMenu();
        container.StartGame();
        GameContainer.GetGC().LoadLSWithIDAndEntryPointID("LS020", "EN_020.10");
        container.BackToMainMenu();
        World.Frames(1);

        // A cheat ID joins the location and entry point with '#'. Jumping to LS220 sets
        // firstDialog and all four song flags.
        container.CheatGameWithGivenID("LS220#EN_220.10");
        Assert.Equal("EN_220.10", GameContainer.GetGC().ActLS.entryPointID);
        Assert.False(container.IsLoading);
        var flags = GameStates.GetSharedGameDataInstance().CustomDataSet;
        Assert.Equal("done", flags["firstDialog"]);
        Assert.All(new[] { "windsong", "upsong", "downsong", "rotatesong" }, f => Assert.Equal("YES", flags[f]));
        container.BackToMainMenu();
        World.Frames(1);

        // LS170 gets only upsong, and downsong stays absent, so the flags set depend on the target
        // location.
        container.CheatGameWithGivenID("LS170#EN_170.10");
        flags = GameStates.GetSharedGameDataInstance().CustomDataSet;
        Assert.Equal("YES", flags["upsong"]);
        Assert.False(flags.ContainsKey("downsong"));
        GameContainer.GetGC().LoadLSWithIDAndEntryPointID("LS180", "EN_180.10");
        // Entering after a cheat writes save "1". That leaves save "0" at LS020, which the load
        // below still opens at EN_020.10.
        Assert.Equal("LS180", World.ReadSave("1").CurrentLSID);
        container.BackToMainMenu();
        World.Frames(1);

        container.LoadGameWithGivenFile("0");
        Assert.Equal("EN_020.10", GameContainer.GetGC().ActLS.entryPointID);
    }

    [Fact]
    public void BackToMainMenu_EndsTheGame_StopsSound_ClearsState_AndLoadsTheMenu()
    {
        World.InGame();
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        SoundManager sound = SoundManager.GetSharedSoundManager();
        sound.actMusic = "theme";
        sound.actAtmo = "rain";
        sound.actSFX.Add("door");
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("firstDialog", "done");
        // An empty save file is written straight into the data folder. It is found in the
        // handler's IDs after the menu returns, so the menu rescans the folder.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "savegame_5.xml"), "");
        var menu = container.actStartScreen;

        container.BackToMainMenu();
        World.Frames(1);

        // This is checked with == rather than Assert.Null, because a destroyed Unity object
        // compares equal to null only through the overloaded operator.
        Assert.True(GameContainer.GetGC() == null);
        Assert.Null(sound.actMusic);
        Assert.Null(sound.actAtmo);
        Assert.Empty(sound.actSFX);
        Assert.Empty(GameStates.GetSharedGameDataInstance().CustomDataSet);
        Assert.Contains("5", container.actSaveObjectHandler.SaveFileIDs);
        Assert.True(container.actStartScreen != null && container.actStartScreen != menu);
    }

    [Fact]
    public void Credits_EndTheGameWithoutASave_AndRollingToTheEndReturnsToTheMenu()
    {
        GameContainer game = World.InGame();
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        container.TriggerCredits();
        // The dispatched plsSaveState event is the same one a save would answer. Under credits,
        // the game still ends with no save file written.
        game.DispatchEvent(new Event("plsSaveState", false, null));
        World.Frames(1);

        Assert.True(game == null);
        Assert.True(container.actStartScreen == null);
        // Shortening the credit roll lets the 40 frames that follow reach its end, at which point
        // the menu comes back.
        GameObject.FindGameObjectWithTag("Credits").GetComponent<CreditScreen>().seconds = 0.5f;
        World.Frames(40);
        Assert.True(container.actStartScreen != null);
        Assert.Empty(World.SaveFiles());
    }

    [Fact]
    public void Credits_RolledToTheEndOfASavedGame_KeepTheFinaleInItsSave()
    {
        World.InGame().LoadLSWithIDAndEntryPointID("LS020", "EN_020.10");
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        container.StartCredits();
        World.Frames(1);
        GameObject.FindGameObjectWithTag("Credits").GetComponent<CreditScreen>().seconds = 0.5f;
        World.Frames(40);
        // Credits rolled after a saved game write wFinale as "true" into that game's save "0".
        Assert.Equal("true", World.ReadSave("0").CustomDataSet["wFinale"]);
    }

    [Fact]
    public void Credits_ATapSkipsToTheMenu_AndResetCreditsCleansUp()
    {
        SeldevexContainer container = World.AtMenu();
        container.TriggerCredits();
        World.Frames(1);
        // One tap during the credits brings back the menu without waiting for the roll to end.
        StandIn.Press(KeyCode.Mouse0);
        World.Frames(1);
        Assert.True(container.actStartScreen != null);

        container.TriggerCredits();
        World.Frames(1);
        // ResetCredits plus one frame removes every CreditScreen from the scene.
        container.ResetCredits();
        World.Frames(1);
        Assert.Null(UnityEngine.Object.FindObjectOfType<CreditScreen>());
    }
}
