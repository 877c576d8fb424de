using System.Collections.Generic;

namespace RaltaVan.LocationScreen
{
    /// <summary>
    /// The texture atlases the locations have loaded, by name.
    /// </summary>
    public class LSAtlasManager
    {
        private static LSAtlasManager sharedAtlasManager;

        public readonly List<string> loadedAtlases = new List<string>();

        public static LSAtlasManager GetSharedAtlasManager()
        {
            return sharedAtlasManager ?? (sharedAtlasManager = new LSAtlasManager());
        }

        public void ClearAtlasMgr()
        {
            loadedAtlases.Clear();
        }
    }
}
