/*
 * Builds the in-game heads-up display as a 1280x720 scene view on the GUI canvas and refreshes it
 * from the shared game state on every render. The constructor creates text controls that all share
 * one cyan, centered text style, plus two bitmaps for a pause backdrop and a trial-mode purchase
 * prompt, both hidden at first. OnRender then copies score, multiplier, remaining balls, the
 * current message and mission details from Game.Instance.GameState into those controls, switches
 * the two bitmaps on or off, and lets the base view draw.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Platform;
using GarageGames.Torque.SFX;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace StarterGame2D
{
	public class GuiPlay : GUISceneview, IGUIScreen
    {

        /// <summary>
        /// Label controls created once in the constructor; the texts given there are placeholders
        /// until OnRender overwrites them from GameState.
        /// </summary>
        private GUIText _playerScore1;
        private GUIText _score;
        private GUIText _missionName;
        private GUIText _missionHits;
        private GUIText _continues;
        private GUIText _missionNum;
        private GUIText _bonusMultiplier;
        private GUIText _gameMessage;
        private GUIBitmap _pauseBackground;
        private GUIBitmap _buyGame;

        /// <summary>
        /// Shared by every text control, so a change to this one style affects all labels at once.
        /// </summary>
        private GUITextStyle styleMain = new GUITextStyle();
        /// <summary>
        /// Replaced near the end of the constructor; both bitmaps end up using that second
        /// instance.
        /// </summary>
        private GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

        public GuiPlay()
        {
            GUIStyle style = new GUIStyle();
            this.Name = "GuiPlay";
            this.Style = style;
            // The 1280x720 size sets the coordinate space that all child positions below are given
            // in.
            Size = new Vector2(1280, 720);
            this.Folder = GUICanvas.Instance;

            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Arcade16";
			styleMain.TextColor[CustomColor.ColorBase] = Color.Cyan;
			styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyCenter;
			styleMain.PreserveAspectRatio = true;

           
            _playerScore1 = new GUIText();
            _playerScore1.Style = styleMain;
            _playerScore1.Position = new Vector2(800.0f, 500.0f);
            _playerScore1.Size = new Vector2(400.0f, 120.0f);
            _playerScore1.Visible = true;
            _playerScore1.Folder = this;
            _playerScore1.Text = "Score:";

            _bonusMultiplier = new GUIText();
            _bonusMultiplier.Style = styleMain;
            _bonusMultiplier.Position = new Vector2(800.0f, 400.0f);
            _bonusMultiplier.Size = new Vector2(400.0f, 120.0f);
            _bonusMultiplier.Visible = true;
            _bonusMultiplier.Folder = this;
            _bonusMultiplier.Text = "1X";

            _score = new GUIText();
            _score.Style = styleMain;
            _score.Position = new Vector2(800.0f, 525.0f);
            _score.Size = new Vector2(400.0f, 120.0f);
            _score.Visible = true;
            _score.Folder = this;
            _score.Text = "";

            _continues = new GUIText();
            _continues.Style = styleMain;
            _continues.Position = new Vector2(800.0f, 475.0f);
            _continues.Size = new Vector2(400.0f, 120.0f);
            _continues.Visible = true;
            _continues.Folder = this;
            _continues.Text = "Balls:"; 



            _gameMessage = new GUIText();
            _gameMessage.Style = styleMain;
            _gameMessage.Position = new Vector2(785.0f, 245.0f);
            _gameMessage.Size = new Vector2(400.0f, 120.0f);
            _gameMessage.Visible = true;
            _gameMessage.Folder = this;
            _gameMessage.Text = "hjk";

            
            _missionName = new GUIText();
            _missionName.Style = styleMain;
            _missionName.Position = new Vector2(785.0f, 350.0f);
            _missionName.Size = new Vector2(400.0f, 120.0f);
            _missionName.Visible = true;
            _missionName.Folder = this;
            _missionName.Text = "Time";
			
            
            _missionHits = new GUIText();
            _missionHits.Style = styleMain;
            _missionHits.Position = new Vector2(800.0f, 375.0f);
            _missionHits.Size = new Vector2(400.0f, 120.0f);
            _missionHits.Visible = true;
            _missionHits.Folder = this;
            _missionHits.Text = "Hits:";
            
            _missionNum = new GUIText();
            _missionNum.Style = styleMain;
            _missionNum.Position = new Vector2(800.0f, 400f);
            _missionNum.Size = new Vector2(400.0f, 120.0f);
            _missionNum.Visible = true;
            _missionNum.Folder = this;
            _missionNum.Text = "";

            _pauseBackground = new GUIBitmap();
            _pauseBackground.Style = bitmapStyle;
            _pauseBackground.Size = new Vector2(1280f, 720f);
            _pauseBackground.Bitmap = "data\\images\\PauseBox1";
            _pauseBackground.Folder = this;
            _pauseBackground.Visible = false;
            _pauseBackground.Position = new Vector2(0.0f, 0.0f);

            _buyGame = new GUIBitmap();
            _buyGame.Style = bitmapStyle;
            _buyGame.Bitmap = "data\\images\\XBUYING";
            _buyGame.Size = new Vector2(512f, 64f);
            _buyGame.Folder = this;
            _buyGame.Visible = false;



            // Every branch, whether ClientHeight is 480, 1080 or anything else, puts the purchase
            // prompt at (400, 600).
            switch (Game.Instance.GameState.ClientHeight)
            {
                case 480:
                    {
                        _buyGame.Position = new Vector2(400f, 600f);
                    }
                    break;
                default:
                    {
                        _buyGame.Position = new Vector2(400f, 600f);
                    }
                    break;
                case 1080:
                    {
                        _buyGame.Position = new Vector2(400f, 600f);
                    }
                    break;
            }

            // A fresh style with SizeToBitmap off is assigned to both bitmaps, replacing the one
            // set earlier, so the controls keep the explicit sizes given above instead of taking
            // their bitmap's size.
            bitmapStyle = new GUIBitmapStyle();
            bitmapStyle.SizeToBitmap = false;
            _pauseBackground.Style = bitmapStyle;
            _buyGame.Style = bitmapStyle;
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
		{
            // Runs every frame, so the labels track GameState without any separate update call;
            // for example a BonusMultiplier of 3 shows as "Multiplier 3X".
            _score.Text = Game.Instance.GameState.PlayerTotalScore.ToString();
            _bonusMultiplier.Text ="Multiplier "+ Game.Instance.GameState.BonusMultiplier.ToString()+"X";
            _continues.Text = "Balls: "+Game.Instance.GameState.Continues;
            _gameMessage.Text = Game.Instance.GameState.GameMessage;
          
               // The mission name shows while a mission is active or when it reads "Mission
               // Complete"; otherwise the label reads "Begin Mission". The ?? keeps a null name
               // from reaching the label.
               if (Game.Instance.GameState.MissionActive | Game.Instance.GameState.CurrentMission =="Mission Complete")
                    _missionName.Text = Game.Instance.GameState.CurrentMission ?? "";
               else
               {
                   _missionName.Text = "Begin Mission";

               }  
                _missionHits.Text = "Hits Left: " + Game.Instance.GameState.MissionHits;


            // The purchase prompt is visible only while the game runs in trial mode; it is checked
            // every frame, so it hides once trial mode ends.
            if(Guide.IsTrialMode)
            {
                _buyGame.Visible = true;
            }
            else
            {
                _buyGame.Visible = false;
            }

            // The full-screen pause backdrop follows GameState.Paused, which GameComponent sets
            // while the game is inactive, the Guide is open or the player's gamepad is
            // disconnected.
            if(Game.Instance.GameState.Paused)
            {
                _pauseBackground.Visible = true;
            }
            else
            {
                _pauseBackground.Visible = false;
               
            }

			// make sure we call the parent OnRender
			base.OnRender(offset, updateRect);
		}
    }
}
