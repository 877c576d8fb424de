/*
 * Tracks the save IDs found on disk and the ID of the save in use. LoadSaveFiles fills the ID list
 * from file names, and LoadSaveFileWithID swaps in the shared game state and remembers its ID.
 * SaveStates stamps the date and writes the shared state under that ID, first choosing the lowest
 * free number when no ID is set. If SaveStates runs before LoadSaveFiles, the number is picked
 * against an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using RaltaVan.GameState;

namespace RaltaVan.SaveSystem
{
    /// <summary>
    /// The save files in the persistent data path, one file of GameStates a save. Saving writes to
    /// the save that was loaded or, in a new game, to a new one.
    /// </summary>
    public class SaveObjectHandler
    {
        private const string SAVE_FILE_PREFIX = "savegame_";
        private static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(GameStates));

        public List<string> SaveFileIDs { get; private set; } = new List<string>();
        private string actSaveID;

        public void LoadSaveFiles()
        {
            // Example: "savegame_3.xml" yields the ID "3". IDs stay strings, so non-numeric
            // suffixes are listed as well.
            SaveFileIDs = Directory.GetFiles(Application.persistentDataPath, SAVE_FILE_PREFIX + "*.xml")
                .Select(f => Path.GetFileNameWithoutExtension(f).Substring(SAVE_FILE_PREFIX.Length)).ToList();
        }

        public bool LoadSaveFileWithID(string gID)
        {
            try
            {
                using (FileStream tStream = File.OpenRead(SaveFilePath(gID)))
                {
                    GameStates.SetSharedGameDataInstance((GameStates)serializer.ReadObject(tStream));
                }
            }
            catch (System.Exception e) when (e is IOException || e is SerializationException)
            {
                Debug.LogWarning("Save " + gID + " could not be loaded: " + e.Message);
                return false;
            }
            // The ID is recorded only after a successful read, so later saves go back to the file
            // that was loaded.
            actSaveID = gID;
            return true;
        }

        public void SaveStates()
        {
            if (actSaveID == null)
            {
                // Example: with the IDs "0", "1" and "3", the loop stops at 2 and the new save
                // gets the ID "2".
                int tNumber = 0;
                while (SaveFileIDs.Contains(tNumber.ToString()))
                {
                    tNumber++;
                }
                actSaveID = tNumber.ToString();
                SaveFileIDs.Add(actSaveID);
            }

            GameStates tStates = GameStates.GetSharedGameDataInstance();
            tStates.SaveDate = SeldevexContainer.GetTheSeldevex().GetCurrentDate();
            // File.Create truncates an existing save, so the file is rewritten in place.
            using (FileStream tStream = File.Create(SaveFilePath(actSaveID)))
            {
                serializer.WriteObject(tStream, tStates);
            }
            SeldevexContainer.GetTheSeldevex().ShowSaveAnim();
        }

        private static string SaveFilePath(string gID)
        {
            return Path.Combine(Application.persistentDataPath, SAVE_FILE_PREFIX + gID + ".xml");
        }
    }
}
