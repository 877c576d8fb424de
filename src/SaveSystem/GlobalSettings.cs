/*
 * There is one shared settings object. It is created with defaults ("en", everything else zero or
 * false) on first request, unless InitFromLoadedGS has installed a loaded copy first.
 */
namespace RaltaVan.SaveSystem
{
    /// <summary>
    /// The settings kept between runs in the settings file.
    /// </summary>
    public class GlobalSettings
    {
        private static GlobalSettings sharedSettings;

        public string TheLanguage = "en";
        public bool GooglePlayAccepted;
        public int nativeResolutionWidth;
        public int nativeResolutionHeight;
        public int savedResolutionWidth;
        public int savedResolutionHeight;
        public bool IsFullscreen;

        public static GlobalSettings GetSharedSettings()
        {
            return sharedSettings ?? (sharedSettings = new GlobalSettings());
        }

        public static void InitFromLoadedGS(GlobalSettings gSettings)
        {
            // Replaces the shared object outright, so references taken earlier still point to the
            // old settings.
            sharedSettings = gSettings;
        }
    }
}
