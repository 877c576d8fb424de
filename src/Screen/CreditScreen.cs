using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

namespace RaltaVan.Screen
{
    /// <summary>
    /// The credits of the scene "Credits_Mobile": they roll for their seconds, then dispatch
    /// CREDIT_REACHED_END once; a tap dispatches CREDITS_SKIPPED.
    /// </summary>
    public class CreditScreen : SeldevexSprite
    {
        public const string CREDIT_REACHED_END = "creditReachedEnd";
        public const string CREDITS_SKIPPED = "creditsSkipped";

        public float seconds = 60;
        private float rolled;

        void Update()
        {
            if (rolled >= seconds)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                DispatchEvent(new Event(CREDITS_SKIPPED, false, null));
                return;
            }
            rolled += Time.deltaTime;
            if (rolled >= seconds)
            {
                DispatchEvent(new Event(CREDIT_REACHED_END, false, null));
            }
        }
    }
}
