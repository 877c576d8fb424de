/*
 * Event subclass holding the animation control type strings below. Its constructor forwards the
 * chosen type to the base Event, with true and null fixed for the other two arguments.
 */
using UnityEngine;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Animation
{
    public class AnimationControlEvent : Event
    {
        public const string ANIMATION_CONTROL_START = "animationStarted";
        public const string ANIMATION_CONTROL_STOP = "animationStopped";
        public const string ANIMATION_CONTROL_REACHED_END = "animationReachedEnd";
        public const string SUBANIMATION_CONTROL_REACHED_END = "subanimationReachedEnd";
        public const string ANIMATION_CONTROL_LEFT_RESTRICTED = "leftRestrictedFrameArea";

        public AnimationControlEvent(string type) : base(type, true, null)
        {
        }
    }
}
