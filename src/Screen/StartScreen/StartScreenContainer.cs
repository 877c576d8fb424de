using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

namespace RaltaVan.Screen.StartScreen
{
    /// <summary>
    /// The main menu of the scene "StartUp_Mobile". It registers with the container when it wakes.
    /// </summary>
    public class StartScreenContainer : SeldevexSprite
    {
        public bool controllerMode;

        void Awake()
        {
            SeldevexContainer.GetTheSeldevex().actStartScreen = this;
            UpdateMenu();
            Debug.Log("Main menu is up");
        }

        public void UpdateMenu()
        {
            controllerMode = SeldevexContainer.GetTheSeldevex().IsControllerVersion;
        }
    }

    public class MenuEvent : Event
    {
        public MenuEvent(string gType) : base(gType, false, null)
        {
        }
    }
}
