/*
 * Builds the main menu screen as a bitmap background with a vertical column of entries, driven
 * from player one's gamepad. Each entry is a pair of bitmaps at the same spot: a plain one that
 * always shows, and a highlighted one that shows only while that entry is selected. The
 * constructor fills the parallel arrays _list and _actionList in display order, and index ends as
 * the entry count. Moving up or down swaps which highlight is visible, and releasing A runs the
 * matching action. Actions swap the canvas content to another screen, start the first level or
 * exit, and trial mode changes several of them.
 */
#region Using Statements
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework.GamerServices;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Storage;
using System.Collections;
using System;
#endregion

namespace StarterGame2D
{
    public class GuiMainMenu : GUIBitmap, IGUIScreen
    {
        private GUIBitmap _playBut;
        private GUIBitmap _scoreBut;
        private GUIBitmap _creditsBut;
        private GUIBitmap _instructions;
        private GUIBitmap _buyBut;
        private GUIBitmap _exitBut;
        /// <summary>
        /// Count of entries added so far. After the constructor it is 5 in the full game and 6 in
        /// trial mode, and MoveUp and MoveDown wrap on it.
        /// </summary>
        private int index = 0;
        private bool _showBuy;
        /// <summary>
        /// Index into _list and _actionList of the highlighted entry. It starts at 0, matching
        /// _playBut being the only highlight made visible in the constructor.
        /// </summary>
        private int _currentSelection = 0;
        /// <summary>
        /// Highlight bitmaps in menu order. The array is sized for the six entries of trial mode,
        /// so the full game leaves the last slot null.
        /// </summary>
        private GUIBitmap[] _list = new GUIBitmap[6];
        /// <summary>
        /// Parameterless callback type for the menu actions held in _actionList, which lines up
        /// slot for slot with _list.
        /// </summary>
        public delegate void _action();
        private _action[] _actionList = new _action[6];
        GUIButton option3 = new GUIButton();
        ArrayList _buttons = new ArrayList();

        public GuiMainMenu()
        {
            Name = "GuiMainMenu";
            GUIBitmapStyle tempStyle = new GUIBitmapStyle();
            Style = tempStyle;
            this.Bitmap = "data\\images\\UI\\MainMenuScreen";
            Vector2 tempStart, tempSize;
            // Top-left of the first entry. Each later entry moves down by placement, so in trial
            // mode the Y values are 130, 202, 274, 346, 418 and 490, and in the full game the exit
            // entry sits at 418.
            tempStart = new Vector2(816, 130);
            tempSize = new Vector2(312, 96);
            int placement = 72;
            // One style is shared by every entry bitmap, sizing each to its image while keeping
            // its aspect ratio.
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = true;
            style.PreserveAspectRatio = true;
            // Plain, always visible image for the first entry; the highlighted copy below is drawn
            // over it at the same position.
            GUIBitmap temp1 = new GUIBitmap();
            temp1.Style = style;
            temp1.Bitmap = "data\\images\\UI\\menu_1";
            temp1.Size = tempSize;
            temp1.Position = tempStart;
            temp1.Visible = true;
            temp1.Folder = this;
            _playBut = new GUIBitmap();
            _playBut.Style = style;
            _playBut.Bitmap = "data\\images\\UI\\menu_1_hi";
            _playBut.Position = tempStart;
            _playBut.Size = tempSize;
            // Only the first highlight starts visible, since the selection starts at 0.
            _playBut.Visible = true;
            _playBut.Folder = this;
            _list[index] = _playBut;
            _actionList[index] = On_Option1_Select;
            // Step down for the next entry and advance index so both arrays stay in step.
            tempStart.Y = tempStart.Y + placement;
            index++;
            GUIBitmap temp2 = new GUIBitmap();
            temp2.Style = style;
            temp2.Bitmap = "data\\images\\UI\\menu_2";
            temp2.Size = tempSize;
            temp2.Position = tempStart;
            temp2.Visible = true;
            temp2.Folder = this;
            _scoreBut = new GUIBitmap();
            _scoreBut.Style = style;
            _scoreBut.Bitmap = "data\\images\\UI\\menu_2_hi";
            _scoreBut.Size = tempSize;
            _scoreBut.Position = tempStart;
            _scoreBut.Visible = false;
            _scoreBut.Folder = this;
            _list[index] = _scoreBut;
            _actionList[index] = On_Option2_Select;
            tempStart.Y = tempStart.Y + placement;
            index++;


            // The instructions entry comes third on screen, before credits, so its action sits at
            // slot 2 even though its handler is numbered 4.
            GUIBitmap temp4 = new GUIBitmap();
            temp4.Style = style;
            temp4.Bitmap = "data\\images\\UI\\menu_6";
            temp4.Size = tempSize;
            temp4.Position = tempStart;
            temp4.Visible = true;
            temp4.Folder = this;
            _instructions = new GUIBitmap();
            _instructions.Style = style;
            _instructions.Bitmap = "data\\images\\UI\\menu_6_hi";
            _instructions.Size = tempSize;
            _instructions.Position = tempStart;
            _instructions.Visible = false;
            _instructions.Folder = this;
            _list[index] = _instructions;
            _actionList[index] = On_Option4_Select;
            tempStart.Y = tempStart.Y + placement;
            index++;

            GUIBitmap temp3 = new GUIBitmap();
            temp3.Style = style;
            temp3.Bitmap = "data\\images\\UI\\menu_3";
            temp3.Size = tempSize;
            temp3.Position = tempStart;
            temp3.Visible = true;
            temp3.Folder = this;
            _creditsBut = new GUIBitmap();
            _creditsBut.Style = style;
            _creditsBut.Bitmap = "data\\images\\UI\\menu_3_hi";
            _creditsBut.Size = tempSize;
            _creditsBut.Position = tempStart;
            _creditsBut.Visible = false;
            _creditsBut.Folder = this;
            _list[index] = _creditsBut;
            _actionList[index] = On_Option3_Select;
            tempStart.Y = tempStart.Y + placement;
            index++;

            // The buy entry exists only in trial mode. Without it, exit takes slot 4 and index
            // ends at 5 instead of 6.
            if (Guide.IsTrialMode)
            {
                GUIBitmap temp5 = new GUIBitmap();
                temp5.Style = style;
                temp5.Bitmap = "data\\images\\UI\\menu_4";
                temp5.Size = tempSize;
                temp5.Position = tempStart;
                temp5.Visible = true;
                temp5.Folder = this;
                _buyBut = new GUIBitmap();
                _buyBut.Style = style;
                _buyBut.Bitmap = "data\\images\\UI\\menu_4_hi";
                _buyBut.Size = tempSize;
                _buyBut.Position = tempStart;
                _buyBut.Visible = false;
                _buyBut.Folder = this;
                _list[index] = _buyBut;
                _actionList[index] = On_Option5_Select;
                tempStart.Y = tempStart.Y + placement;
                index++;
            }

            GUIBitmap temp6 = new GUIBitmap();
            temp6.Style = style;
            temp6.Bitmap = "data\\images\\UI\\menu_5";
            temp6.Size = tempSize;
            temp6.Position = tempStart;
            temp6.Visible = true;
            temp6.Folder = this;
            _exitBut = new GUIBitmap();
            _exitBut.Style = style;
            _exitBut.Bitmap = "data\\images\\UI\\menu_5_hi";
            _exitBut.Size = tempSize;
            _exitBut.Position = tempStart;
            _exitBut.Visible = false;
            _exitBut.Folder = this;
            _list[index] = _exitBut;
            _actionList[index] = On_Option6_Select;
            index++;
            // Bindings are made after every entry exists, since the bound handlers read _list and
            // index.
            SetupInputMap();
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        private void SetupInputMap()
        {
            // Looks up the gamepad for player one's controller index, so only that pad drives the
            // menu.
            int deviceid = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            this.InputMap.BindCommand(deviceid, (int)XGamePadDevice.GamePadObjects.Up, new InputMap.MakeDelegate(MoveUp), null);
            this.InputMap.BindCommand(deviceid, (int)XGamePadDevice.GamePadObjects.Down, new InputMap.MakeDelegate(MoveDown), null);
            this.InputMap.BindCommand(deviceid, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, new InputMap.MakeDelegate(MoveUp), null);
            this.InputMap.BindCommand(deviceid, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, new InputMap.MakeDelegate(MoveDown), null);
            // Select is bound as a break delegate, so the action fires when A is released, not
            // when it is pressed.
            this.InputMap.BindCommand(deviceid, (int)XGamePadDevice.GamePadObjects.A, null, new InputMap.BreakDelegate(Select));
            // Start and B get bindings with no delegates, so pressing them on this screen runs
            // nothing.
            this.InputMap.BindCommand(deviceid, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            this.InputMap.BindCommand(deviceid, (int)XGamePadDevice.GamePadObjects.B, null, null);
        }

        private void MoveDown()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            _list[_currentSelection].Visible = false;
            // Wraps past the last entry; with five entries, moving down from 4 gives (4 + 1) % 5 =
            // 0.
            _currentSelection = (_currentSelection + 1) % index;
            _list[_currentSelection].Visible = true;
        }

        private void MoveUp()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            _list[_currentSelection].Visible = false;
            // Wraps from the first entry to the last at index - 1, e.g. 0 to 4 with five entries.
            _currentSelection = (_currentSelection > 0 ? _currentSelection - 1 : index - 1);
            _list[_currentSelection].Visible = true;
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            base.OnRender(offset, updateRect);
        }

        private void Select()
        {
            // Runs the action at the same slot as the visible highlight.
            _actionList[_currentSelection]();
        }

        private void On_Option1_Select()
        {
            GuiPlay menuLevel1 = new GuiPlay();
            Game.Instance.SoundGroup.PlaySound("ScorinPoints2");
            GUICanvas.Instance.SetContentControl(menuLevel1);
            // Marks the game as out of the menu with no level finished before the level loads.
            Game.Instance.GameState.InMenu = false;
            Game.Instance.GameState.LevelComplete = false;
            // Stored scores are read only in the full game; in trial mode SaveData is left as it
            // was.
            if (!Guide.IsTrialMode)
            {
                Game.Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
            }
            // Loads the first level scene after the play screen is in place.
            Game.Instance.SceneLoader.Load("data\\levels\\ElitePinHDLvl1.txscene");
        }

        private void On_Option2_Select()
        {
            if (!Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiGameOver gameOverGUI = new GuiGameOver();
                GUICanvas.Instance.SetContentControl(gameOverGUI);
                // Any failure while reading or sorting replaces SaveData with a new empty
                // instance, so the score screen still has data.
                try
                {
                    Game.Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
                    // Sorts ascending by Score and then reverses, leaving the highest score first.
                    Game.Instance.SaveData.Scores.Sort(
                        delegate(HighScore s1, HighScore s2) { return s1.Score.CompareTo(s2.Score); });
                    Game.Instance.SaveData.Scores.Reverse();
                }
                catch
                {
                    Game.Instance.SaveData = new SaveData();
                }
            }
            else
            {
                // Trial mode shows a purchase screen in place of the scores.
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiGameOverPurchase gameOverPurchaseGUI = new GuiGameOverPurchase();
                GUICanvas.Instance.SetContentControl(gameOverPurchaseGUI);
            }
        }

        private void On_Option3_Select()
        {
            Game.Instance.SoundGroup.PlaySound("ScorinPoints2");
            GuiCreditsScreen creditsGUI = new GuiCreditsScreen();
            GUICanvas.Instance.SetContentControl(creditsGUI);
        }

        private void On_Option4_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiInstructions instructionsGUI = new GuiInstructions();
            GUICanvas.Instance.SetContentControl(instructionsGUI);
        }

        private void On_Option5_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiBuyScreen buyGUI = new GuiBuyScreen();
            GUICanvas.Instance.SetContentControl(buyGUI);
        }

        private void On_Option6_Select()
        {
            // In trial mode the exit entry opens the buy screen instead of quitting; only the full
            // game exits here.
            if (Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiBuyScreen buyGUI = new GuiBuyScreen();
                GUICanvas.Instance.SetContentControl(buyGUI);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                TorqueEngineComponent.Instance.Exit();
            }
        }
    }
}
