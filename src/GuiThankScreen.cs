/*
 * Shows a full-screen bitmap sized to its image. Pressing A or Back on player one's gamepad, or A,
 * Enter or Escape on the keyboard, runs the same handler, which swaps the canvas content for a
 * newly created main menu.
 */
using GarageGames.Torque.GUI;
using GarageGames.Torque.Util;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;

namespace StarterGame2D
{
    internal class GuiThankScreen : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// The default screen passes its own name and thanks image to the shared constructor below.
        /// </summary>
        public GuiThankScreen() : this("GuiThankScreen", "data\\images\\UI\\ThanksScreen")
        {
        }

        /// <summary>
        /// The other full-screen bitmaps that lead back to the main menu share this screen.
        /// </summary>
        protected GuiThankScreen(string name, string bitmap)
        {
            Name = name;
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = true;
            Style = style;
            Bitmap = bitmap;

            // Bindings are made in the constructor, so each new instance sets up its own input
            // map.
            SetupInputMap();
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        private void SetupInputMap()
        {
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A, null, On_Accept);
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Back, null, On_Accept);
            int keyboardDevice = InputManager.Instance.FindDevice("keyboard");
            InputMap.BindCommand(keyboardDevice, (int)Microsoft.Xna.Framework.Input.Keys.A, null, On_Accept);
            InputMap.BindCommand(keyboardDevice, (int)Microsoft.Xna.Framework.Input.Keys.Enter, null, On_Accept);
            InputMap.BindCommand(keyboardDevice, (int)Microsoft.Xna.Framework.Input.Keys.Escape, null, On_Accept);
        }

        private void On_Accept()
        {
            // Plays the click first, then replaces the canvas content with a fresh GuiMainMenu, so
            // this screen is no longer shown.
            Game.Instance.SoundGroup.PlaySound("menuclick");

            GuiMainMenu nextMenu = new GuiMainMenu();
            GUICanvas.Instance.SetContentControl(nextMenu);
        }
    }
}
