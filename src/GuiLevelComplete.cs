using System.Collections;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;


using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Sim;

namespace StarterGame2D
{
	/// <summary>
	/// Level complete screen. It shows the live total score, and A or Enter continues to the next
	/// level.
	/// </summary>
	class GuiLevelComplete : GUIBitmap, IGUIScreen
	{
        private GUITextStyle styleMain = new GUITextStyle();
		private GUITextStyle gradeStyle = new GUITextStyle();
		private GUIButton option3 = new GUIButton();
		private ArrayList _buttons = new ArrayList();
		private GUIText _playerTotalScore;
		private GUIBitmap _aButton;
		private bool _showBuy;
		private int _currentSelection;
        
		public GuiLevelComplete() 
		{
			// And assign the new screen a name
			Name = "GuiLevelComplete";

			// Set the style
			GUIStyle style = new GUIBitmapStyle();
			Style = style;

			// Set the bitmap
            Bitmap = "data\\images\\MainMenuScreen";

			//
			// Setup the text styles
			//
			gradeStyle = new GUITextStyle();
			gradeStyle.FontType = "data/fonts/Chiller";
			gradeStyle.TextColor[CustomColor.ColorBase] = Color.White;
			gradeStyle.SizeToText = false;
			gradeStyle.Alignment = TextAlignment.JustifyLeft;
			gradeStyle.PreserveAspectRatio = true;
			
			styleMain = new GUITextStyle();
			styleMain.FontType = "data/fonts/ZombieHopeful";
			styleMain.TextColor[CustomColor.ColorBase] = Color.White;
			styleMain.SizeToText = false;
			styleMain.Alignment = TextAlignment.JustifyLeft;
			styleMain.PreserveAspectRatio = true;
		
			// Text on control option 3
			GUIButtonStyle buttonStyle = new GUIButtonStyle();
			buttonStyle.FontType = "data/fonts/ZombieHopeful";
			buttonStyle.TextColor[CustomColor.ColorBase] = Color.AliceBlue;
			buttonStyle.TextColor[CustomColor.ColorHL] = Color.Red;
			buttonStyle.TextColor[CustomColor.ColorNA] = Color.Blue;
			buttonStyle.TextColor[CustomColor.ColorSEL] = Color.DarkRed;
			buttonStyle.Alignment = TextAlignment.JustifyRight;
			buttonStyle.Focusable = true;
             
			//
			// Setup various bitmaps and text fields for use on this screen
			//	 		
			float positionX = 375;
			float positionY = 240;
			_aButton = new GUIBitmap();
			_aButton.Style = style;
			_aButton.Bitmap = "data/images/AMainMenu1";
			_aButton.Size = new Vector2(240, 58.5f);
			_aButton.Folder = this;
			_aButton.Visible = true;
			_aButton.Position = new Vector2(485, 550);

			// Create the player's total score
			_playerTotalScore = new GUIText();
			_playerTotalScore.Style = styleMain;
			_playerTotalScore.Size = new Vector2(650, 120);
			_playerTotalScore.Position = new Vector2(positionX, positionY - 25);
			_playerTotalScore.Visible = true;
			_playerTotalScore.Folder = this;
			// This text is replaced with the live score at the end of every OnRender call.
			_playerTotalScore.Text = "Ghost Busters!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!";	

			// Setup the input actions on this screen
			SetupInputMap();
		}

		public void OnMainScreenWake(GUIControl mainGUI)
		{
		}

		//
		// So here we're mapping the keys that do things on this screen
		// 
		private void SetupInputMap()
		{
			// A is select
			this.InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A,
				null, On_Option1_Select);
            // The keyboard is looked up by device name. Enter runs the same action as the gamepad
            // A button.
            int idx = InputManager.Instance.FindDevice("keyboard");
			this.InputMap.BindCommand(idx, (int)Keys.Enter,
				null, On_Option1_Select);
		}

		//
		// Do things while the GUI is alive
		//
		public override void OnRender(Vector2 offset, RectangleF updateRect)
		{
			// The base draws before the text is updated, so the shown score can lag one frame
			// behind.
			base.OnRender(offset, updateRect);

			// update the player's score
			_playerTotalScore.Text = "Player Total Score: " + Game.Instance.GameState.PlayerTotalScore;
		}

		//
		// Functions to select the various key options
		//
		private void Select()
		{
			((GUIButton)_buttons[_currentSelection]).OnSelectedDelegate.Invoke();
		}

		private void On_Option1_Select()
		{
            // Loads whichever level GameState currently holds as NextLevel.
            Game.Instance.NextLevel(Game.Instance.GameState.NextLevel);
		}

		private void On_Option2_Select()
		{
            Game.Instance.NextLevel(Game.Instance.GameState.NextLevel);
		}
        
	}
}
