using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.Materials;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
    /// <summary>
    /// Pins the owner at Position relative to a named camera, fades it in, holds it for DisplayTime
    /// seconds, then fades it out and optionally unregisters it. Nothing happens until Activate is
    /// set.
    /// </summary>
    [TorqueXmlSchemaType]
    public class ObjectFocusComponent : TorqueComponent, ITickObject
    {
        #region Fields

        private T2DSceneCamera _camera;
        private SimpleMaterial _material;
        private string _cameraName = null;
        private bool _activate = false;
        private bool _unregister = false;
        private bool _beginDisplayTimer = false;
        private int _displayTime;
        private float _fadeInSpeed;
        private float _fadeOutSpeed;
        private float _currentTime = 0;
        private Vector2 _position;
        private bool _enabled = true;

        #endregion

        #region Properties

        /// <summary>
        /// Convenience property for accessing the type-safe owner (read-only).
        /// </summary>
        public T2DSceneObject SceneObject => Owner as T2DSceneObject;

        [TorqueXmlSchemaType(DefaultValue = "false")]
        public bool Activate
        {
            get => _activate;
            set => _activate = value;
        }

        public string CameraName
        {
                get => _cameraName;
                set => _cameraName = value;
            }

        public Vector2 Position
        {
            get => _position;
            set => _position = value;
        }

        [TorqueXmlSchemaType(DefaultValue = "10")]
        public int DisplayTime
        {
            get => _displayTime;
            set => _displayTime = value;
        }
        [TorqueXmlSchemaType(DefaultValue = "1")]
        public float FadeInSpeed
        {
            get => _fadeInSpeed;
            set => _fadeInSpeed = value;
        }
        [TorqueXmlSchemaType(DefaultValue = "1")]
        public float FadeOutSpeed
        {
            get => _fadeOutSpeed;
            set => _fadeOutSpeed = value;
        }
        [TorqueXmlSchemaType(DefaultValue = "false")]
        public bool UnregisterOnFadeOut
        {
            get => _unregister;
            set => _unregister = value;
        }

        [TorqueXmlSchemaType(DefaultValue = "true")]
        public bool Enable
        {
            get => _enabled;
            set => _enabled = value;
        }

        #endregion

        #region ITickObject Members

        public virtual void ProcessTick(Move move, float dt)
        {
            // Clearing Enable freezes the sequence where it is, and its state is kept for when it
            // is enabled again.
            if (_enabled & _activate)
            {

                // The owner follows the camera every tick while active, so it stays fixed on
                // screen.
                SceneObject.Position = _camera.Position + _position;
                if (!_beginDisplayTimer)
                {

                    // Visibility climbs by FadeInSpeed per second, so a speed of 1 fades in over
                    // about one second. It is clamped to 1 once reached, and only then does the
                    // hold timer start.
                    if (SceneObject.VisibilityLevel >= 1.0f)
                    {
                        SceneObject.VisibilityLevel = 1.0f;
                        _beginDisplayTimer = true;
                    }
                    else
                    {
                        SceneObject.VisibilityLevel += _fadeInSpeed * dt;

                    }


                }
                else
                {
                    // The hold time accumulates dt in seconds and is compared against the integer
                    // DisplayTime.
                    if (_currentTime >= _displayTime)
                    {

                        // Visibility is clamped to 0, and deactivating stops further updates.
                        if (SceneObject.VisibilityLevel <= 0.0f)
                        {
                            SceneObject.VisibilityLevel = 0.0f;

                            _activate = false;
                            if (_unregister)
                            {
                                TorqueObjectDatabase.Instance.Unregister(SceneObject);
                            }
                        }
                        else
                        {
                            SceneObject.VisibilityLevel -= _fadeOutSpeed * dt;

                        }
                    }
                    else
                    {
                        _currentTime += dt;

                    }
                }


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



        }
        #endregion

        #region Protected Torque Methods

        // This method registers interfaces as part of onRegister. This method is called internally and should not
        // be called by the user.
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;
            // CameraName must name a camera registered before this object, because it is looked up
            // only here.
            _camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>(_cameraName);
            // The owner must be a static sprite, an animated sprite or a scroller, the only types
            // whose material is fetched.
            if (SceneObject is T2DStaticSprite)
            {
                _material = (SimpleMaterial)((T2DStaticSprite)SceneObject).Material;
            }
            if (SceneObject is T2DAnimatedSprite)
            {
                _material = (SimpleMaterial)((T2DAnimatedSprite)SceneObject).AnimationData.Material;
            }
            if (SceneObject is T2DScroller)
            {
                _material = (SimpleMaterial)((T2DScroller)SceneObject).Material;
            }
            
            // Translucency and color blending let VisibilityLevel show as a fade. The object
            // starts fully hidden.
            _material.IsTranslucent = true;
            _material.IsColorBlended = true;
            SceneObject.VisibilityLevel = 0.0f;

            // Register the tick callback
            ProcessList.Instance.AddTickCallback(Owner, this);

            return true;
        }

        // This method should be overridden by users. It is called when the object is unregistered from the
        // TorqueObjectDatabase. Objects are unregistered when the level is being cleaned up, as well as during
        // some editing processes. / WARNING: This is NOT the destructor. This component may or may not be
        // destructed when this method is called.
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
