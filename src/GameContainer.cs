using UnityEngine;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.LocationScreen;
using RaltaVan.SeldevexObject;
using Event = RaltaVan.Events.Event;

namespace RaltaVan
{
	/// <summary>
	/// Holds the running game: its interface and the location on screen. The loading screen shows
	/// until a location is up, and entering a location asks for a save through "plsSaveState".
	/// </summary>
	public class GameContainer : SeldevexSprite
	{
		private static GameContainer actGC;

		public GameObject actLoadingScreen;
		public InterfaceContainer ActInterface { get; private set; }
		public LSContainer ActLS { get; private set; }
		public int actDevice;
		private bool loading;

		public static GameContainer GetGC()
		{
			return actGC;
		}

		public static GameContainer CreateAndAddGameContainer(GameObject owner, GameObject gLoadingScreenPrefab, bool gLoading)
		{
			GameContainer mGC = owner.AddComponent<GameContainer>();
			mGC.InitContainer();
			mGC.loading = gLoading;
			if (gLoadingScreenPrefab != null)
			{
				mGC.actLoadingScreen = Instantiate(gLoadingScreenPrefab);
				mGC.AddChild(mGC.actLoadingScreen, false);
			}
			actGC = mGC;
			return mGC;
		}

		/// <summary>
		/// When loading, the location is left to the "engineReady" listener; otherwise the game
		/// starts at the current location's ".10" entry point.
		/// </summary>
		public void CompleteHandler()
		{
			ActInterface = new InterfaceContainer();
			if (loading)
			{
				DispatchEvent(new Event("engineReady", false, null));
			}
			else
			{
				string tLSID = GameStates.GetSharedGameDataInstance().CurrentLSID;
				LoadLSWithIDAndEntryPointID(tLSID, "EN_" + tLSID.Remove(0, 2) + ".10");
			}
		}

		public void SetDevice(int gDevice)
		{
			actDevice = gDevice;
		}

		public void LoadLSWithIDAndEntryPointID(string gLSID, string gEntryPointID)
		{
			ShowLS(gLSID, gEntryPointID, Vector2.zero);
		}

		public void LoadLSWithIDAndLastPoint(string gLSID, Vector2 gLastPoint)
		{
			ShowLS(gLSID, null, gLastPoint);
		}

		private void ShowLS(string gLSID, string gEntryPointID, Vector2 gRobertPos)
		{
			// The previous location and the loading screen go; the new location takes their place.
			RemoveChildren();
			actLoadingScreen = null;

			GameObject tLS = new GameObject(gLSID);
			AddChild(tLS, false);
			ActLS = tLS.AddComponent<LSContainer>();
			ActLS.lsID = gLSID;
			ActLS.entryPointID = gEntryPointID;
			ActLS.robert.x = gRobertPos.x;
			ActLS.robert.y = gRobertPos.y;
			GameStates.GetSharedGameDataInstance().CurrentLSID = gLSID;
			Debug.Log("Entered " + gLSID + " at " + (gEntryPointID ?? "the last point " + gRobertPos));

			DispatchEvent(new Event("plsSaveState", false, null));
		}
	}
}
