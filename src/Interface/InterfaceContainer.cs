using UnityEngine;

namespace RaltaVan.Interface
{
    /// <summary>
    /// The game's interface over the locations: the inventory, the dialog mode, the in-game menu,
    /// the help screen and the item held for combining.
    /// </summary>
    public class InterfaceContainer
    {
        public bool dialogModeOn;
        public bool inventoryIsUp;
        public bool controllerMode;
        public IngameMenuContainer actIngameMenuContainer;
        public HelpScreen actHelpScreen;
        public ItemContainer actItemCont = new ItemContainer();

        public void TriggerShowSettings()
        {
            actIngameMenuContainer = new GameObject("IngameMenu").AddComponent<IngameMenuContainer>();
            actIngameMenuContainer.UpdateMenu();
            SeldevexContainer.GetTheSeldevex().isPaused = true;
        }

        public void TriggerCloseIngameMenu()
        {
            if (actIngameMenuContainer)
            {
                Object.Destroy(actIngameMenuContainer.gameObject);
            }
            actIngameMenuContainer = null;
        }

        public void UpdateInterface()
        {
            controllerMode = SeldevexContainer.GetTheSeldevex().IsControllerVersion;
        }

        public void HideFluteNoseInterface(bool gAnimate)
        {
            GameContainer.GetGC().ActLS.actInterfaceManager.flutenoseActive = false;
        }
    }

    /// <summary>
    /// The help screen, drawn for the input mode.
    /// </summary>
    public class HelpScreen
    {
        public bool controllerMode;

        public void InitUI()
        {
            UpdateUI();
        }

        public void UpdateUI()
        {
            controllerMode = SeldevexContainer.GetTheSeldevex().IsControllerVersion;
        }
    }

    /// <summary>
    /// The inventory's items; one may be held for combining with another.
    /// </summary>
    public class ItemContainer
    {
        public string combiningItem;

        public void EndCombination()
        {
            combiningItem = null;
        }
    }
}
