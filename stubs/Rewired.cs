// Stand-in for the Rewired input plug-in (Rewired), the game's controller devices: joysticks that a
// test or the start connects, whose buttons they hold.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly ControllerHelper controllers = new ControllerHelper();
    }

    public class ControllerHelper
    {
        public int joystickCount { get { return Joysticks.Count; } }
        public IList<Joystick> Joysticks { get; } = new List<Joystick>();

        /// <summary>Stand-in only: plugs a joystick in.</summary>
        public Joystick ConnectJoystick()
        {
            Joystick tJoystick = new Joystick();
            Joysticks.Add(tJoystick);
            return tJoystick;
        }
    }

    public class Joystick
    {
        /// <summary>Stand-in only: a (non-analog) button held down.</summary>
        public bool buttonHeld;

        public bool GetAnyButton() { return buttonHeld; }
    }
}
