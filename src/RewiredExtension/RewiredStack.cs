using System.Collections;
using UnityEngine;

namespace RewiredExtension
{
    /// <summary>
    /// Turns the game's controller input on and off.
    /// </summary>
    public class RewiredStack
    {
        private static RewiredStack stack;

        public bool IsActive { get; private set; }

        public static RewiredStack GetStack()
        {
            return stack ?? (stack = new RewiredStack());
        }

        /// <summary>
        /// Turns controller input on at the frame's end, so the button press that switched modes is
        /// not taken as input too.
        /// </summary>
        public IEnumerator Activate()
        {
            yield return new WaitForEndOfFrame();
            IsActive = true;
        }

        public void Deactivate()
        {
            IsActive = false;
        }
    }
}
