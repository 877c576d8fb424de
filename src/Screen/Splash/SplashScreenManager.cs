/*
 * StartSplashScreen starts a coroutine that waits the configured seconds, then dispatches a
 * non-bubbling SplashScreenEvent to this component's own listeners.
 */
using System.Collections;
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

namespace RaltaVan.Screen.Splash
{
    /// <summary>
    /// Shows the splash for its seconds, then dispatches "splashScreenFinished".
    /// </summary>
    public class SplashScreenManager : SeldevexSprite
    {
        public float seconds = 3;

        public void StartSplashScreen()
        {
            Debug.Log("Splash screen shows for " + seconds + " seconds");
            StartCoroutine(ShowSplash());
        }

        private IEnumerator ShowSplash()
        {
            // WaitForSeconds runs on scaled time, and the coroutine ends without dispatching if
            // this object is destroyed or deactivated first.
            yield return new WaitForSeconds(seconds);
            DispatchEvent(new SplashScreenEvent("splashScreenFinished"));
        }
    }

    public class SplashScreenEvent : Event
    {
        public SplashScreenEvent(string gType) : base(gType, false, null)
        {
        }
    }
}
