using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Starling;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Animation
{
    /// <summary>
    /// Plays the eyes clip over a cutscene. The clip stays paused and hidden at frame 0 until one
    /// of the Start calls runs.
    /// </summary>
    public class AnimationEyesLayer : MovieClipAnimation
    {
        #region Variables
        private StarlingImage eyesIdle;
        #endregion

        #region Constructor
        private AnimationEyesLayer(MovieClip gMC, int gX, int gY)
        {
        }

        private AnimationEyesLayer(){}

        // Returns a new AnimationEyesLayer added to the owner, the given clip is paused and hidden until started
        // @param gMC the asset for the animation
        // @param gX the offset from the cutscene regarding the crush position
        // @param gY the offset from the cutscene regarding the crush position
        // @return the new AnimationEyesLayer
        public static AnimationEyesLayer CreateAndAddAnimationEyesLayer(GameObject owner, MovieClip gMC, int gX, int gY)
        {
            AnimationEyesLayer mManager = owner.AddComponent<AnimationEyesLayer>();
            mManager.InitContainer();
            mManager.Init();

            mManager.AnimationClip = gMC;

            mManager.AnimationLayers.Add(gMC);

            // apply device multiplier to positions
            float tScaleFactor = SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
            Vector3 mScaledPositions = new Vector3(Mathf.Round(gX * tScaleFactor), Mathf.Round(gY * tScaleFactor));

            mManager.AnimationClip.transform.localPosition = mScaledPositions;

            // Starts as a single play; StartEyesAnimationLooping(true) turns looping on and
            // StartEyesAnimationLooping(false) turns it off again.
            mManager.AnimationClip.Loop = false;

            mManager.SetupSprite();
            return mManager;
        }

        private void SetupSprite()
        {
            AnimationClip.Pause();
            AddChild(AnimationClip.gameObject, false);
            AnimationClip.Visible = false;

        }
        #endregion

        /// <summary>
        /// Only a single play sends the stop event, through the COMPLETE listener; a looping play
        /// runs until StopMoodEyes, which sends nothing.
        /// </summary>
        public void StartEyesAnimationLooping(bool gLoop)
        {
            AnimationClip.Visible = true;
            if (!gLoop)
            {
                AnimationClip.Loop = false;
                AnimationClip.Play();
                AnimationClip.AddEventListener<Event>(Event.COMPLETE, StopEyesAnimation);
            }
            else
            {
                AnimationClip.Loop = true;
                AnimationClip.Play();
            }
        }

        /// <summary>
        /// Resets the clip to frame 0 without removing the COMPLETE listener or sending the stop
        /// event.
        /// </summary>
        public void StopMoodEyes()
        {
            AnimationClip.Pause();
            AnimationClip.Visible = false;
            AnimationClip.CurrentFrame = 0;
        }

        public void StopEyesAnimation(Event gEvent)
        {
            // The listener is removed first so that replaying the clip does not register a second
            // handler.
            AnimationClip.RemoveListener<Event>(Event.COMPLETE, StopEyesAnimation);
            AnimationClip.Pause();
            AnimationClip.Visible = false;
            AnimationClip.CurrentFrame = 0;

            DispatchEvent(new AnimationControlEvent(AnimationControlEvent.ANIMATION_CONTROL_STOP));
        }

        public override void Dispose()
        {

            RemoveChildren();

            if (eyesIdle != null)
            {
                eyesIdle.Dispose();
                eyesIdle = null;
            }

            if (AnimationClip != null)
            {
                // Removes the listener in case the clip is disposed while a single play is still
                // running.
                AnimationClip.RemoveListener<Event>(Event.COMPLETE, StopEyesAnimation);
            }

            base.Dispose();
        }
    }
}
