using UnityEngine;

namespace RaltaVan.Interface
{
    /// <summary>
    /// The in-game menu, drawn for the input mode.
    /// </summary>
    public class IngameMenuContainer : MonoBehaviour
    {
        public bool controllerMode;

        public void UpdateMenu()
        {
            controllerMode = SeldevexContainer.GetTheSeldevex().IsControllerVersion;
        }
    }
}
