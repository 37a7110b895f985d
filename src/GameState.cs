/*
 * Holds the game's mutable session data (scores, kill and rescue counters, timers, mode flags,
 * level names, mission and bonus state) as a Torque component attached to a 2D scene object. Other
 * code reads and writes all of it through plain properties, and no logic runs per tick, so values
 * change only when callers assign them. ResetGame returns the per-game counters and settings to
 * their starting values before a new game. ComputeGrade turns efficiency plus difficulty bonus
 * into a grade label. Registration is refused unless the owner is a T2DSceneObject.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using GarageGames.Torque.Core;
using GarageGames.Torque.Core.Xml;
using GarageGames.Torque.Sim;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;


namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class GameState : TorqueComponent, ITickObject
    {

        /// <summary>
        /// Fields start at their C# default (0, false or null) unless they have an initializer
        /// here, and ResetGame restores only some of them.
        /// </summary>
        private PlayerIndex _playerIndex;
        private int _playerTotalScore;
        private int _playerTotalMisses;
        private int _playerTotalRescues;
        private int _playerLevelScore ;
        private int _playerLevelMisses;
        private int _playerLevelRescues;
        private int _totalKillCount;
        private int _levelKillCount;
        /// <summary>
        /// Starts at 1, and ResetGame sets it back to 1 rather than 0.
        /// </summary>
        private int _levelDifficulty = 1;//level selection
        private int _playerLevelCivLost;
        private int _playerTotalCivLost;
        private int _playerNitroCount;
        private int _playerKillingSpreeCount;
        /// <summary>
        /// ResetGame does not touch these three point values, so a value changed through
        /// KillingSpreePoints, MultiKillPoints or NitroComboPoints stays in effect across games.
        /// </summary>
        private int _killingSpreePoints = 2000;
        private int _multiKillPoints = 200;
        private int _nitroComboPoints = 500;
        private int _levelZombiesToKill;
        private int _playerStage;
        private int _playerMultiCount;
        /// <summary>
        /// ResetGame also leaves _multiTimerOn, _multiTimer and _playerMultiCount as they are.
        /// </summary>
        private bool _multiTimerOn;
        private float _multiTimer;
        private int _levelCivilianRescues;
        private int _levelCivilianLosses;
        /// <summary>
        /// ResetGame clears _levelTimer, _pausedTime, _levelDuration and _nitroTimer but not
        /// _gameTimer, so the game timer keeps its value across a reset.
        /// </summary>
        private float _gameTimer;
        private float _levelTimer;
        private float _pausedTime;
        private float _levelDuration;
        private float _nitroTimer;
        private float _playerEffeciency;
        private float _playerDifficultyBonus;

        /// <summary>
        /// Read once from the game window when the component is constructed, so Game.Instance and
        /// its window must already exist by then. Later size changes reach these fields only
        /// through ClientWidth and ClientHeight.
        /// </summary>
        private int _clientWidth = Game.Instance.Window.ClientBounds.Width;
        private int _clientHeight = Game.Instance.Window.ClientBounds.Height;
        private float _uiSizeXMult;
        private float _uiSizeYMult;
        /// <summary>
        /// Starts true. ResetGame does not change it, nor the mode flags, pause flags, scope
        /// fields, level names or gamer tag below.
        /// </summary>
        private bool _inMenu = true;
        private bool _storyMode;
        private bool _arcadeMode;
        private bool _challengeMode;
        /// <summary>
        /// ResetGame restores this same 1.05.
        /// </summary>
        private float _gameTimeScale = 1.05f;
        /// <summary>
        /// Starts at 3, and ResetGame sets it back to 3.
        /// </summary>
        private int _continues = 3;
        private bool _scoped;
        private bool _timedLevel;
        private bool _levelComplete;
        private string _nextLevel;
        private string _currentLevel;
        private bool _paused;
        private bool _guidePaused;
        private float _scopeSpeedX;
        private float _scopeSpeedY;
        private string _currentMission;
        private bool _missionActive;
        private int _missionNumber;
        private int _missionHits;
        private string _gamerTag;
		/// <summary>
		/// _bonusLevel starts at 1 and is reset to 1. _maxBonusLevels has no initializer, and
		/// ResetGame leaves it alone.
		/// </summary>
		private int _bonusLevel = 1;
		private int _maxBonusLevels;
		/// <summary>
		/// Starts at 0 here, but ResetGame sets it to 1, so its value before the first reset
		/// differs from its value after.
		/// </summary>
		private int _bonusMultiplier;
		/// <summary>
		/// Starts as an empty string rather than null, and ResetGame does not clear it.
		/// </summary>
		private string _gameMessage = "";
        private bool _playLevelMusic = true;
		private bool _highScore = false;

		

        public T2DSceneObject SceneObject
        {
            // Null if the owner is not a T2DSceneObject, but _OnRegister refuses such owners, so
            // the cast succeeds for a registered component.
            get { return Owner as T2DSceneObject; }

        }

        /// <summary>
        /// Like every property from here on, this is a direct field pass-through with no checks:
        /// negative or out-of-range values are stored as given.
        /// </summary>
        public int PlayerTotalScore
        {
            get { return _playerTotalScore; }
            set { _playerTotalScore = value; }
        }

        public int PlayerTotalMisses
        {
            get { return _playerTotalMisses; }
            set { _playerTotalMisses = value; }
        }

        public int PlayerTotalRescues
        {
            get { return _playerTotalRescues; }
            set { _playerTotalRescues = value; }
        }

        public int PlayerLevelScore
        {
            get { return _playerLevelScore; }
            set { _playerLevelScore = value; }
        }

        public int PlayerLevelMisses
        {
            get { return _playerLevelMisses; }
            set { _playerLevelMisses = value; }
        }

        public int PlayerLevelRescues
        {
            get { return _playerLevelRescues; }
            set { _playerLevelRescues = value; }
        }

        public int PlayerLevelCivLost
        {
            get { return _playerLevelCivLost; }
            set { _playerLevelCivLost = value; }

        }
        public int PlayerTotalCivLost
        {
            get { return _playerTotalCivLost; }
            set { _playerTotalCivLost = value; }

        }
        
        public int TotalKillCount
        {
            get { return _totalKillCount; }
            set { _totalKillCount = value; }
        }

        public int LevelKillCount
        {
            get { return _levelKillCount; }
            set { _levelKillCount = value; }
        }

        public float GameTimer
        {
            get { return _gameTimer; }
            set { _gameTimer = value; }
        }

        public float LevelTimer
        {
            get { return _levelTimer; }
            set { _levelTimer = value; }
        }
  
        public bool Scoped
        {
            get { return _scoped; }
            set { _scoped = value; }
        }
        public bool LevelComplete
        {
            get { return _levelComplete; }
            set { _levelComplete = value; }
        }

        public string NextLevel
        {
            get { return _nextLevel; }
            set { _nextLevel = value; }
        }
        public string CurrentLevel
        {
            get { return _currentLevel; }
            set { _currentLevel = value; }
        }

        //needed for won/lost levelscreen
        public bool TimedLevel
        {
            get { return _timedLevel; }
            set { _timedLevel = value; }
        }

        //usr gets bonuses per level
        public int LevelCivilianRescues
        {
            get { return _levelCivilianRescues; }
            set { _levelCivilianRescues = value; }
        }

        public int LevelCivilianLosses
        {
            get { return _levelCivilianLosses; }
            set { _levelCivilianLosses = value; }
        }

        public bool StoryMode
        {
            get { return _storyMode; }
            set { _storyMode = value; }
        }

        public bool ArcadeMode
        {
            get { return _arcadeMode; }
            set { _arcadeMode = value; }
        }

        public bool ChallengeMode
        {
            get { return _challengeMode; }
            set { _challengeMode = value; }
        }

        public bool Paused
        {
            get { return _paused; }
            set { _paused = value; }
        }

        //time scalar - game & animation speed
        public float GameTimeScale
        {
            get { return _gameTimeScale; }
            set { _gameTimeScale = value; }
        }
        public float PausedTime
        {
            get { return _pausedTime; }
            set { _pausedTime = value; }
        }

        public int Continues
        {
            get { return _continues; }
            set { _continues = value; }
        }
        public float LevelDuration
        {
            get { return _levelDuration; }
            set { _levelDuration = value; }
        }

        public int ClientWidth
        {
            get { return _clientWidth; }
            set { _clientWidth = value; }
        }

        public int ClientHeight
        {
            get { return _clientHeight; }
            set { _clientHeight = value; }
        }
        public int PlayerNitroCount
        {
            get { return _playerNitroCount; }
            set { _playerNitroCount = value; }
        }
        public int PlayerMultiCount
        {
            get { return _playerMultiCount; }
            set { _playerMultiCount = value; }
        }
        public bool MultiTimerOn
        {
            get { return _multiTimerOn; }
            set { _multiTimerOn = value; }
        }
        public float MultiTimer
        {
            get { return _multiTimer; }
            set { _multiTimer = value; }
        }
        public float NitroTimer
    {
            get { return _nitroTimer; }
            set { _nitroTimer = value; }
        }
        public float UISizeXMult
        {
            get { return _uiSizeXMult; }
            set { _uiSizeXMult = value; }
        }
        public float UISizeYMult
        {
            get { return _uiSizeYMult; }
            set { _uiSizeYMult = value; }
        }
        public int PlayerKillingSpreeCount
        {
            get { return _playerKillingSpreeCount; }
            set { _playerKillingSpreeCount = value; }
        }

        public bool InMenu
        {
            get { return _inMenu; }
            set { _inMenu = value; }
        }

        public int KillingSpreePoints
        {
            get { return _killingSpreePoints; }
            set { _killingSpreePoints = value; }
        }
        public int MultiKillPoints
        {
            get { return _multiKillPoints; }
            set { _multiKillPoints = value; }
        }
        public int  NitroComboPoints
        {
            get { return _nitroComboPoints; }
            set { _nitroComboPoints = value; }
        }
        public PlayerIndex PlayerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        public int LevelZombiesToKill
        {
            get { return _levelZombiesToKill; }
            set { _levelZombiesToKill = value; }
        }
        public int PlayerStage
        {
            get { return _playerStage; }
            set { _playerStage = value; }
        }
        public int LevelDifficulty
        {
            get { return _levelDifficulty; }
            set { _levelDifficulty = value; }
        }
        public bool GuidePaused
        {
            get { return _guidePaused; }
            set { _guidePaused = value; }
        }

        public float PlayerEffeciency
        {
            get { return _playerEffeciency; }
            set { _playerEffeciency = value; }
        }
        public float PlayerDifficultyBonus
        {
            get { return _playerDifficultyBonus; }
            set { _playerDifficultyBonus = value; }
        }

        public float ScopeSpeedX
        {
            get { return _scopeSpeedX; }
            set { _scopeSpeedX = value; }
        }

        public float ScopeSpeedY
        {
            get { return _scopeSpeedY; }
            set { _scopeSpeedY = value; }
        }

        public string CurrentMission
        {
            get { return _currentMission; }
            set { _currentMission = value; }
        }
        public bool MissionActive
        {
            get { return _missionActive; }
            set { _missionActive = value; }
        }
        public int MissionNumber
        {
            get { return _missionNumber; }
            set { _missionNumber = value; }
        }
        public int MissionHits
        {
            get { return _missionHits; }
            set { _missionHits = value; }
        }

        // get gamer tag
        public string GamerTag
        {
            get { return _gamerTag; }
            set { _gamerTag = value; }
        }
		
		

#region assetPool
        public int BonusLevel
        {
            get { return _bonusLevel; }
            set { _bonusLevel = value; }
        }
		public int MaxBonusLevels
        {
			get { return _maxBonusLevels; }
			set { _maxBonusLevels = value; }
		}
		public int BonusMultiplier
        {
			get { return _bonusMultiplier; }
			set { _bonusMultiplier = value; }
		}
		public string GameMessage
		{
            get { return _gameMessage; }
            set { _gameMessage = value; }
		}
        public bool PlayLevelMusic
        {
            get { return _playLevelMusic; }
            set { _playLevelMusic = value; }
        }
        public bool HighScore
        {
            get { return _highScore; }
            set { _highScore = value; }
        }
#endregion

        /// <summary>
        /// Empty, as is InterpolateTick, so nothing in this component advances the timers; they
        /// move only when other code assigns them.
        /// </summary>
        public virtual void ProcessTick( Move move, float dt )
        {
        }

        public virtual void InterpolateTick( float k )
        {
        }

        /// <summary>
        /// Only the base copy runs, so none of GameState's own fields are copied to the target
        /// here.
        /// </summary>
        public override void CopyTo( TorqueComponent obj )
        {
            base.CopyTo( obj );
        }

        /// <summary>
        /// Zeroes the level and total counters for score, misses, rescues, kills, civilian losses,
        /// nitro and killing sprees. It also clears the level timers and mission state, and puts
        /// continues, difficulty, time scale, bonus level and multiplier back to their starting
        /// values. Call it before a new game; any field it does not assign keeps what the last game
        /// left.
        /// </summary>
        public void ResetGame()
        {
            PlayerTotalScore = 0;
            _playerTotalScore = 0;
            _playerTotalMisses = 0;
            _playerTotalRescues = 0;
            _playerLevelScore = 0;
            _playerLevelMisses = 0;
            _playerLevelRescues = 0;
            _totalKillCount = 0;
            _levelKillCount = 0;
            _playerLevelCivLost = 0;
            _playerTotalCivLost = 0;
            _playerNitroCount = 0;
            _playerKillingSpreeCount = 0;
            _levelCivilianRescues = 0;
            _levelCivilianLosses = 0;
            _levelTimer = 0f;
            _pausedTime = 0f;
            _levelDuration = 0f;
            _nitroTimer = 0f;
            _continues = 3;
            _playerStage = 0;
            _levelDifficulty = 1;
            _gameTimeScale = 1.05f;
            _playerDifficultyBonus = 0f;
            _playerEffeciency = 0f;
            _missionActive = false;
            // After a reset CurrentMission returns null, so readers must handle that case.
            _currentMission = null;
            _missionNumber = 0;
            _missionHits = 0;
            _bonusLevel = 1;
            _bonusMultiplier = 1;//this will be set by bonus level.- hide bonus display by default
            _highScore = false;
            _levelComplete = false;
        }
        

        /// <summary>
        /// Grades the sum of PlayerEffeciency and PlayerDifficultyBonus read from
        /// Game.Instance.GameState, not from this instance's fields. On any other GameState object
        /// the result therefore reflects the global one. Thresholds are tested from highest down,
        /// and the first match wins.
        /// </summary>
        public string ComputeGrade()
        {

            // Example: efficiency 88 plus bonus 5 gives 93, which fails the 115, 105 and 95 tests
            // but passes 90, so the result is "A". A sum of exactly 95.0 gives "A+" because each
            // test is greater-or-equal.
            if (Game.Instance.GameState.PlayerEffeciency+Game.Instance.GameState.PlayerDifficultyBonus >= 115.0f)
            {
                return "Sharp Shooter";
            }
            else if (Game.Instance.GameState.PlayerEffeciency + Game.Instance.GameState.PlayerDifficultyBonus >= 105.0f)
            {
                return "Super";
            }
            else if (Game.Instance.GameState.PlayerEffeciency + Game.Instance.GameState.PlayerDifficultyBonus >= 95.0f)
            {
                return "A+";
            }
            else if (Game.Instance.GameState.PlayerEffeciency + Game.Instance.GameState.PlayerDifficultyBonus >= 90.0f)
            {
                return "A";
            }
            else if (Game.Instance.GameState.PlayerEffeciency + Game.Instance.GameState.PlayerDifficultyBonus >= 80.0f)
            {
                return "B";
            }
            else if (Game.Instance.GameState.PlayerEffeciency + Game.Instance.GameState.PlayerDifficultyBonus >= 70.0f)
            {
                return "C";
            }
            else if (Game.Instance.GameState.PlayerEffeciency + Game.Instance.GameState.PlayerDifficultyBonus >= 60.0f)
            {
                return "D";
            }
            else
            {
                // Reached for any sum below 60, including negative sums and NaN, since every
                // comparison with NaN is false.
                return "F";
            }


        }

        


        protected override bool _OnRegister(TorqueObject owner)
        {
            // Base registration must succeed first, then the owner must be a T2DSceneObject;
            // returning false rejects the registration.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
            {
                return false;
            }
            return true;
        }

        protected override void _OnUnregister()
        {

            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

    }
}
