/*
 * Drives the game's GUI screens with typed input lines and frames. After each step it checks which
 * content control is showing, what the canvas screen text holds, which sound cues played, and what
 * GameState and SaveData contain. Each test starts a new game through the shared TestGame helpers,
 * and most reach the main menu with ToMenu first, so the highlight always begins on the first
 * item. Trial and full versions are compared: they differ in menu items, in whether Play loads
 * saved scores, in what High Scores opens, in whether Exit ends the game, and in whether the
 * purchase banner is drawn.
 */
using System.Linq;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using Xunit;
using static StarterGame2D.Tests.TestGame;

namespace StarterGame2D.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void StartOnAPadMakesItPlayerOneAndOpensTheMenu()
        {
            // Start already runs one frame, so the start screen is the content before any input
            // arrives.
            Start();
            Assert.IsType<GuiStartScreen>(Content);

            // Start is pressed on pad 1, and the assertion shows the player-one controller index
            // is taken from the pad that pressed it, not fixed at zero.
            Input("gamepad1 Start");

            Assert.IsType<GuiMainMenu>(Content);
            Assert.Equal(1, Game.Instance.Player1ControllerIndex);
        }

        [Fact]
        public void MenuMovesTheHighlightAndClicks()
        {
            ToMenu();
            // Pad Down, thumbstick down and thumbstick up move the highlight a net one step, from
            // the first item to the second; each move plays one menuclick cue, three in all.
            Input("gamepad0 Down", "gamepad0 LeftThumbDown", "gamepad0 LeftThumbUp");

            // The highlighted item is drawn with its _hi image, so the screen text names that
            // image path.
            Assert.Contains("data\\images\\UI\\menu_2_hi", Screen);
            Assert.DoesNotContain("menu_6_hi", Screen);
            Assert.Equal(3, Played.Count(cue => cue == "menuclick"));
        }

        [Theory]
        [InlineData(true, "menu_4_hi", "menu_5_hi")]
        [InlineData(false, "menu_3_hi", "menu_5_hi")]
        public void MenuWrapsAtBothEnds(bool trial, string beforeLast, string last)
        {
            // In both versions one Up from the first item wraps to menu_5_hi. The next Up reaches
            // menu_4_hi in the trial but menu_3_hi in the full version, so the full menu steps
            // over item 4. Two Downs then pass the last item and wrap to the first. The trial also
            // draws one more plain menu_ image line than the full version, six against five.
            ToMenu(trial);
            Input("gamepad0 Up");
            Assert.Contains(last, Screen);
            Input("gamepad0 Up");
            Assert.Contains(beforeLast, Screen);
            Input("gamepad0 Down", "gamepad0 Down");
            Assert.Contains("menu_1_hi", Screen);
            Assert.Equal(trial ? 6 : 5, Lines.Count(line => line.Contains("menu_") && !line.Contains("_hi")));
        }

        [Fact]
        public void PlayOpensTheTableWithSavedScoresInTheFullVersion()
        {
            ToMenu(trial: false);
            // Scores are written after the menu is up and before A, so the 500 read back below
            // shows the file was read when Play was chosen.
            SaveScores(ScoresXml("AAA", 500));
            Input("gamepad0 A");

            Assert.IsType<GuiPlay>(Content);
            Assert.False(State.InMenu);
            Assert.False(State.LevelComplete);
            Assert.Equal(500, Game.Instance.SaveData.Scores[0].Score);
            // Single also requires that exactly one scene was loaded, the first table level.
            Assert.Equal("data\\levels\\ElitePinHDLvl1.txscene", Game.Instance.SceneLoader.LoadedScenes.Single());
        }

        [Fact]
        public void PlayInTheTrialLeavesTheSaveDataAlone()
        {
            ToMenu();
            SaveScores(ScoresXml("AAA", 500));
            // Assert.Same compares references, so in the trial Play must neither reload nor
            // replace the SaveData object.
            SaveData before = Game.Instance.SaveData;
            Input("gamepad0 A");

            Assert.IsType<GuiPlay>(Content);
            Assert.Same(before, Game.Instance.SaveData);
        }

        [Fact]
        public void HudShowsTheGameState()
        {
            ToMenu();
            Input("gamepad0 A");
            // The state is changed after Play opens, and one frame then lets the HUD redraw from
            // it.
            State.PlayerTotalScore = 1234;
            State.BonusMultiplier = 3;
            State.Continues = 2;
            State.GameMessage = "Bonus Ball!";
            State.MissionHits = 4;
            Frames(1);

            // The whole screen text is compared line by line, so order matters. The mission line
            // reads Begin Mission because no mission was made active, and the trial's XBUYING
            // banner comes last, after an empty line.
            Assert.Equal(new[] { "GuiPlay", "Score:", "Multiplier 3X", "1234", "Balls: 2", "Bonus Ball!", "Begin Mission", "Hits Left: 4", "", "data\\images\\XBUYING" }, Lines);
        }

        [Theory]
        [InlineData(true, "Ramp Run", "Ramp Run")]
        [InlineData(false, "Mission Complete", "Mission Complete")]
        [InlineData(false, "Ramp Run", "Begin Mission")]
        public void HudMissionLine(bool active, string mission, string shown)
        {
            ToMenu();
            Input("gamepad0 A");
            State.MissionActive = active;
            State.CurrentMission = mission;
            Frames(1);

            // The mission line is the one just above Hits Left. An active mission shows its own
            // name, an inactive one shows Begin Mission, but Mission Complete is shown even when
            // inactive.
            Assert.Equal(shown, Lines[System.Array.FindIndex(Lines, line => line.StartsWith("Hits Left")) - 1]);
        }

        [Fact]
        public void HudShowsThePauseBoxWhilePausedAndNoBannerInTheFullVersion()
        {
            // In the full version no purchase banner is drawn, and PauseBox1 shows only while
            // Paused is true, disappearing one frame after it is cleared.
            ToMenu(trial: false);
            Input("gamepad0 A");
            State.Paused = true;
            Frames(1);
            Assert.Contains("data\\images\\PauseBox1", Screen);
            Assert.DoesNotContain("XBUYING", Screen);

            State.Paused = false;
            Frames(1);
            Assert.DoesNotContain("PauseBox1", Screen);
        }

        [Fact]
        public void HighScoresListTheTopFiveHighestFirst()
        {
            ToMenu(trial: false);
            // Seven unsorted scores are saved; only the top five should be listed, highest first,
            // so FFF 50 and GGG 10 drop off.
            SaveScores(ScoresXml("EEE", 100, "AAA", 500, "GGG", 10, "CCC", 300, "BBB", 400, "FFF", 50, "DDD", 200));
            // A total of 300 with HighScore set matches CCC's row, which is expected in Crimson
            // below while BBB's stays Black.
            State.PlayerTotalScore = 300;
            State.HighScore = true;
            Input("gamepad0 Down", "gamepad0 A");
            Frames(1);

            Assert.Equal("GuiLevelComplete", Content.Name);
            // Empty GUIText entries are filtered out so only the score rows remain.
            GUIText[] rows = GUICanvas.Instance.Rendered.OfType<GUIText>().Where(text => text.Text.Length > 0).ToArray();
            Assert.Equal(new[] { "1. AAA", "2. BBB", "3. CCC", "4. DDD", "5. EEE" }, rows.Select(row => row.Text.Substring(0, 6)));
            // The first row is rank, tag, a run of 80 dots, then the score: 1. AAA, 80 dots, 500.
            Assert.Equal("1. AAA" + new string('.', 80) + "500", rows[0].Text);
            Assert.Equal(Color.Crimson, ((GUITextStyle)rows[2].Style).TextColor[0]);
            Assert.Equal(Color.Black, ((GUITextStyle)rows[1].Style).TextColor[0]);

            Input("keyboard Enter");
            Assert.IsType<GuiMainMenu>(Content);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<SaveData><Scores><HighScore>")]
        public void HighScoresWithoutReadableDataShowAnEmptyTable(string saved)
        {
            ToMenu(trial: false);
            // A missing file (null case) and a file cut off mid-XML both leave Scores empty
            // without failing, and the table still draws five ranks with nothing after them.
            if (saved != null)
            {
                SaveScores(saved);
            }
            Input("gamepad0 Down", "gamepad0 A");

            Assert.Empty(Game.Instance.SaveData.Scores);
            Assert.Equal(new[] { "1. ", "2. ", "3. ", "4. ", "5. " },
                GUICanvas.Instance.Rendered.OfType<GUIText>().Select(text => text.Text).Where(text => text.Length > 0));
            Input("gamepad0 A");
            Assert.IsType<GuiMainMenu>(Content);
        }

        [Fact]
        public void TrialHighScoresShowThePurchaseScreen()
        {
            // In the trial, the same Down then A opens the purchase screen instead of the score
            // table, and A goes back to the menu.
            ToMenu();
            Input("gamepad0 Down", "gamepad0 A");
            Assert.IsType<GuiGameOverPurchase>(Content);

            Input("gamepad0 A");
            Assert.IsType<GuiMainMenu>(Content);
        }

        [Fact]
        public void InstructionsOpenAndGoBack()
        {
            ToMenu();
            // Two Downs select Instructions, and pad Back returns to the menu.
            Input("gamepad0 Down", "gamepad0 Down", "gamepad0 A");
            Assert.IsType<GuiInstructions>(Content);

            Input("gamepad0 Back");
            Assert.IsType<GuiMainMenu>(Content);
        }

        [Fact]
        public void CreditsOpenAndGoBack()
        {
            ToMenu();
            // Three Ups, wrapping from the first item, select Credits, and keyboard Escape
            // returns.
            Input("gamepad0 Up", "gamepad0 Up", "gamepad0 Up", "gamepad0 A");
            Assert.IsType<GuiCreditsScreen>(Content);

            Input("keyboard Escape");
            Assert.IsType<GuiMainMenu>(Content);
        }

        [Fact]
        public void BuyOpensTheBuyScreen()
        {
            ToMenu();
            // Two Ups select Buy, and keyboard Enter returns.
            Input("gamepad0 Up", "gamepad0 Up", "gamepad0 A");
            Assert.IsType<GuiBuyScreen>(Content);

            Input("keyboard Enter");
            Assert.IsType<GuiMainMenu>(Content);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ExitEndsTheFullVersionAndOffersTheTrialTheBuyScreen(bool trial)
        {
            Game game = ToMenu(trial);
            bool exited = false;
            game.Exiting += (sender, args) => exited = true;
            // One Up wraps to Exit. The full version raises Exiting, while the trial shows the buy
            // screen and never raises it.
            Input("gamepad0 Up", "gamepad0 A");

            Assert.Equal(!trial, exited);
            Assert.Equal(trial, Content is GuiBuyScreen);
        }

        [Fact]
        public void LevelCompleteShowsTheScoreAndLoadsTheNextLevel()
        {
            Start();
            State.PlayerTotalScore = 4200;
            State.NextLevel = "data\\levels\\Level2.txscene";
            State.LevelComplete = true;
            // The level-complete screen is set directly, after LevelComplete and NextLevel; two
            // frames let it draw the total score.
            GUICanvas.Instance.SetContentControl(new GuiLevelComplete());
            Frames(2);
            Assert.Contains("Player Total Score: 4200", Screen);

            // Enter starts the next level: LevelComplete is cleared, NextLevel becomes
            // CurrentLevel, and its scene is the last one loaded.
            Input("keyboard Enter");
            Assert.IsType<GuiPlay>(Content);
            Assert.False(State.LevelComplete);
            Assert.Equal("data\\levels\\Level2.txscene", State.CurrentLevel);
            Assert.Equal("data\\levels\\Level2.txscene", Game.Instance.SceneLoader.LoadedScenes.Last());
        }

        [Fact]
        public void ThanksScreenGoesBackToTheMenu()
        {
            Start();
            foreach (string line in new[] { "gamepad0 A", "gamepad0 Back", "keyboard A", "keyboard Enter", "keyboard Escape" })
            {
                // The thank-you screen is set again before each line, so each of the five pad and
                // keyboard inputs is shown to return to the menu on its own.
                GUICanvas.Instance.SetContentControl(new GuiThankScreen());
                Input(line);
                Assert.IsType<GuiMainMenu>(Content);
            }
        }
    }
}
