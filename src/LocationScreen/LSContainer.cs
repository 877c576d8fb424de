using UnityEngine;
using RaltaVan.Characters.Player;
using RaltaVan.Interface;
using RaltaVan.SeldevexObject;

namespace RaltaVan.LocationScreen
{
    /// <summary>
    /// A location on screen with its interface, its dialogs and its characters: Robert, the
    /// active player, and the placeholders for Laura and Hack, since no location data says who
    /// else is there.
    /// </summary>
    public class LSContainer : SeldevexSprite
    {
        public string lsID;
        public string entryPointID;
        public InterfaceManager actInterfaceManager;
        public DialogManager DialogManager;
        public GameObject TouchedIA;
        public bool isWalkingToLocation;
        public bool controllerMode;

        public PlayerSprite actPlayer;
        public PlayerSprite robert;
        public PlayerSprite laura;
        public PlayerSprite hack;

        void Awake()
        {
            InitContainer();
            robert = AddPlayer<PlayerSprite>("CH_00");
            laura = AddPlayer<EmptyLauraSprite>("CH_10");
            hack = AddPlayer<EmptyPlayerSprite>("CH_20");
            actPlayer = robert;
            actInterfaceManager = new InterfaceManager(this);
            DialogManager = new DialogManager();
        }

        private PlayerSprite AddPlayer<T>(string gObjectID) where T : PlayerSprite
        {
            GameObject tPlayer = new GameObject(gObjectID);
            AddChild(tPlayer, false);
            T mPlayer = tPlayer.AddComponent<T>();
            mPlayer.objectID = gObjectID;
            return mPlayer;
        }

        public void ToggleController()
        {
            controllerMode = SeldevexContainer.GetTheSeldevex().IsControllerVersion;
        }

        public void CancelPlayerWalk()
        {
            actPlayer.StandStill();
        }
    }
}
