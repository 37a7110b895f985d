/*
 * Drives level-wide rules each tick from the global game state. It awards bonus balls as the score
 * passes rising thresholds and shows or hides a numbered group of path blocks as the mission
 * starts and ends. When the bonus level rises, it switches the score multiplier and plays the
 * bonus animations. _OnRegister starts the level: it switches music, resets game state, hides the
 * path blocks and only then adds the tick callback. A real-time scheduled callback clears the
 * on-screen message five seconds after each award.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;


using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T3D;
using GarageGames.Torque.Util;
using GarageGames.Torque.PostFX;
using GarageGames.Torque.Sim;
using GarageGames.Torque.AudioEffects;
using GarageGames.Torque.Materials;
using GarageGames.Torque.FarseerEngine;
using GarageGames.Torque.Rendering;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class LevelComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        private string _levelMusic = null;
        public string LevelMusic
        {
            get { return _levelMusic; }
            set { _levelMusic = value; }
        }

        private int _bonusBallPoints = 0; // number of points needed per bonus ball
        public int BonusBallPoints
        {
            get { return _bonusBallPoints; }
            set { _bonusBallPoints = value; }
        }

        private int _bonusBallsAwarded = 0; // number of bonus balls awarded	
        private string _pathBlockGroup = null; // name of path blocks
        private int _numOfPathBlocks = 0; // number of path blockss
        /// <summary>
        /// Records whether the path blocks are currently shown. ProcessTick then changes them only
        /// when MissionActive differs from this flag, rather than on every tick.
        /// </summary>
        private bool _pathBlocked = false;

        public string PathBlockGroup
        {
            get { return _pathBlockGroup; }
            set { _pathBlockGroup = value; }
        }

        public int NumOfPathBlocks
        {
            get { return _numOfPathBlocks; }
            set { _numOfPathBlocks = value; }
        }

        /// <summary>
        /// The bonus lists are parallel and indexed by bonus level minus one. BonusMultiplier gives
        /// the multiplier, and BonusAnimationGroup with NumberOfBonusAnimations name the animated
        /// objects. BonusLevel contributes only its Count, as the number of bonus levels.
        /// </summary>
        private List<int> _bonusLevel = new List<int>();
        public List<int> BonusLevel
        {
            get { return _bonusLevel; }
            set { _bonusLevel = value; }
        }

        private List<int> _bonusMultiplier = new List<int>();
        public List<int> BonusMultiplier
        {
            get { return _bonusMultiplier;  }
            set { _bonusMultiplier = value; }
        }

        private List<string> _bonusAnimationGroup = new List<string>();
        public List<string> BonusAnimationGroup
        {
            get { return _bonusAnimationGroup; }
            set { _bonusAnimationGroup = value; }
        }
        private List<int> _numOfBonusAnimations = new List<int>();
        public List<int> NumberOfBonusAnimations
        {
            get { return _numOfBonusAnimations; }
            set { _numOfBonusAnimations = value; }
        }

        /// <summary>
        /// _bonusPointsAwarded is the score at the last award and the base for the next threshold.
        /// _currentBonusLevel is the highest bonus level whose animations have already played.
        /// </summary>
        private int _bonusPointsAwarded = 0; 
        private int _currentBonusLevel = 0; 

        /// <summary>
        /// A bonus ball is due once the score exceeds the last award score plus BonusBallPoints
        /// times the multiplier. For example, with 10000 points per ball, multiplier 2 and last
        /// award 0, a score of 20001 triggers an award, and the next one needs more than 40001.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            // bonus ball
			if (Game.Instance.GameState.PlayerTotalScore > _bonusPointsAwarded + _bonusBallPoints * Game.Instance.GameState.BonusMultiplier)
			{
				// award ball
				if (!Guide.IsTrialMode & !(Game.Instance.GameState.LevelComplete) )
				{
					Game.Instance.GameState.Continues += 1;
					_bonusBallsAwarded += 1;
					// The base moves to the actual score, not to the threshold, so any overshoot
					// is not carried into the next ball.
					_bonusPointsAwarded = Game.Instance.GameState.PlayerTotalScore;       
					Game.Instance.GameState.GameMessage = "Bonus Ball!";
					// This calls ChangeMissionText 5000 ms of real time later to clear the "Bonus
					// Ball!" message.
					Game.Instance.Engine.RealTimeSchedule.Schedule(5000, new ScheduledEventDelegate(ChangeMissionText));
				}
				else
				{
					// In trial mode, or once the level is complete, the threshold still advances
					// so the award is not retried every tick, but no continue is added. Only trial
					// mode shows a message.
					_bonusBallsAwarded += 1;
					_bonusPointsAwarded = Game.Instance.GameState.PlayerTotalScore;
					if (Guide.IsTrialMode)
					{
						Game.Instance.GameState.GameMessage = "Press X For\nBonus Balls";
					}
					Game.Instance.Engine.RealTimeSchedule.Schedule(5000, new ScheduledEventDelegate(ChangeMissionText));
				}
			}

			// Blocks appear on the first tick with an active mission and vanish on the first tick
			// after it ends. Both the geometry component and the scene object get their collision
			// setting changed so the block is solid and visible, or neither.
			if (Game.Instance.GameState.MissionActive & _pathBlocked == false) // mission active, block path
			{
				_pathBlocked = true;

				//create path blockages by default
				for (int i = 1; i <= _numOfPathBlocks; i++)
				{
					// Block names are the group name followed by a number from 1 to
					// NumOfPathBlocks, so group "Block" with 3 blocks looks up Block1, Block2 and
					// Block3.
					string brickName = _pathBlockGroup + i.ToString();

					T2DSceneObject brickObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(brickName);

					FSGeomComponent fsgeomComponent = brickObject.Components.FindComponent<FSGeomComponent>();

					fsgeomComponent.CollisionEnabled = true;

                    brickObject.Visible = true;
                    brickObject.CollisionsEnabled = true;
				}   
			}

			else if (Game.Instance.GameState.MissionActive == false  && _pathBlocked == true) // mission not active, open path
			{
				_pathBlocked = false;

				for (int i = 1; i <= _numOfPathBlocks; i++)
				{
					string brickName = _pathBlockGroup + i.ToString();

					T2DSceneObject brickObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(brickName);

					FSGeomComponent fsgeomComponent = brickObject.Components.FindComponent<FSGeomComponent>();

			
					fsgeomComponent.CollisionEnabled = false;

					brickObject.Visible = false;
                    brickObject.CollisionsEnabled = false;
				}
			}

            // bonus level
			if (Game.Instance.GameState.BonusLevel > _currentBonusLevel)
			{
                // GameState.BonusLevel is 1-based, so level 2 reads _bonusMultiplier[1]. The list
                // must have at least as many entries as the highest bonus level reached.
                Game.Instance.GameState.BonusMultiplier = _bonusMultiplier [Game.Instance.GameState.BonusLevel - 1];

				// Every level up to the current one replays its animations, and objects are
				// numbered from 0. With groups Fire and Ice, counts 2 and 1, and BonusLevel 2,
				// this plays Fire0, Fire1 and Ice0.
				for (int i = 0; i <= Game.Instance.GameState.BonusLevel - 1; i++) // this loop is to make sure multiple bonus animations playback if an obect reaches a level higher than 1
				{
					_currentBonusLevel = Game.Instance.GameState.BonusLevel;
					for (int a = 0; a <= _numOfBonusAnimations [i] - 1; a++) // this loop is to play multiple bonus animations
					{
                        T2DSceneObject bonusAnimObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_bonusAnimationGroup [i] + a.ToString());
                        T2DAnimatedSprite animatedBonusAnimObject = bonusAnimObject as T2DAnimatedSprite;
					    animatedBonusAnimObject.PlayAnimation();
					}
				}
			}
		}

		/// <summary>
		/// If no mission is running, the mission text goes back to "Begin Mission". The game
		/// message is always emptied.
		/// </summary>
		public void ChangeMissionText(object sender, ScheduledEventArguments scheduleEventArguments)
		{
			if (!Game.Instance.GameState.MissionActive)
			{
				Game.Instance.GameState.CurrentMission = "Begin Mission";
			}

			Game.Instance.GameState.GameMessage = "";
		}

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            LevelComponent level = (LevelComponent)obj;
            // The list fields are assigned by reference, so the copy and this component share the
            // same List objects.
            level._levelMusic = _levelMusic;
            level._bonusBallPoints = _bonusBallPoints;
			level._bonusBallsAwarded = _bonusBallsAwarded;
			level._numOfPathBlocks = _numOfPathBlocks;
			level._pathBlockGroup = _pathBlockGroup;
			level._pathBlocked = _pathBlocked;
			level._bonusMultiplier = _bonusMultiplier;
			level._bonusAnimationGroup = _bonusAnimationGroup;
			level._numOfBonusAnimations = _numOfBonusAnimations;
			level._bonusLevel = _bonusLevel;
			level._bonusPointsAwarded = _bonusPointsAwarded;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
            {
                return false;
            }

            Game.SetEngineTimeStepToFree();

            // Music changes only when this level names a cue and level music is enabled. A playing
            // cue is stopped at once before the new cue replaces Game.Instance.MusicCue.
            if ((_levelMusic != null) & Game.Instance.GameState.PlayLevelMusic)
            {
				if (Game.Instance.MusicCue.IsPlaying)
				{
					Game.Instance.MusicCue.Stop(AudioStopOptions.Immediate);
				}

                Game.Instance.MusicCue = Game.Instance.SoundGroup.PlaySound(_levelMusic);
            }

                        
			// reset variables at level start
			Game.Instance.GameState.ResetGame();
			_bonusBallsAwarded = 0;
			_bonusPointsAwarded = 0;
			// MaxBonusLevels comes from the count of the BonusLevel list, not from the multiplier
			// or animation lists.
			Game.Instance.GameState.MaxBonusLevels = _bonusLevel.Count; // determine the total number of bonus levels
			Game.Instance.GameState.HighScore = false;
			Game.Instance.GameState.InMenu = false;

			// Every path block starts hidden and without collision, matching _pathBlocked's
			// initial false, until a mission becomes active.
			for (int i = 1; i <= _numOfPathBlocks; i++)
			{
				string brickName = _pathBlockGroup + i.ToString();

				T2DSceneObject brickObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(brickName);

				FSGeomComponent fsgeomComponent = brickObject.Components.FindComponent<FSGeomComponent>();

				fsgeomComponent.CollisionEnabled = false;

				brickObject.Visible = false;
                brickObject.CollisionsEnabled = false;
			}

            // Ticking begins only after the level state above is reset, so the first ProcessTick
            // sees fresh counters.
            ProcessList.Instance.AddTickCallback(Owner, this);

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
