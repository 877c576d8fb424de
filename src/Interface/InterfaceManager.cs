using UnityEngine;
using RaltaVan.SeldevexObject;

namespace RaltaVan.Interface
{
    /// <summary>
    /// The interface of a location: the lower interface, the flute-nose, the context menu,
    /// hotspots, the tag bubble, the character change and the screen hider that fades the screen.
    /// </summary>
    public class InterfaceManager
    {
        public bool flutenoseActive;
        public bool lowerInterfaceShows;
        public bool touching;
        public bool changeCharacterMode;
        public bool contextMenuShows;
        public bool hotspotsShow;
        public bool tagBubbleShows;

        public CanvasGroup ScreenHider;
        public InterfaceExtension InterfaceExtension = new InterfaceExtension();

        public InterfaceManager(SeldevexSprite gLS)
        {
            GameObject tScreenHider = new GameObject("ScreenHider");
            gLS.AddChild(tScreenHider, false);
            ScreenHider = tScreenHider.AddComponent<CanvasGroup>();
            ScreenHider.alpha = 0;
        }

        public void RemoveActCM()
        {
            contextMenuShows = false;
        }

        public void StopCharacterChange()
        {
            changeCharacterMode = false;
        }

        public void HideLowerInterface()
        {
            lowerInterfaceShows = false;
            GameContainer.GetGC().ActInterface.inventoryIsUp = false;
        }

        public void HideLowerInterfaceForInventory()
        {
            lowerInterfaceShows = false;
        }

        public void RemoveAllHotspots()
        {
            hotspotsShow = false;
        }

        public void RemoveActTagBubble()
        {
            tagBubbleShows = false;
        }
    }

    /// <summary>
    /// The hotspots the interface shows on request.
    /// </summary>
    public class InterfaceExtension
    {
        public bool hotspotsShow;

        public void HideAllHotspots()
        {
            hotspotsShow = false;
        }
    }

    /// <summary>
    /// The dialog running in a location, and the input mode of its choices.
    /// </summary>
    public class DialogManager
    {
        public bool IsDialog;
        public bool controllerMode;

        public void EnableController()
        {
            controllerMode = true;
        }

        public void EnableMouse()
        {
            controllerMode = false;
        }
    }
}
