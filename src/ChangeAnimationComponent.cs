/*
 * Replaces or overlays its owner with up to two new objects once a trigger fires. The trigger is
 * either the end of the owner's animation or, in timed mode, more than ChangeTimeLength of game
 * time since registration. Registration records the start time and adds a tick callback, so
 * ProcessTick checks the trigger every tick and calls ChangeAnimation. ChangeAnimation clones each
 * configured template, places it at the owner's position plus its offset and registers it. It then
 * either unregisters the owner or disables its collisions. The _changed flag limits this to once
 * per component.
 */
using System;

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
    /// <summary>
    /// Use when one animation is complete and we nwant to have an object appear.
    /// This is so objects can be layered and a background animation made to grow into foreground animation.
    /// </summary>
    [TorqueXmlSchemaType]
    public class ChangeAnimationComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// The owner as an animated sprite, set in _OnRegister; untimed mode reads
        /// IsAnimationPlaying on it every tick, so that mode needs an animated-sprite owner.
        /// </summary>
        private T2DAnimatedSprite _sprite;
        private T2DSceneObject _changeAnimation;
        private Vector2 _changeAnimationOffset;
        private T2DSceneObject _changeAnimation2;
        private Vector2 _changeAnimationOffset2;
        private bool _removeWhenFinished;
        /// <summary>
        /// Set once the change has run, so later ticks do nothing; CopyTo copies it, so a clone
        /// made after the change will not fire either.
        /// </summary>
        private bool _changed;
        private bool _disableCollision = true;

        // timed change animation variables
        private bool _timedChangeAnim;
        /// <summary>
        /// Game timer value at registration; elapsed time is measured from it.
        /// </summary>
        private float _startChangeTime;
        /// <summary>
        /// Elapsed game time that must be strictly exceeded before a timed change fires.
        /// </summary>
        private float _changeAnimInTime;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public T2DSceneObject ChangeAnimationTemplate
        {
            set { _changeAnimation = value; }
            get { return _changeAnimation; }
        }

        public Vector2 ChangeAnimationOffset
        {
            set { _changeAnimationOffset = value; }
            get { return _changeAnimationOffset; }
        }

        public T2DSceneObject ChangeAnimationTemplate2
        {
            set { _changeAnimation2 = value; }
            get { return _changeAnimation2; }
        }

        public Vector2 ChangeAnimationOffset2
        {
            set { _changeAnimationOffset2 = value; }
            get { return _changeAnimationOffset2; }
        }

        [TorqueXmlSchemaType(DefaultValue = "true")]
        public bool RemoveWhenFinished
        {
            set { _removeWhenFinished = value; }
            get { return _removeWhenFinished; }
        }

        [TorqueXmlSchemaType(DefaultValue = "true")]
        public bool DisableCollision
        {
            set { _disableCollision = value; }
            get { return _disableCollision; }
        }

        public bool TimedChangeAnim
        {
            set { _timedChangeAnim = value; }
            get { return _timedChangeAnim; }
        }

        public float ChangeTimeLength
        {
            set { _changeAnimInTime = value; }
            get { return _changeAnimInTime; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
            // In timed mode the elapsed check is made here and again inside ChangeAnimation;
            // untimed mode calls ChangeAnimation every tick and lets it test the sprite.
            if (_timedChangeAnim)
            {
                Game game = Game.Instance;

                if ((game.GameState.GameTimer - _startChangeTime) > _changeAnimInTime)
                    ChangeAnimation();
            }
            else
                ChangeAnimation();
        }

        public virtual void InterpolateTick(float k) { }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            // With 'as', an obj of another type gives null and the next line throws
            // NullReferenceException.
            ChangeAnimationComponent cloneObject = obj as ChangeAnimationComponent;
            cloneObject._changeAnimation = _changeAnimation;
            cloneObject._changeAnimationOffset = _changeAnimationOffset;
            cloneObject._changeAnimation2 = _changeAnimation2;
            cloneObject._changeAnimationOffset2 = _changeAnimationOffset2;
            cloneObject._removeWhenFinished = _removeWhenFinished;
            cloneObject._disableCollision = _disableCollision;
            cloneObject._changed = _changed;
            // The copied start time is overwritten when the clone registers, so a clone's timer
            // starts at its own registration.
            cloneObject._startChangeTime = _startChangeTime;
            cloneObject._changeAnimInTime = _changeAnimInTime;
            cloneObject._timedChangeAnim = _timedChangeAnim;
        }

        public void ChangeAnimation()
        {
            if (_timedChangeAnim)  // change anim when time has elapsed
            {
                Game game = Game.Instance;

                // With a start of 10 and a length of 3, a timer of exactly 13 does not fire and
                // the first tick past 13 does; _changed then blocks all later ticks.
                if ((game.GameState.GameTimer - _startChangeTime) > _changeAnimInTime && !_changed)
                {

                    if (_changeAnimation != null) // might want to animation not to be added.
                    {
                        T2DSceneObject anim = (T2DSceneObject)_changeAnimation.Clone();
                        // The position is the owner's position plus the offset: an owner at (100,
                        // 50) with offset (0, -20) places the clone at (100, 30). It is read
                        // before the owner may be unregistered below.
                        anim.Position = ((T2DSceneObject)Owner).Position + _changeAnimationOffset;

                        // Registering the clone puts it into play, while the template itself is
                        // only cloned and left as it is.
                        TorqueObjectDatabase.Instance.Register(anim);
                    }

                    if (_changeAnimation2 != null) // might want to animation not to be added.
                    {
                        T2DSceneObject anim2 = (T2DSceneObject)_changeAnimation2.Clone();
                        anim2.Position = ((T2DSceneObject)Owner).Position + _changeAnimationOffset2;

                        TorqueObjectDatabase.Instance.Register(anim2);
                    }

                    if (_removeWhenFinished)
                    {
                        Owner.Manager.Unregister(Owner);
                    }

                    if (_disableCollision & !_removeWhenFinished) // bugfix, crash when removed and then collision removed.
                    {
                        ((T2DSceneObject)Owner).CollisionsEnabled = false;
                    }

                    // Set last, after every side effect, so the block runs once even when the
                    // owner stays registered.
                    _changed = true;
                }
            }
            else
            { 
                // Untimed mode waits for the owner's animation to stop; a sprite that is not
                // playing at the first tick triggers the change on that tick.
                if (!_sprite.IsAnimationPlaying && !_changed)
                {

                    if (_changeAnimation != null) // might want to animation not to be added.
                    {
                        T2DSceneObject anim = (T2DSceneObject)_changeAnimation.Clone();
                        anim.Position = ((T2DSceneObject)Owner).Position + _changeAnimationOffset;

                        TorqueObjectDatabase.Instance.Register(anim);
                    }

                    if (_changeAnimation2 != null) // might want to animation not to be added.
                    {
                        T2DSceneObject anim2 = (T2DSceneObject)_changeAnimation2.Clone();
                        anim2.Position = ((T2DSceneObject)Owner).Position + _changeAnimationOffset2;

                        TorqueObjectDatabase.Instance.Register(anim2);
                    }

                    if (_removeWhenFinished)
                    {
                        Owner.Manager.Unregister(Owner);
                    }

                    // As in the timed branch, collision is turned off only when the owner stays
                    // registered.
                    if (_disableCollision & !_removeWhenFinished)
                    {
                        ((T2DSceneObject)Owner).CollisionsEnabled = false;
                    }

                    _changed = true;
                }
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
            {
                return false;
            }

            _sprite = Owner as T2DAnimatedSprite;
            // initialize the starting change time
            _startChangeTime = Game.Instance.GameState.GameTimer;

            // Without this callback ProcessTick would never run and no change would happen.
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
