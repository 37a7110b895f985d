/*
 * Shows the game-over screen: a background bitmap, a total-score line and a five-row high score
 * table built from the saved scores. The constructor creates each text control and its layout. It
 * then binds the first player's gamepad A button and the keyboard's Enter key to a handler that
 * returns to the main menu. OnRender rewrites the table rows on every frame from
 * Game.Instance.SaveData.Scores. It pads each name with dots so the scores line up, and turns a
 * row crimson when it holds the player's new high score.
 */
using System.Collections;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Sim;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Util;
using GarageGames.Torque.Core;
using GarageGames.Torque.XNA;

namespace StarterGame2D
{
    /// <summary>
    /// Game over screen showing the high score table.
    /// </summary>
    class GuiGameOver : GUIBitmap, IGUIScreen
    {

        /// <summary>
        /// Total-score line, placed one row step above the table at (250, 100).
        /// </summary>
        private GUIText _playerTotalScore;
        private GUIText _score1;
        /// <summary>
        /// The controls ending in n sit 50 units left of their rows, use the centered style and are
        /// created with empty text.
        /// </summary>
        private GUIText _score1n;
        private GUIText _score2;
        private GUIText _score2n;
        private GUIText _score3;
        private GUIText _score3n;
        private GUIText _score4;
        private GUIText _score4n;
        private GUIText _score5;
        private GUIText _score5n;
        /// <summary>
        /// These initializers are replaced by new instances in the constructor.
        /// </summary>
        private GUITextStyle styleMain = new GUITextStyle();
        private GUITextStyle styleScore = new GUITextStyle();
        /// <summary>
        /// Highlight style for a row matching the player's score: the same font and left alignment
        /// as styleMain, with crimson text.
        /// </summary>
        private GUITextStyle styleHigh = new GUITextStyle();

        private int _currentSelection;

        private GUIButton option3 = new GUIButton();

        private ArrayList _buttons = new ArrayList();

        /// <summary>
        /// Holds the dot count plus one for the row being built in OnRender; it is recomputed for
        /// every row.
        /// </summary>
        private int _tmpLength;

        public GuiGameOver()
        {

            Name = "GuiLevelComplete";

            GUIBitmapStyle style = new GUIBitmapStyle();
            Style = style;
            Bitmap = "data\\images\\ui\\HighScoresScreen1";

            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Arcade16";
            styleMain.TextColor[0] = Color.Black;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.Left;
            styleMain.PreserveAspectRatio = true;

            styleScore = new GUITextStyle();
            styleScore.FontType = "data\\fonts\\Arcade16";
            styleScore.TextColor[0] = Color.Black;
            styleScore.SizeToText = false;
            styleScore.Alignment = TextAlignment.Center;
            styleScore.PreserveAspectRatio = true;

            styleHigh = new GUITextStyle();
            styleHigh.FontType = "data\\fonts\\Arcade16";
            styleHigh.TextColor[0] = Color.Crimson;
            styleHigh.SizeToText = false;
            styleHigh.Alignment = TextAlignment.Left;
            styleHigh.PreserveAspectRatio = true;

            // Layout grid: rows are 50 units apart from y 150, so table row k (1 to 5) sits at y
            // 150 + 50k, from 200 to 400, and the total line sits at y 100.
            float xMain = 250;
            float yMain = 150;
            float yInc = 50;
            float xScoreInc = -50;

            _playerTotalScore = new GUIText();
            _playerTotalScore.Style = styleMain;
            _playerTotalScore.Size = new Vector2(650, 120);
            _playerTotalScore.Position = new Vector2(xMain, yMain - (yInc * 1));
            _playerTotalScore.Visible = true;
            // Setting Folder to this screen attaches the text as one of its child controls.
            _playerTotalScore.Folder = this;
            _playerTotalScore.Text = "";

            _score1n = new GUIText();
            _score1n.Style = styleScore;
            _score1n.Size = new Vector2(750, 200);
            _score1n.Position = new Vector2(xMain + xScoreInc, yMain + (yInc * 1));
            _score1n.Visible = true;
            _score1n.Folder = this;
            _score1n.Text = "";

            _score1 = new GUIText();
            _score1.Style = styleMain;
            _score1.Size = new Vector2(750, 200);
            _score1.Position = new Vector2(xMain, yMain + (yInc * 1));
            _score1.Visible = true;
            _score1.Folder = this;
            // Row prefixes stay as set here until OnRender fills the rows, so a row with no saved
            // score keeps just its number.
            _score1.Text = "1. ";

            _score2n = new GUIText();
            _score2n.Style = styleScore;
            _score2n.Size = new Vector2(750, 200);
            _score2n.Position = new Vector2(xMain + xScoreInc, yMain + (yInc * 2));
            _score2n.Visible = true;
            _score2n.Folder = this;
            _score2n.Text = "";

            _score2 = new GUIText();
             _score2.Style = styleMain;
            _score2.Size = new Vector2(750, 200);
            _score2.Position = new Vector2(xMain, yMain + (yInc * 2));
            _score2.Visible = true;
            _score2.Folder = this;
            _score2.Text = "2. ";

            _score3n = new GUIText();
            _score3n.Style = styleScore;
            _score3n.Size = new Vector2(750, 200);
            _score3n.Position = new Vector2(xMain + xScoreInc, yMain + (yInc * 3));
            _score3n.Visible = true;
            _score3n.Folder = this;
            _score3n.Text = "";

            _score3 = new GUIText();
            _score3.Style = styleMain;
            _score3.Size = new Vector2(750, 200);
            _score3.Position = new Vector2(xMain, yMain + (yInc * 3));
            _score3.Visible = true;
            _score3.Folder = this;
            _score3.Text = "3. ";

            _score4n = new GUIText();
            _score4n.Style = styleScore;
            _score4n.Size = new Vector2(750, 200);
            _score4n.Position = new Vector2(xMain + xScoreInc, yMain + (yInc * 4));
            _score4n.Visible = true;
            _score4n.Folder = this;
            _score4n.Text = "";

            _score4 = new GUIText();
            _score4.Style = styleMain;
            _score4.Size = new Vector2(750, 200);
            _score4.Position = new Vector2(xMain, yMain + (yInc * 4));
            _score4.Visible = true;
            _score4.Folder = this;
            _score4.Text = "4. ";

            _score5n = new GUIText();
            _score5n.Style = styleScore;
            _score5n.Size = new Vector2(750, 200);
            _score5n.Position = new Vector2(xMain + xScoreInc, yMain + (yInc * 5));
            _score5n.Visible = true;
            _score5n.Folder = this;
            _score5n.Text = "";

            _score5 = new GUIText();
            _score5.Style = styleMain;
            _score5.Size = new Vector2(750, 200);
            _score5.Position = new Vector2(xMain, yMain + (yInc * 5));
            _score5.Visible = true;
            _score5.Folder = this;
            _score5.Text = "5. ";

            // Input is bound once, at construction, and both bindings lead to On_Option1_Select.
            SetupInputMap();

        }


        /// <summary>
        /// Called when this screen awakens, to 'refresh' things like button states
        /// that may have been changed by an option screen.
        /// </summary>
        /// <param name="mainGUI"></param>
        public void OnMainScreenWake(GUIControl mainGUI)
        {

        }


        private void SetupInputMap()
        {
            // Check player controllers

            InputMap.BindCommand(Game.Instance.Player1ControllerIndex,
               (int)XGamePadDevice.GamePadObjects.A, null, On_Option1_Select);

            // check keyboard and mouse
            int keyboardIndex = InputManager.Instance.FindDevice("keyboard");
            // Enter on the keyboard does the same as the gamepad A button.
            InputMap.BindCommand(keyboardIndex, (int)Keys.Enter, null, On_Option1_Select);

        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            base.OnRender(offset, updateRect);

            // render lotd
            for (int i = 0; i < Game.Instance.SaveData.Scores.Count; i++)
            {
                // Worked example: a 5-digit score gives 45 - (int)13 = 32 and tmpLength 82. An
                // 8-character tag subtracts (int)20.8 = 20, leaving _tmpLength 62, so the loop
                // adds 61 dots. Longer scores or tags get fewer dots, so each number ends near the
                // same column.
                int tmpScore = 45 - (int)(Game.Instance.SaveData.Scores[i].Score.ToString().Length * 2.6);
                int tmpLength = 50 + tmpScore;

                _tmpLength = tmpLength - (int)(Game.Instance.SaveData.Scores[i].GamerTag.Length * 2.6);

                // Each row's text is rebuilt from scratch on every render, so dots do not pile up
                // across frames; saved scores beyond the fifth are not shown.
                if (i == 0)
                {
                    _score1.Text = "1. " + Game.Instance.SaveData.Scores[i].GamerTag;
                    // Starting at 1, the loop adds _tmpLength - 1 dots, and a value of 1 or less
                    // adds none.
                    for (int c = 1; c < _tmpLength; c++)
                    {
                        _score1.Text = _score1.Text + ".";
                    }

                    // Every row whose score equals the player's total is highlighted when
                    // HighScore is set, so tied rows all turn crimson. Nothing here switches a row
                    // back to styleMain.
                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) & (Game.Instance.GameState.HighScore))
                    {
                        _score1.Style = styleHigh;
                    }
                    _score1.Text = _score1.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }
                else if (i == 1)
                {
                    _score2.Text = "2. " + Game.Instance.SaveData.Scores[i].GamerTag;
                    for (int c = 1; c < _tmpLength; c++)
                    {
                        _score2.Text = _score2.Text + ".";
                    }

                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) & (Game.Instance.GameState.HighScore))
                    {
                        _score2.Style = styleHigh;
                    }
                    _score2.Text = _score2.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }
                else if (i == 2)
                {
                    _score3.Text = "3. " + Game.Instance.SaveData.Scores[i].GamerTag;
                    for (int c = 1; c < _tmpLength; c++)
                    {
                        _score3.Text = _score3.Text + ".";
                    }

                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) & (Game.Instance.GameState.HighScore))
                    {
                        _score3.Style = styleHigh;
                    }
                    _score3.Text = _score3.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }
                else if (i == 3)
                {
                    _score4.Text = "4. " + Game.Instance.SaveData.Scores[i].GamerTag;
                    for (int c = 1; c < _tmpLength; c++)
                    {
                        _score4.Text = _score4.Text + ".";
                    }

                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) & (Game.Instance.GameState.HighScore))
                    {
                        _score4.Style = styleHigh;
                    }
                    _score4.Text = _score4.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }
                else if (i == 4)
                {
                    _score5.Text = "5. " + Game.Instance.SaveData.Scores[i].GamerTag;
                    for (int c = 1; c < _tmpLength; c++)
                    {
                        _score5.Text = _score5.Text + ".";
                    }

                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) & (Game.Instance.GameState.HighScore))
                    {
                        _score5.Style = styleHigh;
                    }
                    _score5.Text = _score5.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }
            }
        }

        /// <summary>
        /// Calls the selected delegate of the button at _currentSelection in _buttons, so the index
        /// must lie within the list.
        /// </summary>
        private void Select()
        {
            ((GUIButton)(_buttons[_currentSelection])).OnSelectedDelegate();
        }

        /// <summary>
        /// Plays the click sound and replaces the canvas content with a new main menu, which takes
        /// this screen off the canvas.
        /// </summary>
        private void On_Option1_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiMainMenu myGUI = new GuiMainMenu();
            GUICanvas.Instance.SetContentControl(myGUI);
        }

        private void On_Option2_Select()
        {
            // Passes GameState.NextLevel to Game.NextLevel to move on to that level.
            Game.Instance.NextLevel(Game.Instance.GameState.NextLevel);
        }

    }
}
