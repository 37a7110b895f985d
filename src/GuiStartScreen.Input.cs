/*
 * Binds the Start button on each of the four gamepads to its own handler, so the code can tell
 * which pad pressed Start.
 */
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;

namespace StarterGame2D
{
    partial class GuiStartScreen
    {
        /// <summary>
        /// Start on pad N makes that pad player one.
        /// </summary>
        private void SetupInputMap()
        {
            int start = (int)XGamePadDevice.GamePadObjects.Start;
            // No release handler is bound, so only the press does anything.
            InputMap.BindCommand(InputManager.Instance.FindDevice("gamepad0"), start, Select0, null);
            InputMap.BindCommand(InputManager.Instance.FindDevice("gamepad1"), start, Select1, null);
            InputMap.BindCommand(InputManager.Instance.FindDevice("gamepad2"), start, Select2, null);
            InputMap.BindCommand(InputManager.Instance.FindDevice("gamepad3"), start, Select3, null);
        }
    }
}
