/*
 * Serializes the settings object as XML with one serializer built once for GlobalSettings, always
 * using the fixed file name "settings.xml" under the persistent data path.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace RaltaVan.SaveSystem
{
    /// <summary>
    /// Reads and writes the settings file, one XML file in the persistent data path.
    /// </summary>
    public static class SaveFileSerializer
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(GlobalSettings));

        private static string SettingsPath
        {
            get { return Path.Combine(Application.persistentDataPath, "settings.xml"); }
        }

        public static void WriteSettings(GlobalSettings gSettings)
        {
            // File.Create truncates an existing file, so each write replaces the whole settings
            // file.
            using (FileStream tStream = File.Create(SettingsPath))
            {
                serializer.Serialize(tStream, gSettings);
            }
        }

        public static bool SettingsFileExists()
        {
            return File.Exists(SettingsPath);
        }

        public static GlobalSettings ReadSettings()
        {
            // File.OpenRead throws when the file is missing, so SettingsFileExists is the check to
            // make first.
            using (FileStream tStream = File.OpenRead(SettingsPath))
            {
                return (GlobalSettings)serializer.Deserialize(tStream);
            }
        }
    }
}
