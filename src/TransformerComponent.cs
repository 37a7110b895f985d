using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
    // This attribute is required if you intend to use this object with the World Builder. The attribute allows
    // the World Builder to locate the component and load it into the World Editor palette.
    [TorqueXmlSchemaType]
    public class TransformerComponent : TorqueComponent, ITickObject
    {


        #region Fields

        /// <summary>
        /// The animation and effect below are templates that are cloned, never placed directly. The
        /// offsets are relative to the owner's position.
        /// </summary>
        private T2DSceneObject _transformerAnimation;
        private T2DParticleEffect _transformEffect;
        private Vector2 _transformAnimationOffset;
        private Vector2 _effectOffset;
        private bool _timedTransform;
        private float _startTime;
        private float _transformInTime;
        private int _scorePoints;
        

        #endregion

        #region Scene Object Accessors

        /// <summary>
        /// Convenience property for accessing the type-safe owner (read-only).
        /// </summary>
        public T2DSceneObject SceneObject => Owner as T2DSceneObject;

        #endregion

        #region Properties

        public T2DSceneObject TransformerAnimationTemplate
        {
            get => _transformerAnimation;
            set => _transformerAnimation = value;
        }

		public Vector2 TransformAnimationOffset
		{
			get => _transformAnimationOffset;
			set => _transformAnimationOffset = value;
		}

        public T2DParticleEffect TransformEffect
        {
            get => _transformEffect;
            set => _transformEffect = value;
        }

		public Vector2 EffectOffset
		{
			get => _effectOffset;
			set => _effectOffset = value;
		}

		public int ScorePoints
		{
			get => _scorePoints;
			set => _scorePoints = value;
		}

		public bool TimedTranform
		{
			get => _timedTransform;
			set => _timedTransform = value;
		}

        public float TranformLength
        {
            get => _transformInTime;
            set => _transformInTime = value;
        }

        #endregion

        #region ITickObject Members

        // Process a tick used for polling and object movement.
        public virtual void ProcessTick(Move move, float dt)
        {


            // In timed mode the transform fires once GameTimer has moved more than TranformLength
            // past registration. For example, an object registered at 12.0 with a length of 3
            // fires on the first tick where GameTimer exceeds 15.0, and only once.
            if (_timedTransform & Game.Instance.GameState.GameTimer - _startTime > _transformInTime)
            {
                _timedTransform = false;
                Transform();
            }

        }

        // Interpolate between two ticks. This is not used in the multi-player examples.
        public virtual void InterpolateTick(float k)
        {

        }

        #endregion

        #region Overridden Methods

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            // cast up to normal type and add new field
            var asTransformerComponent = ((TransformerComponent)(obj));
            asTransformerComponent._transformerAnimation = _transformerAnimation;
			asTransformerComponent._transformAnimationOffset = _transformAnimationOffset;
			asTransformerComponent._transformEffect = _transformEffect;
            asTransformerComponent._effectOffset = _effectOffset;
			asTransformerComponent._scorePoints = _scorePoints;
            // The start time is copied, but _OnRegister overwrites it, so a clone's timer counts
            // from its own registration.
            asTransformerComponent._startTime = _startTime;
            asTransformerComponent._transformInTime = _transformInTime;
            asTransformerComponent._timedTransform = _timedTransform;
        }
        #endregion
        //Method for setting what happens when the civ is transformed.
        public void Transform()
        {
			// The owner is marked for deletion only when an animation template is set. With an
			// effect alone it stays in the scene.
				if(_transformerAnimation != null)
				
				{
					// Create a new transform animation
					var transformerAnimation = (T2DSceneObject)_transformerAnimation.Clone();
					transformerAnimation.Position = SceneObject.Position + _transformAnimationOffset;
					TorqueObjectDatabase.Instance.Register(transformerAnimation);
					
					// Delete ourself
					Owner.MarkForDelete = true;
				}

                if (_transformEffect != null)
                {
                    // get the transform effect
                    var effect = _transformEffect.Clone() as T2DParticleEffect;

                    // position the cloned effect
                    effect.Position = SceneObject.Position + _effectOffset;
                    // register the effect
                    TorqueObjectDatabase.Instance.Register(effect);
                    // The civ-lost counters rise only when an effect is spawned.
                    Game.Instance.GameState.PlayerLevelCivLost += 1;
                    Game.Instance.GameState.PlayerTotalCivLost += 1;

                    
                }
				// Update Score

				Game.Instance.GameState.PlayerTotalScore = Game.Instance.GameState.PlayerTotalScore + _scorePoints;
				// Score is added on every call, whether or not any template is set, so calling
				// Transform twice scores twice.
				Game.Instance.GameState.PlayerLevelScore = Game.Instance.GameState.PlayerLevelScore + _scorePoints ;
			

        }
 


        #region Protected Torque Methods

        // This method registers interfaces as part of onRegister. This method is called internally and should not
        // be called by the user.
        protected override bool _OnRegister(TorqueObject owner)
        {

            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // This marks the start of the timed-transform countdown.
            _startTime = Game.Instance.GameState.GameTimer;
            // Register ourselves to the current Tick process so we get fixed-timestep ticks. This is what drives the
            // physics system. If you fail to add a tick callback, your component won't be ticked.
            ProcessList.Instance.AddTickCallback(Owner, this);

            return true;
        }

        // This method should be overridden by users. It is called when the object is unregistered from the
        // TorqueObjectDatabase. Objects are unregistered when the level is being cleaned up, as well as during
        // some editing processes.
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        // This method registers interfaces with the TorqueObject so that they can be searched for later.
        // All interface registration should be performed here.
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        #endregion
    }
}
