/*
 * Each listener is stored with a wrapper that casts the event to the listener's own event class
 * before calling it. DispatchEvent notifies this component's listeners first. For a bubbling event
 * it then notifies every EventDispatcher on each ancestor GameObject, up to the root. The listener
 * as given is kept as the key, so adding and removing match by identity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan.Events
{
    /// <summary>
    /// Holds listeners by event type; a listener added twice is held once. A bubbling event goes on
    /// to the dispatchers of the transform's parents, nearest first.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        /// <summary>
        /// Each pair holds the listener as passed, used only for equality checks, and the wrapper
        /// that Notify actually calls.
        /// </summary>
        private readonly Dictionary<string, List<KeyValuePair<Delegate, Action<Event>>>> listeners = new Dictionary<string, List<KeyValuePair<Delegate, Action<Event>>>>();

        public void AddEventListener<T>(string gType, Action<T> gListener) where T : Event
        {
            if (!listeners.TryGetValue(gType, out var tListeners))
            {
                tListeners = listeners[gType] = new List<KeyValuePair<Delegate, Action<Event>>>();
            }
            // Delegate equality compares target and method, so passing the same handler again is
            // ignored, while two separately written lambdas count as different listeners.
            if (!tListeners.Exists(l => l.Key.Equals(gListener)))
            {
                // Because of the `is T` test, a listener for SplashScreenEvent skips a plain Event
                // that carries the same type string.
                tListeners.Add(new KeyValuePair<Delegate, Action<Event>>(gListener, e => { if (e is T tEvent) gListener(tEvent); }));
            }
        }

        public void RemoveListener<T>(string gType, Action<T> gListener) where T : Event
        {
            if (listeners.TryGetValue(gType, out var tListeners))
            {
                // Removes every matching entry; the list for the type stays in the dictionary even
                // when it becomes empty.
                tListeners.RemoveAll(l => l.Key.Equals(gListener));
            }
        }

        public void DispatchEvent(Event gEvent)
        {
            Notify(gEvent);
            // A non-bubbling event starts the loop at null, so only this component is notified.
            // Example: for a dispatcher on C under B under A, the order is C, then all dispatchers
            // on B, then all on A.
            for (Transform tParent = gEvent.Bubbles ? transform.parent : null; tParent != null; tParent = tParent.parent)
            {
                foreach (EventDispatcher tDispatcher in tParent.gameObject.GetComponents<EventDispatcher>())
                {
                    tDispatcher.Notify(gEvent);
                }
            }
        }

        protected void RemoveAllListeners()
        {
            listeners.Clear();
        }

        private void Notify(Event gEvent)
        {
            if (listeners.TryGetValue(gEvent.Type, out var tListeners))
            {
                // A listener may remove itself while the event is handed out.
                foreach (var tListener in tListeners.ToArray())
                {
                    tListener.Value(gEvent);
                }
            }
        }
    }
}
