/*
 * Lets a scene object count hits toward a numbered mission. Each call to ReduceMissionHits lowers
 * the shared mission hit count in Game.Instance.GameState when this object's mission is the
 * current one. Once the count reaches zero during an active mission, it ends the mission through
 * the MissionComponent on the LevelInfo object. The mission number and the two flags are set as
 * properties and carried over by CopyTo, while the cached owner references are filled in at
 * registration.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class MissionObjectComponent : TorqueComponent, ITickObject
    {
        private T2DSceneObject _sceneObject;
        /// <summary>
        /// Null when the owner is a scene object but not an animated sprite. It is only used when
        /// NotAnimationObject is false and OneShot is true.
        /// </summary>
        private T2DAnimatedSprite _animationObject;
        private int _missionNumber;
        private bool _oneShot;
        private bool _notAnimationObject;

        public T2DSceneObject SceneObject
        {
            get { return this.Owner as T2DSceneObject; }
        }

        public int MissionNumber
        {
            get { return _missionNumber; }
            set { _missionNumber = value; }
        }

        public bool OneShot
        {
            get { return _oneShot; }
            set { _oneShot = value; }
        }

        public bool NotAnimationObject
        {
            get { return _notAnimationObject; }
            set { _notAnimationObject = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            MissionObjectComponent copy = (MissionObjectComponent)obj;
            // Only the configured values are copied; the cached owner references are set when the
            // copy registers.
            copy._missionNumber = _missionNumber;
            copy._oneShot = _oneShot;
            copy._notAnimationObject = _notAnimationObject;
        }

        public void ReduceMissionHits()
        {
            if (Game.Instance.GameState.MissionNumber == _missionNumber)
            {
                // Hits are only taken while the mission is active and the count is above zero, so
                // this method never lowers it below zero.
                if (Game.Instance.GameState.MissionHits > 0 &
                    Game.Instance.GameState.MissionActive)
                {
                    Game.Instance.GameState.MissionHits -= 1;
                    if (!_notAnimationObject)
                    {
                        AnimationComponent pAnimation = _sceneObject.Components.FindComponent<AnimationComponent>();
                        
                        // A one-shot object stops its animation after a hit by clearing
                        // PlayMyAnimation, pausing, and returning to frame 0.
                        if (_oneShot)
                        {
                            pAnimation.PlayMyAnimation = false;
                            _animationObject.PauseAnimation();
                            _animationObject.SetAnimationFrame(0);
                        }
                    }
                }
                // This is checked even when no hit was taken, so a call during an active mission
                // with zero hits left also ends it. For example, with one hit left, the call
                // lowers the count to 0 and then ends the mission.
                if (Game.Instance.GameState.MissionActive &
                    Game.Instance.GameState.MissionHits <= 0)
                {
                    T2DSceneObject pTable =
                        TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("LevelInfo");
                    MissionComponent pMissionComp = pTable.Components.FindComponent<MissionComponent>();
                    pMissionComp.EndMission();
                }
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            // Refuses owners that are not scene objects, so _sceneObject is set whenever
            // registration succeeds.
            if (!(owner is T2DSceneObject))
                return false;

            _sceneObject = owner as T2DSceneObject;
            _animationObject = owner as T2DAnimatedSprite;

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
