using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using GarageGames.Torque.GameUtil;
using GarageGames.Torque.GUI;

namespace StarterGame2D
{
    /// <summary>
    /// The start: holds the game state, sounds and saved scores, and puts the start screen on the
    /// canvas.
    /// </summary>
    public class Game : TorqueGame
    {
        private static Game _myGame;
        private GameState _gameState;
        private SoundGroup _soundGroup;
        private Cue _musicCue;
        private SaveData _saveData = new SaveData();

        public static Game Instance
        {
            get { return _myGame; }
        }

        public GameState GameState
        {
            get { return _gameState; }
        }

        public SoundGroup SoundGroup
        {
            get { return _soundGroup; }
        }

        /// <summary>
        /// Never null: a silent cue until a level plays its music.
        /// </summary>
        public Cue MusicCue
        {
            get { return _musicCue; }
            set { _musicCue = value; }
        }

        /// <summary>
        /// The pad that pressed Start; kept as the game state's player index, the pad whose
        /// unplugging pauses the game.
        /// </summary>
        public int Player1ControllerIndex
        {
            get { return (int)_gameState.PlayerIndex; }
            set { _gameState.PlayerIndex = (PlayerIndex)value; }
        }

        public SaveData SaveData
        {
            get { return _saveData; }
            set { _saveData = value; }
        }

        static void Main()
        {
            Game game = new Game();
            game.Run();
        }

        public Game()
        {
            // GameState reads the window size through Instance, so Instance is set first.
            _myGame = this;
            _gameState = new GameState();
            _soundGroup = new SoundGroup("data\\sounds\\Win\\Sound Bank.xsb", "data\\sounds\\Win\\Wave Bank.xwb");
            _musicCue = _soundGroup.GetCue("");
        }

        protected override void BeginRun()
        {
            base.BeginRun();
            GUICanvas.Instance.SetContentControl(new GuiStartScreen());
        }

        /// <summary>
        /// The game timer runs on the elapsed seconds, and the engine on the game's time scale.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            _gameState.GameTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            Engine.TimeScale = _gameState.GameTimeScale;
            base.Update(gameTime);
        }

        public void NextLevel(string level)
        {
            SceneLoader.UnloadLastScene();
            GUICanvas.Instance.SetContentControl(new GuiPlay());
            _gameState.LevelComplete = false;
            _gameState.CurrentLevel = level;
            SceneLoader.Load(level);
        }

        public static void SetEngineTimeStepToFree()
        {
            Instance.IsFixedTimeStep = false;
        }
    }
}
