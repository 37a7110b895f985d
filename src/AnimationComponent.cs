/*
 * Plays its owner sprite's animation on demand and can also start a second object's animation,
 * either at once or after a delay. The owner is paused at registration, and PlayAnimation later
 * starts it. When PlayAnimation starts it, it plays an optional sound, adds score to both the
 * total and level scores, and may start a mission or count a hit through sibling components on the
 * same owner. The other object's sprite is resolved at registration, and when a delay is set it is
 * handed to TimePlayAnimation through the engine's real-time scheduler. The tick methods are
 * empty.
 */
using System;
using System.Collections.Generic;

// Torque Includes
using GarageGames.Torque.Sim;
using GarageGames.Torque.Core;
using GarageGames.Torque.Util;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using GarageGames.Torque.GameUtil;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class AnimationComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Set to the owner in _OnRegister and not copied by CopyTo, so each clone takes its own
        /// owner when it registers.
        /// </summary>
        private T2DSceneObject _sceneObject;
        /// <summary>
        /// The owner viewed as an animated sprite; _OnRegister pauses it and PlayAnimation starts
        /// it, so both rely on the owner being a T2DAnimatedSprite.
        /// </summary>
        private T2DAnimatedSprite _animation;
        private bool _playMyAnimation;
        private string _soundEffect;
        private int _scorePoints;
        private T2DSceneObject _otherObject;
        /// <summary>
        /// Null when no other object is set or when that object is not an animated sprite; every
        /// path that plays it checks this, except TimePlayAnimation, which is only scheduled when
        /// it is non-null.
        /// </summary>
        private T2DAnimatedSprite _otherAnimation;
        private string _otherSoundEffect;
        /// <summary>
        /// Delay before the other object's animation starts; zero or less plays it at once.
        /// </summary>
        private float _otherTimeDelaySeconds = 0;
        private bool _beginMission = false;
        private bool _missionObject = false;
        
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        [TorqueXmlSchemaType(DefaultValue = "true")]
        public bool PlayMyAnimation
        {
            set { _playMyAnimation = value; }
            get { return _playMyAnimation; }
        }

        public string MyAnimSoundEffect
        {
            set { _soundEffect = value; }
            get { return _soundEffect; }
        }

        public int ScorePoints
        {
            set { _scorePoints = value; }
            get { return _scorePoints; }
        }

        public T2DSceneObject PlayOtherObjAnim
        {
            set { _otherObject = value; }
            get { return _otherObject; }
        }

        [TorqueXmlSchemaType(DefaultValue = "0")]
        public float OtherDelaySeconds
        {
            set { _otherTimeDelaySeconds = value; }
            get { return _otherTimeDelaySeconds; }
        }

        public string OtherAnimSoundEffect
        {
            set { _otherSoundEffect = value; }
            get { return _otherSoundEffect; }
        }

        public bool  BeginMission
        {
            set { _beginMission = value; }
            get { return _beginMission; }
        }

        public bool MissionObject
        {
            set { _missionObject = value; }
            get { return _missionObject; }
        }

        // Tick Processing
        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            // Hard cast, so an obj of another component type throws InvalidCastException; the
            // owner-bound fields _sceneObject and _animation are left for the clone's own
            // _OnRegister.
            AnimationComponent cloneObject = (AnimationComponent)obj;
            cloneObject._soundEffect = _soundEffect;
            cloneObject._scorePoints = _scorePoints;
            cloneObject._otherObject = _otherObject;
            cloneObject._otherAnimation = _otherAnimation;
            cloneObject._otherSoundEffect = _otherSoundEffect;
            cloneObject._playMyAnimation = _playMyAnimation;
            cloneObject._otherTimeDelaySeconds = _otherTimeDelaySeconds;
            cloneObject._beginMission = _beginMission;
            cloneObject._missionObject = _missionObject;
        }

        /// <summary>
        /// Runs when the delay scheduled in PlayAnimation expires, and checks again at that moment
        /// that the other sprite is not already playing, so it is not restarted.
        /// </summary>
        public void TimePlayAnimation(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            if (!_otherAnimation.IsAnimationPlaying)
            {
                _otherAnimation.PlayAnimation();

                // play the sound for the object
                if (!(_otherSoundEffect == null) & (_otherSoundEffect != ""))
                { Game.Instance.SoundGroup.PlaySound(_otherSoundEffect); }
            }
        }

        public void PlayAnimation()
        {
            // if _playMyAnimation is false, dont play an
            if (_playMyAnimation && !_animation.IsAnimationPlaying)
            {
                // Sound, score and mission effects happen only when this call actually starts the
                // animation; a call while it is still playing adds no points.
                _animation.PlayAnimation();

                // play the sound for the object
                if (!(_soundEffect == null) & (_soundEffect != ""))
                {
                    Game.Instance.SoundGroup.PlaySound(_soundEffect); 
                }

                // Both scores grow by the same amount: with ScorePoints 100, a total of 500 and a
                // level score of 200 become 600 and 300.
                Game.Instance.GameState.PlayerTotalScore += _scorePoints;
                Game.Instance.GameState.PlayerLevelScore += _scorePoints;

                // if this is the first animation that sets misson active, start up the mission !
                if (_beginMission && !Game.Instance.GameState.MissionActive)
                {
                    // If the owner has no such component and the call fails, the empty catch
                    // swallows the exception, as it does any exception from StartMission, so
                    // playback carries on.
                    MissionStartComponent missionStart = Owner.Components.FindComponent<MissionStartComponent>();

                    try
                    {
                        missionStart.StartMission();
                    }
                    catch
                    {
                    }
                }

                if (_missionObject)
                {
                    // Counts one hit on the owner's mission object each time the animation starts;
                    // failures are swallowed like the mission start above.
                    MissionObjectComponent missionObject = Owner.Components.FindComponent<MissionObjectComponent>();

                    try
                    {
                        missionObject.ReduceMissionHits();
                    }
                    catch
                    {
                    }
                }
            }

            // if a delay is set, play the other object's animation after the delay
            if ((_otherTimeDelaySeconds > 0) && (_otherAnimation != null))
            {
                // The delay is converted to milliseconds and truncated: 1.5 seconds schedules 1500
                // ms and 0.0004 seconds schedules 0. This branch sits outside the check above, so
                // it runs on every call, even when the owner's own animation was already playing.
                Game.Instance.Engine.RealTimeSchedule.Schedule((int)(_otherTimeDelaySeconds * 1000), TimePlayAnimation);
            }
            else
            {
                // _otherAnimation is set at registration, and is null if the other object is not
                // an animated sprite.
                if ((_otherAnimation != null) && (!_otherAnimation.IsAnimationPlaying))
                {
                    _otherAnimation.PlayAnimation();

                    // play the sound for the object
                    if (!(_otherSoundEffect == null) & (_otherSoundEffect != ""))
                    {
                        Game.Instance.SoundGroup.PlaySound(_otherSoundEffect);
                    }
                }
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // The base registration runs first, and the component is refused when that fails or
            // when the owner is not a scene object.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
            {
                return false;
            }

            _sceneObject = owner as T2DSceneObject;
            // The other object's sprite is resolved only here, so a later change to
            // PlayOtherObjAnim is not picked up until the component registers again.
            _animation = _sceneObject as T2DAnimatedSprite;
            // if other object is defined then get it's animation
            if (_otherObject != null)
                _otherAnimation = _otherObject as T2DAnimatedSprite;

            // by default pause the animation
            _animation.PauseAnimation();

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
