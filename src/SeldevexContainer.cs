/*
 * Acts as the persistent root object that runs the app's top-level flow. It starts the splash
 * screen, loads the start-up scene, creates a GameContainer for a new, loaded or cheat-started
 * game, and later tears it down for the credits or the main menu. It keeps one static instance,
 * guarded in Awake and found or built by GetTheSeldevex. Each frame, LateUpdate switches between
 * controller and mouse mode from whichever device was used last, and opens the in-game menu on
 * Escape. Saving goes through SaveObjectHandler, triggered by the container's plsSaveState event
 * or an autosave, and persistent flags are written to GameStates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RaltaVan.Characters.Player;
using RaltaVan.Achievements;
using RaltaVan.ValueStorage;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Localization;
using RaltaVan.SaveSystem;
using RaltaVan.Screen;
using RaltaVan.Sound;
using RaltaVan.Interface;
using RaltaVan.Starling;
using Rewired;
using RewiredExtension;
using UnityEngine;
using UnityEngine.SceneManagement;
using RaltaVan.Screen.Splash;
using RaltaVan.MoviePlayer;
using RaltaVan.Screen.StartScreen;
using RaltaVan.FeedbackSystem;
using RaltaVan.SeldevexObject;
using Random = System.Random;
using Event = RaltaVan.Events.Event;

namespace RaltaVan
{
	public class SeldevexContainer : SeldevexSprite
	{
		public const int DEVICE_IPAD = 3;
		public const int DEVICE_RETINA = 2;
		public const int DEVICE_IPHONE = 1;
		public const int DEVICE_4INCH = 4;

		/// <summary>
		/// An integer 3 divided by the float 1.6f uses float division, so the starting value is
		/// 1.875.
		/// </summary>
		public float DeviceMultiplier = 3 / 1.6f;
		public float MobileUIScaling = 2;
		public string Platform;
		public int actDevice;

		private GameContainer actGameContainer;

		public MoviePlayer.MoviePlayer moviePlayer;
		public Juggler juggler;

		private float orientationRotation;
		private SplashScreenManager actSplashScreenManager;

		public StartScreenContainer actStartScreen;
		public SaveObjectHandler actSaveObjectHandler;

		public bool prototype;

		public bool newGame;
		public bool loading;
		public bool isPaused;

		public float cameraScale = 1.0f;

		public bool enSwitch;

		private static float originalCameraSize = 540;

		/// <summary>
		/// Static instance that every other method reaches through GetTheSeldevex. Awake sets it
		/// and DestroySeldevexContainer clears it.
		/// </summary>
		public static SeldevexContainer theSeldevex ;

		private TutorialHandler _actTutorialHandler;

		public LocalizationHandler LocalizationHandler { get; private set; }

		/// <summary>
		/// Creates the handler on first read by adding a TutorialHandler component to this object.
		/// Code that must not create one, such as LateUpdate, reads _actTutorialHandler instead.
		/// </summary>
		public TutorialHandler actTutorialHandler
		{
			get
			{
				if (_actTutorialHandler == null)
				{
					_actTutorialHandler = gameObject.AddComponent<TutorialHandler>();
				}
				return _actTutorialHandler;
			}
		}

		public IAchievementManager achievementManager;

		private SeldevexSprite gameLayer;
		private SeldevexSprite menuLayer;
		private SeldevexSprite tutorialLayer;
		private CreditScreen creditLayer;
		private SeldevexSprite infoLayer;

		public bool movieHidden;

		public bool SeqModeON;

		public bool IsConsoleVersion { get; set; }
		public bool IsControllerVersion { get; set; }

		public bool IsXBox { get; set; }

		public bool IsMobile { get; set; }

		private bool inGame;

		private SeldevexContainer()
		{

		}

		public bool IsLoading;
		private SavingIcon actSaveAnim;
		public bool IsSteam;
		public bool IsPolishVersion;

		[SerializeField]
		private GameObject _loadingScreenPrefab;

		[SerializeField]
		private GameObject _saveIconPrefab;

		public bool showMobileButtons { get; set; }

		private bool cheating;
		private string cheatLS;
		private string cheatEntryPoint;

		private bool showingCredits;

		public bool inDebugConsoleVersion;
		public bool inDebugXboxVersion;
		public bool InDebugMobileVersion;
		public bool DebugIntroOutro;

		private Dictionary<string, string> menuLocalization;
		private Dictionary<string, string> saveslotLocalization;

		[SerializeField]
		private GameObject chartBoostPrefab;

		public void InitFonts()
		{
			Debug.LogError("InitFonts Not Implemented Yet!");
		}

		/// <summary>
		/// Returns the cached instance, or else one already in the scene, or else a new one built
		/// from the prefab. Instantiating the prefab runs Awake, which registers the new object, so
		/// both paths end with the same instance in theSeldevex.
		/// </summary>
		public static SeldevexContainer GetTheSeldevex()
		{
			if (theSeldevex == null)
			{
				theSeldevex = FindObjectOfType<SeldevexContainer>() ?? CreateSeldevexContainer();
			}
			return theSeldevex;
		}

		/// <summary>
		/// Loads the prefab from Resources under "Prefabs/SeldevexContainer". If that prefab is not
		/// found, the cast gives null and GetComponent throws.
		/// </summary>
		private static SeldevexContainer CreateSeldevexContainer()
		{
			var go = Instantiate(Resources.Load("Prefabs/SeldevexContainer", typeof(GameObject))) as GameObject;
			return go.GetComponent<SeldevexContainer>();
		}

		/// <summary>
		/// Shutdown order: clear the shared atlas manager, destroy any GameContainer, then destroy
		/// this object and null the static. Destroy is deferred, so OnDestroy runs with theSeldevex
		/// already null and still shuts down achievements.
		/// </summary>
		public static void DestroySeldevexContainer()
		{
			Debug.LogError("Destroy SeldevexContainer");

			if (theSeldevex == null)
			{
				Debug.LogError("SeldevexContainer was NULL - shouldn't be at this point!");
				return;
			}

			if (LSAtlasManager.GetSharedAtlasManager() != null)
			{
				Debug.LogError("LSAtlasManager was NOT null, clear!");
				LSAtlasManager.GetSharedAtlasManager().ClearAtlasMgr();
			}
			if (GameContainer.GetGC() != null)
			{
				Debug.LogError("GC was not null!");
				Destroy(GameContainer.GetGC().gameObject);
			}

			Destroy(theSeldevex.gameObject);
			theSeldevex = null;
		}

		private void InitSaveFilesHandler()
		{
			actSaveObjectHandler = new SaveObjectHandler();
			actSaveObjectHandler.LoadSaveFiles();
		}

		/// <summary>
		/// InitMenu runs once the splash manager raises splashScreenFinished. The splash object
		/// must carry the "SplashScreen" tag, or FindGameObjectWithTag returns null and this
		/// throws.
		/// </summary>
		public void ShowSplashScreen()
		{
			if(IsConsoleVersion)
			{
				Cursor.visible = false;
				Cursor.lockState = CursorLockMode.Locked;
			}

			actSplashScreenManager = GameObject.FindGameObjectWithTag("SplashScreen").GetComponent<SplashScreenManager>();
			actSplashScreenManager.AddEventListener<SplashScreenEvent>("splashScreenFinished", InitMenu);
			actSplashScreenManager.StartSplashScreen();
		}

		/// <summary>
		/// Scales relative to originalCameraSize. For example, an orthographic size of 270 gives
		/// 270 / 540 = 0.5.
		/// </summary>
		public void SetCameraScale()
		{
			float camSize = Camera.main.orthographicSize;
			cameraScale = camSize / originalCameraSize;
		}

		/// <summary>
		/// Unsubscribes before disposing the splash manager so it keeps no reference back to this
		/// handler. It then loads the start-up scene with multi-touch off.
		/// </summary>
		private void InitMenu(SplashScreenEvent gEvent)
		{
			actSplashScreenManager.RemoveListener<SplashScreenEvent>("splashScreenFinished", InitMenu);
			actSplashScreenManager.Dispose();
			actSplashScreenManager = null;
			StartTutorialHandler(string.Empty);


			SceneManager.LoadScene("StartUp_Mobile");

			Input.multiTouchEnabled = false;

			achievementManager.SetPresenceString(RichPresenceEnum.startup);

		}

		private void InitTouchPosBox()
		{
			Debug.LogWarning("InitTouchPosBox Not Implemented Yet!");
		}

		public void StartTutorialHandler(string gString)
		{
			Debug.LogWarning("StartTutorialHandler Not Implemented Yet!");
		}

		private void CleanupMenu()
		{
			Debug.LogWarning("CleanupMenu Not Implemented Yet!");
		}

		/// <summary>
		/// The debug console flag forces console and controller mode before the container exists.
		/// The plsSaveState listener lets the game ask for a save through RcvRequestSaveEvent.
		/// </summary>
		public void StartGame()
		{
			if (inDebugConsoleVersion)
			{
				IsConsoleVersion = true;
				IsControllerVersion = true;
			}
			CleanupMenu();
			newGame = true;
			inGame = true;
			// Passing false as the last argument builds the container for a fresh game, in
			// contrast to the true used by the load and cheat paths.
			actGameContainer = GameContainer.CreateAndAddGameContainer(new GameObject("GameContainer"), _loadingScreenPrefab, false);
			actGameContainer.CompleteHandler();
			actGameContainer.SetDevice(actDevice);

			actGameContainer.AddEventListener<Event>("plsSaveState", RcvRequestSaveEvent);
		}

		/// <summary>
		/// Skipped entirely on console builds. Otherwise a digital button on any connected joystick
		/// switches to controller mode, and a left or right mouse click switches back, but the
		/// click is only checked while at least one joystick is connected.
		/// </summary>
		void LateUpdate()
		{
			if (IsConsoleVersion)
			{
				return;
			}

			if (ReInput.controllers.joystickCount > 0)
			{
				foreach (var joystick in ReInput.controllers.Joysticks)
				{
					// Call GetAnyButton to check only non-analog buttons.
					// Use GetAnyButtonDown to check all buttons including analogs.
					if (!IsControllerVersion && joystick.GetAnyButton())
					{
						ActivateController();
					}
				}

				if (IsControllerVersion &&
					(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)))
				{
					ActivateMouse();
				}
			}

			// Escape opens the in-game menu only in mouse mode. There must be a location screen,
			// no loading screen, no sequence mode, no flute-nose interface, no lower interface and
			// no active tutorial screen.
			if (!IsControllerVersion)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					if (_actTutorialHandler == null || !_actTutorialHandler.isScreenActive)
					{
						var gameContainer = GameContainer.GetGC();
						if (gameContainer != null && gameContainer.ActLS != null)
						{
							if (gameContainer.actLoadingScreen == null &&
								!SeqModeON &&
								!gameContainer.ActLS.actInterfaceManager.flutenoseActive &&
								!gameContainer.ActLS.actInterfaceManager.lowerInterfaceShows &&
								(_actTutorialHandler == null || !_actTutorialHandler.isScreenActive))
							{
								OpenIngameMenu();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens settings only when no in-game menu is already up and no dialog is running, so
		/// repeated Escape presses don't stack menus.
		/// </summary>
		private void OpenIngameMenu()
		{
			GameContainer gameContainer = GameContainer.GetGC();
			InterfaceContainer interfaceContainer = gameContainer.ActInterface;
			if (interfaceContainer != null &&
				interfaceContainer.actIngameMenuContainer == null &&
				!interfaceContainer.dialogModeOn)
			{
				interfaceContainer.TriggerShowSettings();
			}
		}

		/// <summary>
		/// Switches all input handling to the controller. It returns early during sequence mode or
		/// while a tutorial screen is active. Reading actTutorialHandler here creates the handler
		/// if none exists yet.
		/// </summary>
		private void ActivateController()
		{
			if (SeqModeON || actTutorialHandler.isScreenActive)
			{
				return;
			}
			IsControllerVersion = true;
			// Activate is an IEnumerator, so it has to run as a coroutine to finish.
			StartCoroutine(RewiredStack.GetStack().Activate());

			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;

			// The cleanup below needs a location screen. From the start screen, only the menu
			// refresh at the end runs.
			var gameContainer = GameContainer.GetGC();
			if (gameContainer != null && gameContainer.ActLS != null)
			{
				gameContainer.ActLS.ToggleController();
				var interfaceManager = gameContainer.ActLS.actInterfaceManager;
				interfaceManager.touching = false;
				// Clears state that only makes sense with a pointer: touch flag, context menu,
				// character-change mode, hotspots and tag bubble. Then the interface is redrawn
				// for controller layout.
				interfaceManager.RemoveActCM();

				if (GameContainer.GetGC().ActLS.actInterfaceManager.changeCharacterMode)
				{
					GameContainer.GetGC().ActLS.actInterfaceManager.StopCharacterChange();
				}

				if (
					gameContainer.ActInterface.inventoryIsUp &&
					!SeqModeON
				)
				{
					interfaceManager.HideLowerInterface();
				}

				interfaceManager.RemoveAllHotspots();
				interfaceManager.RemoveActTagBubble();
				interfaceManager.InterfaceExtension.HideAllHotspots();

				gameContainer.ActInterface.UpdateInterface();

				if (gameContainer.ActLS.actInterfaceManager.flutenoseActive)
				{
					gameContainer.ActInterface.HideFluteNoseInterface(false);
				}

				if (gameContainer.ActLS.DialogManager.IsDialog)
				{
					gameContainer.ActLS.DialogManager.EnableController();
				}

				if (gameContainer.ActInterface.actIngameMenuContainer)
				{
					gameContainer.ActInterface.actIngameMenuContainer.UpdateMenu();
				}

				if (gameContainer.ActInterface.actHelpScreen != null)
				{
					gameContainer.ActInterface.actHelpScreen.InitUI();
					gameContainer.ActInterface.actHelpScreen.UpdateUI();
				}

				gameContainer.ActLS.TouchedIA = null;
				// The player's walk is cancelled only when no dialog, menu, flute-nose interface,
				// help screen or inventory is open and the player is not walking to another
				// location.
				if (!gameContainer.ActLS.DialogManager.IsDialog &&
					!gameContainer.ActInterface.actIngameMenuContainer &&
					!gameContainer.ActLS.actInterfaceManager.flutenoseActive &&
					gameContainer.ActInterface.actHelpScreen == null &&
					!gameContainer.ActInterface.inventoryIsUp &&
					!gameContainer.ActLS.isWalkingToLocation)
				{
					gameContainer.ActLS.CancelPlayerWalk();
				}
			}

			if (actStartScreen != null)
			{
				actStartScreen.UpdateMenu();
			}
		}

		/// <summary>
		/// Mirror of ActivateController for mouse mode. It shows and unlocks the cursor,
		/// deactivates the Rewired stack, ends any item combination and stops the player when
		/// nothing modal is open.
		/// </summary>
		private void ActivateMouse()
		{
			if (SeqModeON || actTutorialHandler.isScreenActive)
			{
				return;
			}
			IsControllerVersion = false;
			RewiredStack.GetStack().Deactivate();

			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;

			var gameContainer = GameContainer.GetGC();
			if (gameContainer != null && gameContainer.ActLS != null)
			{
				gameContainer.ActLS.ToggleController();
				gameContainer.ActLS.actInterfaceManager.RemoveActCM();

				gameContainer.ActLS.actInterfaceManager.RemoveAllHotspots();
				gameContainer.ActLS.actInterfaceManager.InterfaceExtension.HideAllHotspots();

				if (GameContainer.GetGC().ActLS.actInterfaceManager.changeCharacterMode)
				{
					GameContainer.GetGC().ActLS.actInterfaceManager.StopCharacterChange();
				}

				gameContainer.ActInterface.UpdateInterface();

				if (gameContainer.ActLS.DialogManager.IsDialog)
				{
					gameContainer.ActLS.DialogManager.EnableMouse();
				}

				if (gameContainer.ActInterface.actIngameMenuContainer)
				{
					gameContainer.ActInterface.actIngameMenuContainer.UpdateMenu();
				}

				if (gameContainer.ActLS.actInterfaceManager.flutenoseActive)
				{
					gameContainer.ActInterface.HideFluteNoseInterface(false);
				}

				if (gameContainer.ActInterface.actHelpScreen != null)
				{
					gameContainer.ActInterface.actHelpScreen.UpdateUI();
				}

				gameContainer.ActLS.TouchedIA = null;
				gameContainer.ActInterface.actItemCont.EndCombination();

				if (
					gameContainer.ActInterface.inventoryIsUp &&
					!SeqModeON
				)
				{
					gameContainer.ActLS.actInterfaceManager.HideLowerInterfaceForInventory();
				}

				if (!gameContainer.ActLS.DialogManager.IsDialog &&
					!gameContainer.ActInterface.actIngameMenuContainer &&
					!gameContainer.ActLS.actInterfaceManager.flutenoseActive &&
					gameContainer.ActInterface.actHelpScreen == null &&
					!gameContainer.ActInterface.inventoryIsUp)
				{
					gameContainer.ActLS.actPlayer.StandStill();
				}
			}

			if (actStartScreen != null)
			{
				actStartScreen.UpdateMenu();
			}
		}

		/// <summary>
		/// Destroys the running game, stops all sound effects, ambience and music, then reloads the
		/// start-up scene through ResetMainMenuAndStates.
		/// </summary>
		public void BackToMainMenu()
		{
			if (GameContainer.GetGC() != null)
			{
				Destroy(GameContainer.GetGC().gameObject);
			}
			SoundManager.GetSharedSoundManager().StopAllSFX();

			SoundManager.GetSharedSoundManager().StopAtmo();
			SoundManager.GetSharedSoundManager().StopMusic();

			ResetMainMenuAndStates();
		}

		public void RcvChangeToDEEvent(MenuEvent gEvent)
		{

		}

		public void RcvChangeToENEvent(MenuEvent gEvent)
		{

		}

		private void RcvChangeToPLEvent(MenuEvent gEvent)
		{
			Debug.LogError("RcvChangeToPLEvent Not Implemented Yet!");
		}

		/// <summary>
		/// If the save slot cannot be loaded, this falls back to StartGame. On success, OnGCLoaded
		/// places the player once the container raises engineReady.
		/// </summary>
		public void LoadGameWithGivenFile(string gFileID)
		{
			loading = actSaveObjectHandler.LoadSaveFileWithID(gFileID);

			if (!loading)
			{
				StartGame();
				return;
			}

			inGame = true;

			actGameContainer = GameContainer.CreateAndAddGameContainer(new GameObject("GameContainer"), _loadingScreenPrefab, loading);
			// The engineReady listener is registered before CompleteHandler is called, so the
			// event still reaches OnGCLoaded if it is raised during that call.
			actGameContainer.AddEventListener<Event>("engineReady", OnGCLoaded);
			actGameContainer.CompleteHandler();
			actGameContainer.AddEventListener<Event>("plsSaveState", RcvRequestSaveEvent);
		}

		/// <summary>
		/// Expects "screen#entry". For example, "LS170#EN_170.10" gives cheatLS "LS170" and
		/// cheatEntryPoint "EN_170.10". A code without '#' makes split[1] throw
		/// IndexOutOfRangeException.
		/// </summary>
		public void CheatGameWithGivenID(string cheatCode)
		{
			var split = cheatCode.Split('#');
			cheatLS = split[0];
			cheatEntryPoint = split[1];
			cheating = true;
			inGame = true;
			IsLoading = true;

			actGameContainer = GameContainer.CreateAndAddGameContainer(new GameObject("GameContainer"), _loadingScreenPrefab, true);
			actGameContainer.AddEventListener<Event>("engineReady", OnGCLoaded);
			actGameContainer.CompleteHandler();
			actGameContainer.AddEventListener<Event>("plsSaveState", RcvRequestSaveEvent);
		}

		private void OnGCLoadedFlute(Event gEvent)
		{
			Debug.LogError("OnGCLoadedFlute Not Implemented Yet!");
		}

		/// <summary>
		/// Runs once per container, since it removes itself. The cheat path starts at the given
		/// entry point and presets the flags that screen depends on. The load path restores the
		/// saved position.
		/// </summary>
		private void OnGCLoaded(Event gEvent)
		{
			Debug.Log("i got the complete!");
		
			IsLoading = false;

			CleanupMenu();

			actGameContainer.RemoveListener<Event>("engineReady", OnGCLoaded);

			if (cheating)
			{
				actGameContainer.LoadLSWithIDAndEntryPointID(cheatLS, cheatEntryPoint);
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("firstDialog", "done");
				cheating = false;
				// Song flags are preset only for these two screens: LS170 gets two flags and LS220
				// gets four. Any other cheat screen gets only firstDialog.
				switch (cheatLS)
				{
					case "LS170":
						GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("windsong", "YES");
						GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("upsong", "YES");
						break;
					case "LS220":
						GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("windsong", "YES");
						GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("upsong", "YES");
						GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("downsong", "YES");
						GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("rotatesong", "YES");
						break;
				}
			}
			else
			{
				Vector2 currentRobertPos = GameStates.GetSharedGameDataInstance().CurrentRobertPos;
				string lsID = GameStates.GetSharedGameDataInstance().CurrentLSID;
				// A zero position means none was saved, so the default entry point is built from
				// the screen ID. For example, "LS120" loses its first two characters to give
				// "EN_120.10".
				if (currentRobertPos == Vector2.zero)
				{					
					actGameContainer.LoadLSWithIDAndEntryPointID(lsID, "EN_" + lsID.Remove(0, 2) + ".10");
				}
				else
				{									
					actGameContainer.LoadLSWithIDAndLastPoint(lsID, currentRobertPos);
				}
			}

			actGameContainer.SetDevice(actDevice);
		}

		public void RcvRequestSaveEvent(Event gEvent)
		{
			PerformSave();
		}
		
		/// <summary>
		/// Stores the positions of robert (CH_00), laura (CH_10) and hack (CH_20) before saving.
		/// Placeholder sprites are skipped, and laura also skips EmptyLauraSprite. GetType is an
		/// exact match, so subclasses of the placeholders are still saved.
		/// </summary>
		public void TriggerAutoSave()
		{
			var lScreen = GameContainer.GetGC().ActLS;
			if (lScreen.robert != null && lScreen.robert.GetType() != typeof(EmptyPlayerSprite))
			{
				var pos = new Vector2(lScreen.robert.x, lScreen.robert.y);
				GameStates.GetSharedGameDataInstance().UpdateCurrentPlayerPos(pos, "CH_00");
			}
			if (lScreen.laura != null && lScreen.laura.GetType() != typeof(EmptyPlayerSprite) && lScreen.laura.GetType() != typeof(EmptyLauraSprite))
			{
				var pos = new Vector2(lScreen.laura.x, lScreen.laura.y);
				GameStates.GetSharedGameDataInstance().UpdateCurrentPlayerPos(pos, "CH_10");
			}
			if (lScreen.hack != null && lScreen.hack.GetType() != typeof(EmptyPlayerSprite))
			{
				var pos = new Vector2(lScreen.hack.x, lScreen.hack.y);
				GameStates.GetSharedGameDataInstance().UpdateCurrentPlayerPos(pos, "CH_20");
			}

			// Records which character was active, by objectID, under changedScreenWithChar.
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("changedScreenWithChar", lScreen.actPlayer.objectID);
			PerformSave();
		}

		private void PerformSave()
		{
			actSaveObjectHandler.SaveStates();
		}

		public void SetTouchable(bool gVal)
		{
			Debug.LogWarning("SetTouchable Not Implemented Yet!");
		}

		/// <summary>
		/// Persists the new language in the settings file first. It then resets the item script
		/// handler before the localization handler switches, so item scripts are rebuilt for the
		/// new language.
		/// </summary>
		public void SetLanguageTo(string gLang)
		{
			GlobalSettings.GetSharedSettings().TheLanguage = gLang;
			SaveFileSerializer.WriteSettings(GlobalSettings.GetSharedSettings());

			GameObjectDataContainer.GetSharedDataInstance().ResetItemScriptHandler();
			LocalizationHandler.ChangeLanguage(gLang);
		}

		/// <summary>
		/// Goes through GetTheSeldevex rather than this object, so the shared instance is unpaused.
		/// The menu close is skipped when no interface exists.
		/// </summary>
		public void TriggerUnpause()
		{
			GetTheSeldevex().isPaused = false;
			SoundManager.GetSharedSoundManager().ResumeEverything();
			if (GameContainer.GetGC().ActInterface != null)
			{
				GameContainer.GetGC().ActInterface.TriggerCloseIngameMenu();
			}
		}
		
		void OnApplicationFocus( bool focus )
		{
			HandleLostFocus(focus);
		}

		public void HandleLostFocus(bool gFocus)
		{
		}

		/// <summary>
		/// Polls once per frame, at end of frame, until the GameContainer has no loading screen,
		/// then forwards the focus state.
		/// </summary>
		private IEnumerator WaitToHandleFocus(bool gFocus)
		{
			while (GameContainer.GetGC().actLoadingScreen != null)
			{
				Debug.Log("wait to handle Focus");
				yield return new WaitForEndOfFrame();
			}
			HandleLostFocus(gFocus);
		}
		
		private void HandlePauseMinimize()
		{
			Debug.LogError("HandlePauseMinimize Not Implemented Yet!");
		}

		public void HandleEscKey(bool force = false)
		{
			Debug.LogError("HandleEscKey Not Implemented Yet!");
		}

		public void ShowMovieView()
		{
			Debug.LogError("ShowMovieView Not Implemented Yet!");
		}

		public void TriggerCredits()
		{
			CleanupMenu();
			inGame = true;
			StartCredits();
		}

		/// <summary>
		/// Detaches the save listener and destroys any running game before loading the credits
		/// scene. The showingCredits flag tells OnLevelWasLoaded to hook up the credit screen.
		/// </summary>
		public void StartCredits()
		{
			newGame = false;

			showingCredits = true;
			if (actGameContainer != null)
			{
				actGameContainer.RemoveListener<Event>("plsSaveState", RcvRequestSaveEvent);
				Destroy(actGameContainer.gameObject);
				actGameContainer = null;
			}
			
			SceneManager.LoadScene("Credits_Mobile");
		}

		/// <summary>
		/// Only acts after StartCredits. The credits scene must contain an object tagged "Credits"
		/// with a CreditScreen component.
		/// </summary>
		void OnLevelWasLoaded(int n)
		{
			if (showingCredits)
			{
				creditLayer = GameObject.FindGameObjectWithTag("Credits").GetComponent<CreditScreen>();
				creditLayer.AddEventListener<Event>(CreditScreen.CREDIT_REACHED_END, CreditsReachedEnd);
				creditLayer.AddEventListener<Event>(CreditScreen.CREDITS_SKIPPED, CreditsSkipped);
			}
		}

		private void CreditsReachedEnd(Event gEvent)
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("wFinale", "true");
			// The reset below clears GameStates, so a game with a save keeps the flag in it first;
			// credits opened from the menu have no game to save.
			if (GameStates.GetSharedGameDataInstance().SaveDate != default(DateTime))
			{
				PerformSave();
			}
			CleanUpCredits();
			ResetMainMenuAndStates();
		}

		/// <summary>
		/// Guarded by showingCredits, so a second call after cleanup does nothing instead of
		/// touching a null creditLayer.
		/// </summary>
		private void CleanUpCredits()
		{
			if (showingCredits)
			{
				creditLayer.RemoveListener<Event>(CreditScreen.CREDIT_REACHED_END, CreditsReachedEnd);
				creditLayer.RemoveListener<Event>(CreditScreen.CREDITS_SKIPPED, CreditsSkipped);
				creditLayer.Dispose();
				creditLayer = null;
				showingCredits = false;
			}
		}

		/// <summary>
		/// Skipping leaves wFinale unset and saves nothing, unlike CreditsReachedEnd.
		/// </summary>
		private void CreditsSkipped(Event gEvent)
		{
			Debug.Log("rcvd skip credits");
			CleanUpCredits();
			ResetMainMenuAndStates();
		}

		public void ResetCredits()
		{
			if (showingCredits)
			{
				CleanUpCredits();
			}
		}

		/// <summary>
		/// Places the icon at this object's x and y, with z set to the main camera's near clip
		/// distance.
		/// </summary>
		public void ShowSaveAnim()
		{
			if (_saveIconPrefab != null) {
				GameObject saveAnimObj = GameObject.Instantiate(_saveIconPrefab);
				saveAnimObj.transform.position = new Vector3 (transform.position.x, transform.position.y,Camera.main.nearClipPlane);
			}
		}

		/// <summary>
		/// Rebuilds the save handler so the slot list reflects any save just written, then clears
		/// GameStates and reloads the start-up scene.
		/// </summary>
		private void ResetMainMenuAndStates()
		{
			actSaveObjectHandler = new SaveObjectHandler();
			actSaveObjectHandler.LoadSaveFiles();
			inGame = false;
			GameStates.ClearSharedGameDataInstance();

			// Fade In for next screen if still fading
			try
			{
				if(GameContainer.GetGC() != null && GameContainer.GetGC().ActLS != null && GameContainer.GetGC().ActLS.actInterfaceManager != null)
				{
					var canvasGroup = GameContainer.GetGC().ActLS.actInterfaceManager.ScreenHider;
					if (canvasGroup != null)
					{
						canvasGroup.gameObject.SetActive(true);
						canvasGroup.alpha = 1; 
					}
				}

			}catch(Exception e){
				Debug.LogError("tried to get screenHider but we catched an exception!");			
				Debug.LogError("e:" + e.Message);
			}

			SceneManager.LoadScene("StartUp_Mobile");
		}

		protected void Awake()
		{
			// Singleton guard. The first instance becomes theSeldevex and survives scene loads;
			// any later copy, for example from the prefab in a reloaded scene, destroys itself
			// before initialising anything.
			if (theSeldevex == null)
			{
				theSeldevex = this;
				// Save files load before settings are read, and settings before the localization
				// handler, which starts in the settings' language.
				InitSaveFilesHandler();
				if (SaveFileSerializer.SettingsFileExists())
				{
					GlobalSettings.InitFromLoadedGS(SaveFileSerializer.ReadSettings());
				}
				SetQualitySettings();
				LocalizationHandler = new LocalizationHandler();
				LocalizationHandler.Init(GlobalSettings.GetSharedSettings().TheLanguage);


				Platform = "Mobile";
				IsMobile = true;
				showMobileButtons = true;
				IsControllerVersion = false;

				achievementManager = gameObject.AddComponent<MobileAchievementManager>();

				//only do google play login if the user has accepted to do so
				if(GlobalSettings.GetSharedSettings().GooglePlayAccepted)
				{
					achievementManager.Initialize();
				}else{
					Debug.Log ("Google play was not accepted so DO NOT auto login.");
				}

				// Keeps the device screen from dimming or sleeping.
				UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
				if (chartBoostPrefab != null) {
					GameObject.Instantiate (chartBoostPrefab);
				}

				DontDestroyOnLoad(gameObject); // dont destroy SeldevexContainer!!!
			}
			else
			{
				Destroy(gameObject);
			}
		}

		public DateTime GetCurrentDate()
		{
			return DateTime.Now;
		}

		/// <summary>
		/// A stored nativeResolutionWidth of 0 means no display settings exist yet. Current values
		/// are then written: the current resolution when fullscreen, or the last entry of the
		/// de-duplicated list when windowed. Otherwise the saved width and height are used.
		/// </summary>
		private void SetDesktopResolution()
		{
			Resolution nativeResolution;
			bool readSettingsResolution = false;

			Resolution[] resolutions = UnityEngine.Screen.resolutions;
			var distinctRes = resolutions.Distinct().ToList();
			var availableOutput = string.Empty;
			for (int i = 0; i < distinctRes.Count; i++)
			{
				var currentRes = distinctRes[i];
				availableOutput += " " + currentRes.width + "x" + currentRes.height;
			}
			Debug.Log ("Available Resolutions: " + availableOutput);

			if (GlobalSettings.GetSharedSettings().nativeResolutionWidth == 0)
			{
				if (UnityEngine.Screen.fullScreen)
				{
					// window is maximized (native resolution)
					nativeResolution = UnityEngine.Screen.currentResolution;

					WriteInitialDisplaySettings(nativeResolution, isFullScreen: true);
				}
				else
				{
					// window is NOT maximized, so use the last available resolution
					nativeResolution = distinctRes[distinctRes.Count - 1];

					WriteInitialDisplaySettings(nativeResolution, isFullScreen: false);
				}
			}
			else
			{
				// read settings from save file
				nativeResolution = new Resolution
				{
					width = GlobalSettings.GetSharedSettings().savedResolutionWidth,
					height = GlobalSettings.GetSharedSettings().savedResolutionHeight
				};
				readSettingsResolution = true;
			}

			// The stored fullscreen flag applies when the settings were read; otherwise the current
			// screen mode applies.
			if (readSettingsResolution && GlobalSettings.GetSharedSettings().IsFullscreen ||
				!readSettingsResolution && UnityEngine.Screen.fullScreen)
			{
				Debug.Log("Starting with full screen mode - resolution " + nativeResolution.width + "x" + nativeResolution.height);
				UnityEngine.Screen.SetResolution(nativeResolution.width, nativeResolution.height, true);
			}
			else
			{
				Debug.Log("Starting with windowed mode - resolution " + nativeResolution.width + "x" + nativeResolution.height);
				UnityEngine.Screen.SetResolution(nativeResolution.width, nativeResolution.height, false);
			}
		}

		/// <summary>
		/// Native and saved sizes start equal. Later changes go to the saved fields, so the native
		/// size stays as first detected.
		/// </summary>
		private void WriteInitialDisplaySettings(Resolution nativeResolution, bool isFullScreen)
		{
			GlobalSettings.GetSharedSettings().nativeResolutionWidth = nativeResolution.width;
			GlobalSettings.GetSharedSettings().savedResolutionWidth = nativeResolution.width;
			GlobalSettings.GetSharedSettings().nativeResolutionHeight = nativeResolution.height;
			GlobalSettings.GetSharedSettings().savedResolutionHeight = nativeResolution.height;
			GlobalSettings.GetSharedSettings().IsFullscreen = isFullScreen;
		}

		private void SetQualitySettings()
		{
			string[] names = QualitySettings.names;
			// Selects the last, highest quality level.
			QualitySettings.SetQualityLevel(names.Length - 1);
			Debug.Log ("Qualitysettings set to " + names[names.Length - 1]);
		}

		public override void Dispose ()
		{
			Debug.LogError("Dispose Not Implemented Yet!");
		}

		/// <summary>
		/// Console debug forces controller mode and picks XBox or PS. Mobile debug keeps the
		/// Platform string as Desktop but turns on the mobile flags.
		/// </summary>
		private void CheckDebugOptions()
		{
			if (inDebugConsoleVersion)
			{
				IsControllerVersion = true;
				if (inDebugXboxVersion)
				{
					IsXBox = true;
					Platform = "XBox";
				}
				else
				{
					IsXBox = false;
					Platform = "PS";
				}
			}
			else if (InDebugMobileVersion)
			{
				Platform = "Desktop";
				IsMobile = true;
				showMobileButtons = true;
			}
			else
			{
				Platform = "Desktop";
				IsXBox = false;
				IsControllerVersion = false;
			}
		}

		void OnDestroy()
		{
			// Only the registered singleton shuts achievements down, so a duplicate destroyed in
			// Awake leaves the shared manager running.
			// DestroySeldevexContainer clears theSeldevex before the destroy runs this.
			if ((this == theSeldevex || theSeldevex == null) && achievementManager != null) {
				achievementManager.Shutdown ();
			}
		}
	}
}
