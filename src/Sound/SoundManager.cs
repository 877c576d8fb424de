/*
 * Keeps one shared record of what is playing: the current music and atmosphere names and a list of
 * effect names. The stop methods only clear these entries, and null means nothing is playing.
 * ResumeEverything clears the pause flag, which this class itself never sets.
 */
using System.Collections.Generic;

namespace RaltaVan.Sound
{
    /// <summary>
    /// The sounds playing: music, atmosphere and effects.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager sharedSoundManager;

        public string actMusic;
        public string actAtmo;
        public readonly List<string> actSFX = new List<string>();
        public bool isPaused;

        public static SoundManager GetSharedSoundManager()
        {
            return sharedSoundManager ?? (sharedSoundManager = new SoundManager());
        }

        public void StopAllSFX()
        {
            actSFX.Clear();
        }

        public void StopAtmo()
        {
            actAtmo = null;
        }

        public void StopMusic()
        {
            actMusic = null;
        }

        public void ResumeEverything()
        {
            isPaused = false;
        }
    }
}
