using System.Collections.Generic;

namespace RaltaVan.ValueStorage
{
    /// <summary>
    /// The game's shared object data. The item script handler, the item scripts by item id, is
    /// built on first use and built anew after a reset.
    /// </summary>
    public class GameObjectDataContainer
    {
        private static GameObjectDataContainer sharedInstance;
        private Dictionary<string, string> itemScriptHandler;

        public static GameObjectDataContainer GetSharedDataInstance()
        {
            return sharedInstance ?? (sharedInstance = new GameObjectDataContainer());
        }

        public Dictionary<string, string> ItemScriptHandler
        {
            get { return itemScriptHandler ?? (itemScriptHandler = new Dictionary<string, string>()); }
        }

        public void ResetItemScriptHandler()
        {
            itemScriptHandler = null;
        }
    }
}
