/*
 * One shared state is created lazily. A loaded save replaces it through SetSharedGameDataInstance,
 * and clearing it means the next access starts from the defaults: "LS010", with no positions and
 * no custom entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan.GameState
{
    /// <summary>
    /// The state of the running game, written whole into a save: the location, each character's
    /// position and the game's custom entries.
    /// </summary>
    public class GameStates
    {
        private static GameStates sharedInstance;

        public string CurrentLSID = "LS010";
        public DateTime SaveDate;
        public Dictionary<string, string> CustomDataSet = new Dictionary<string, string>();
        public Dictionary<string, Vector2> PlayerPositions = new Dictionary<string, Vector2>();

        public Vector2 CurrentRobertPos
        {
            // Robert's position is the entry keyed "CH_00"; when none has been recorded, it reads
            // as (0, 0).
            get { return PlayerPositions.TryGetValue("CH_00", out Vector2 tPos) ? tPos : Vector2.zero; }
        }

        public static GameStates GetSharedGameDataInstance()
        {
            return sharedInstance ?? (sharedInstance = new GameStates());
        }

        public static void ClearSharedGameDataInstance()
        {
            sharedInstance = null;
        }

        internal static void SetSharedGameDataInstance(GameStates gStates)
        {
            sharedInstance = gStates;
        }

        public void SetCustomDataSetEntry(string gKey, string gValue)
        {
            // Indexer assignment overwrites an existing key instead of throwing on a duplicate.
            CustomDataSet[gKey] = gValue;
        }

        public void UpdateCurrentPlayerPos(Vector2 gPos, string gCharacterID)
        {
            // Each character keeps only its latest position; a new one replaces the old.
            PlayerPositions[gCharacterID] = gPos;
        }
    }
}
