/*
 * These tests check the switch between controller and mouse input. Holding any joystick button for
 * one frame switches to controller mode, and a mouse click switches back. Each switch changes the
 * cursor, the Rewired stack, the controllerMode flag of every open screen and overlay, and parts
 * of the interface state. Further tests cover the conditions that block a switch, Escape opening
 * the in-game menu with a pause, and TriggerUnpause undoing both.
 */
using System;
using RaltaVan;
using RaltaVan.Interface;
using RaltaVan.LocationScreen;
using RaltaVan.Sound;
using Rewired;
using RewiredExtension;
using UnityEngine;
using Xunit;

public class InputTests
{
    /// <summary>
    /// The button is held for exactly one frame and then released, so each call counts as a single
    /// press.
    /// </summary>
    private static void HoldAnyButton(Joystick pad)
    {
        pad.buttonHeld = true;
        World.Frames(1);
        pad.buttonHeld = false;
    }

    /// <summary>
    /// The mouse press is seen by exactly one frame.
    /// </summary>
    private static void Click()
    {
        StandIn.Press(KeyCode.Mouse0);
        World.Frames(1);
    }

    [Fact]
    public void AJoystickButtonSwitchesToController_AndAClickBackToMouse()
    {
        GameContainer game = World.InGame();
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        LSContainer location = game.ActLS;
        InterfaceManager manager = location.actInterfaceManager;
        // All four interface flags are turned on first, so the switch can be seen clearing each of
        // them.
        manager.contextMenuShows = manager.hotspotsShow = manager.tagBubbleShows = manager.changeCharacterMode = true;
        location.TouchedIA = new GameObject("door");
        location.robert.isWalking = true;

        // Connecting a joystick is not enough to switch. Only the button held during a frame
        // triggers it.
        HoldAnyButton(ReInput.controllers.ConnectJoystick());
        Assert.True(container.IsControllerVersion);
        Assert.False(Cursor.visible);
        // In controller mode the cursor is hidden and locked.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(RewiredStack.GetStack().IsActive);
        Assert.True(location.controllerMode && game.ActInterface.controllerMode && container.actStartScreen.controllerMode);
        Assert.False(manager.contextMenuShows || manager.hotspotsShow || manager.tagBubbleShows || manager.changeCharacterMode);
        Assert.Null(location.TouchedIA);
        Assert.False(location.robert.isWalking);

        location.robert.isWalking = true;
        // A walk and an item being combined are set up before clicking. Switching back to the
        // mouse drops the combination and stops the walk.
        game.ActInterface.actItemCont.combiningItem = "rope";
        Click();
        Assert.False(container.IsControllerVersion);
        Assert.True(Cursor.visible);
        Assert.False(RewiredStack.GetStack().IsActive);
        Assert.False(location.controllerMode || game.ActInterface.controllerMode || container.actStartScreen.controllerMode);
        Assert.Null(game.ActInterface.actItemCont.combiningItem);
        Assert.False(location.robert.isWalking);
    }

    [Fact]
    public void Switching_TakesTheOpenOverlaysAlong_AndLeavesTheWalk()
    {
        GameContainer game = World.InGame();
        LSContainer location = game.ActLS;
        InterfaceContainer overlays = game.ActInterface;
        // A dialog, the help screen and the settings menu are opened, so the switch can be checked
        // on each overlay's own controllerMode.
        location.DialogManager.IsDialog = true;
        overlays.actHelpScreen = new HelpScreen();
        overlays.TriggerShowSettings();
        overlays.inventoryIsUp = location.actInterfaceManager.lowerInterfaceShows = true;
        location.robert.isWalking = true;

        HoldAnyButton(ReInput.controllers.ConnectJoystick());
        Assert.True(location.DialogManager.controllerMode && overlays.actHelpScreen.controllerMode && overlays.actIngameMenuContainer.controllerMode);
        // Switching to the controller closes the inventory and the lower interface. In this test,
        // with these overlays open, Robert keeps walking.
        Assert.False(overlays.inventoryIsUp || location.actInterfaceManager.lowerInterfaceShows);
        Assert.True(location.robert.isWalking);

        overlays.inventoryIsUp = location.actInterfaceManager.lowerInterfaceShows = true;
        Click();
        Assert.False(location.DialogManager.controllerMode || overlays.actHelpScreen.controllerMode || overlays.actIngameMenuContainer.controllerMode);
        // Switching back to the mouse leaves the inventory up but closes the lower interface
        // again.
        Assert.True(overlays.inventoryIsUp);
        Assert.False(location.actInterfaceManager.lowerInterfaceShows);
        Assert.True(location.robert.isWalking);
    }

    [Fact]
    public void NoSwitch_InASequence_OverATutorial_OnAConsole_OrWithoutAJoystick()
    {
        World.InGame();
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        // No joystick is connected yet, and here a click does not take the game out of controller
        // mode.
        container.IsControllerVersion = true;
        Click();
        Assert.True(container.IsControllerVersion);
        container.IsControllerVersion = false;

        // One pad is connected and reused for every case below.
        Joystick pad = ReInput.controllers.ConnectJoystick();
        // Each guard is turned on while one button press must not switch to controller mode. It is
        // then turned off, so the next case tests only its own guard.
        foreach (Action<bool> guard in new Action<bool>[] {
            on => container.SeqModeON = on,
            on => container.actTutorialHandler.isScreenActive = on,
            on => container.IsConsoleVersion = on })
        {
            guard(true);
            HoldAnyButton(pad);
            Assert.False(container.IsControllerVersion);
            guard(false);
        }
    }

    [Fact]
    public void Escape_OpensTheIngameMenu_AndPauses()
    {
        GameContainer game = World.InGame();
        // In normal play, Escape and one frame open the in-game menu and pause the game.
        StandIn.Press(KeyCode.Escape);
        World.Frames(1);
        Assert.True(game.ActInterface.actIngameMenuContainer != null);
        Assert.True(SeldevexContainer.GetTheSeldevex().isPaused);
    }

    [Fact]
    public void Escape_DoesNothingOutsideNormalPlay()
    {
        GameContainer game = World.InGame();
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        var manager = game.ActLS.actInterfaceManager;
        // Each of these six conditions on its own stops Escape from opening the menu. The
        // loading-screen guard sets or clears a GameObject instead of a flag.
        foreach (Action<bool> guard in new Action<bool>[] {
            on => container.actTutorialHandler.isScreenActive = on,
            on => game.actLoadingScreen = on ? new GameObject("Loading") : null,
            on => container.SeqModeON = on,
            on => manager.flutenoseActive = on,
            on => manager.lowerInterfaceShows = on,
            on => game.ActInterface.dialogModeOn = on })
        {
            guard(true);
            StandIn.Press(KeyCode.Escape);
            World.Frames(1);
            Assert.True(game.ActInterface.actIngameMenuContainer == null);
            guard(false);
        }
    }

    [Fact]
    public void TriggerUnpause_ResumesTheGameAndSound_AndClosesTheMenu()
    {
        GameContainer game = World.InGame();
        SeldevexContainer container = SeldevexContainer.GetTheSeldevex();
        // Opening the settings creates the in-game menu that TriggerUnpause has to close.
        game.ActInterface.TriggerShowSettings();
        IngameMenuContainer menu = game.ActInterface.actIngameMenuContainer;
        SoundManager.GetSharedSoundManager().isPaused = true;

        container.TriggerUnpause();
        World.Frames(1);
        Assert.False(container.isPaused);
        Assert.False(SoundManager.GetSharedSoundManager().isPaused);
        // Both the interface's field and the reference held here must compare null, which means
        // the menu object was destroyed, not just detached.
        Assert.True(game.ActInterface.actIngameMenuContainer == null && menu == null);
    }
}
