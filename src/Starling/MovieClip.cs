using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

namespace RaltaVan.Starling
{
    /// <summary>
    /// A frame animation. While playing it advances at its fps; at the last frame it wraps when
    /// looping, else it pauses and dispatches Event.COMPLETE. Visible is its GameObject's active
    /// state, so a hidden clip does not advance.
    /// </summary>
    public class MovieClip : SeldevexSprite
    {
        public int numFrames = 1;
        public float fps = 12;

        public bool Loop;
        public int CurrentFrame;
        private bool playing;
        private float frameTime;

        public bool Visible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        void Update()
        {
            if (!playing)
            {
                return;
            }
            frameTime += Time.deltaTime;
            while (playing && frameTime >= 1 / fps)
            {
                frameTime -= 1 / fps;
                if (CurrentFrame < numFrames - 1)
                {
                    CurrentFrame++;
                }
                else if (Loop)
                {
                    CurrentFrame = 0;
                }
                else
                {
                    Pause();
                    DispatchEvent(new Event(Event.COMPLETE, false, null));
                }
            }
        }
    }

    public class StarlingImage : SeldevexSprite
    {
    }

    public class Juggler
    {
    }
}
