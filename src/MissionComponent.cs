using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{
    /// <summary>
    /// The level's missions, on the object named LevelInfo. Missions are numbered from 1: mission n
    /// is MissionNames[n - 1] and needs MissionHits[n - 1] hits.
    /// </summary>
    [TorqueXmlSchemaType]
    public class MissionComponent : TorqueComponent, ITickObject
    {
        private static Random _random = new Random();
        private List<string> _missionNames = new List<string>();
        private List<int> _missionHits = new List<int>();

        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        public List<string> MissionNames
        {
            get { return _missionNames; }
            set { _missionNames = value; }
        }

        public List<int> MissionHits
        {
            get { return _missionHits; }
            set { _missionHits = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public void StartMission(int missionNumber)
        {
            Game.Instance.GameState.MissionNumber = missionNumber;
            Game.Instance.GameState.CurrentMission = _missionNames[missionNumber - 1];
            Game.Instance.GameState.MissionHits = _missionHits[missionNumber - 1];
            Game.Instance.GameState.MissionActive = true;
        }

        public void StartRandomMission()
        {
            StartMission(_random.Next(1, _missionNames.Count + 1));
        }

        /// <summary>
        /// The mission after the last one started; the first follows the last.
        /// </summary>
        public void NextMission()
        {
            StartMission(Game.Instance.GameState.MissionNumber % _missionNames.Count + 1);
        }

        /// <summary>
        /// Each completed mission raises the bonus level, up to MaxBonusLevels.
        /// </summary>
        public void EndMission()
        {
            Game.Instance.GameState.MissionActive = false;
            Game.Instance.GameState.CurrentMission = "Mission Complete";
            if (Game.Instance.GameState.BonusLevel < Game.Instance.GameState.MaxBonusLevels)
            {
                Game.Instance.GameState.BonusLevel += 1;
            }
        }

        /// <summary>
        /// Lists are assigned by reference, as in LevelComponent.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            MissionComponent component = (MissionComponent)obj;
            component._missionNames = _missionNames;
            component._missionHits = _missionHits;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
            {
                return false;
            }

            return true;
        }
    }
}
