using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T2D;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
    partial class GuiStartScreen : GUIBitmap, IGUIScreen
    {


        public GuiStartScreen()
        {
            this.Name = "GuiStartScreen";
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
            this.Style = bitmapStyle;
            this.Bitmap = "data\\images\\StartScreen";

            // setup the input map this actions will
            // be redirected to this control as long
            // as this object is the current main
            // content object.
            this.SetupInputMap();
        }

        /// <summary>
        /// Nothing needs refreshing when the start screen wakes.
        /// </summary>
        public void OnMainScreenWake( GUIControl mainGUI )
        {
        }

        /// <summary>
        /// Select0 to Select3 differ only in the controller index (0 to 3) they record as player
        /// one before the menu replaces this screen.
        /// </summary>
        private void Select0()
        {
            Game.Instance.Player1ControllerIndex = 0;
            // Move into the normal menu screen.
            GuiMainMenu menuScreen = new GuiMainMenu();
            // After this call, input goes to the menu, because the input map applies only while
            // this screen is the main content.
            GUICanvas.Instance.SetContentControl(menuScreen);
            // Set the storage name.
            GarageGames.Torque.Storage.StorageManager.Instance.SetStorageName("hdpinball");

        }
        private void Select1()
        {
            Game.Instance.Player1ControllerIndex = 1;
            // Move into the normal menu screen.
            GuiMainMenu menuScreen = new GuiMainMenu();
            GUICanvas.Instance.SetContentControl(menuScreen);
            // Set the storage name.
            GarageGames.Torque.Storage.StorageManager.Instance.SetStorageName("hdpinball");

        }
        private void Select2()
        {
            Game.Instance.Player1ControllerIndex = 2;
            // Move into the normal menu screen.
            GuiMainMenu menuScreen = new GuiMainMenu();
            GUICanvas.Instance.SetContentControl(menuScreen);
            // Set the storage name.
            GarageGames.Torque.Storage.StorageManager.Instance.SetStorageName("hdpinball");

        }
        private void Select3()
        {
            Game.Instance.Player1ControllerIndex = 3;
            // Move into the normal menu screen.
            GuiMainMenu menuScreen = new GuiMainMenu();
            GUICanvas.Instance.SetContentControl(menuScreen);
            // Set the storage name.
            GarageGames.Torque.Storage.StorageManager.Instance.SetStorageName("hdpinball");

        }
    }
}
