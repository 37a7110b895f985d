/*
 * Fades the owning sprite by stepping its VisibilityLevel by a fixed amount each tick. FadeOut and
 * FadeIn set one of two direction flags and clear the other. ProcessTick applies the step and ends
 * a fade-in at EndOpacity, and it can flag a faded-out object for deletion. _OnRegister makes the
 * owner's material translucent, optionally starts a fade-out, then adds the tick callback.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.XNA;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.T3D;
using GarageGames.Torque.Util;
using GarageGames.Torque.SceneGraph;


namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class T2DFadeoutComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        float _startOpacity = 1f;

        [TorqueXmlSchemaType(DefaultValue = "1.0")]
        public float StartOpacity
        {
            get { return _startOpacity; }
            set { _startOpacity = value; }
        }

        float _endOpacity;
        [TorqueXmlSchemaType(DefaultValue = "0.0")]
        public float EndOpacity
        {
            get { return _endOpacity; }
            set { _endOpacity = value; }
        }

        float _fadeSeconds = 1f;
        [TorqueXmlSchemaType(DefaultValue = "1.0")]
        public float FadeSeconds
        {
            get { return _fadeSeconds; }
            set { _fadeSeconds = value; }
        }

        /// <summary>
        /// At most one of these flags is true after FadeOut or FadeIn, and ProcessTick checks
        /// fading out first.
        /// </summary>
        private bool _isFadingOut = false;
        private bool _isFadingIn = false;
        bool _removeOnFadeout = true;

        [TorqueXmlSchemaType(DefaultValue = "true")]
        public bool RemoveOnFadeout
        {
            get { return _removeOnFadeout; }
            set { _removeOnFadeout = value; }
        }

        bool _fadeOutOnCreate = false;

        [TorqueXmlSchemaType(DefaultValue = "false")]
        public bool FadeOutOnCreate
        {
            get { return _fadeOutOnCreate; }
            set { _fadeOutOnCreate = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
            if (_isFadingOut == true)
            {
                // The step per tick is FadeSeconds / 1000. With the default 1.0 that is 0.001, so
                // going from 1 to 0 takes 1000 ticks, and a larger FadeSeconds gives a bigger
                // step.
                SceneObject.VisibilityLevel -= (_fadeSeconds / 1000);

                // Deletion happens once visibility reaches zero or below, and only if
                // RemoveOnFadeout is set. Otherwise the object stays in the scene.
                if (SceneObject.VisibilityLevel <= 0 && _removeOnFadeout)
                {
                    SceneObject.MarkForDelete = true;
                }
            }
            else if (_isFadingIn == true)
            {
                // Fading in adds the same per-tick step as fading out, and ends at EndOpacity.
                SceneObject.VisibilityLevel += (_fadeSeconds / 1000);
                if (SceneObject.VisibilityLevel >= _endOpacity)
                {
                    // Clamping to EndOpacity keeps the last step from overshooting, and clearing
                    // the flag stops further ticks from changing visibility.
                    SceneObject.VisibilityLevel = _endOpacity;
                    _isFadingIn = false;
                }
            }
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            T2DFadeoutComponent fadeout = (T2DFadeoutComponent)obj;
            fadeout._startOpacity = _startOpacity;
            fadeout._endOpacity = _endOpacity;
            fadeout._fadeSeconds = _fadeSeconds;
            fadeout._isFadingOut = _isFadingOut;
            fadeout._isFadingIn = _isFadingIn;
            fadeout._removeOnFadeout = _removeOnFadeout;
            fadeout._fadeOutOnCreate = _fadeOutOnCreate;
        }

        /// <summary>
        /// The fade runs from the object's current VisibilityLevel. ProcessTick does not read the
        /// opacity values set here.
        /// </summary>
        public void FadeOut()
        {
			this._startOpacity = 1f;
			this._endOpacity = 0f;
            this._isFadingIn = false;
            this._isFadingOut = true;
        }

        /// <summary>
        /// Fading in stops at EndOpacity, which this sets to 1, starting from whatever visibility
        /// the object has now.
        /// </summary>
        public void FadeIn()
        {
            this._startOpacity = 0f;
            this._endOpacity = 1f;
            this._isFadingOut = false;
            this._isFadingIn = true;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
            {
                return false;
            }

            SimpleMaterial simpleMaterial = null;

            // The owner must be a static sprite, animated sprite or scroller with a SimpleMaterial
            // (a LightingMaterial is one too).
            if (SceneObject is T2DStaticSprite)
            {
                // Each cast throws InvalidCastException if the material is not a SimpleMaterial. A
                // sprite of none of the three types leaves simpleMaterial null and trips the
                // assert.
                simpleMaterial = (SimpleMaterial)((T2DStaticSprite)SceneObject).Material;
            }

            if (SceneObject is T2DAnimatedSprite)
            {
                simpleMaterial = (SimpleMaterial)((T2DAnimatedSprite)SceneObject).AnimationData.Material;
            }

            if (SceneObject is T2DScroller)
            {
                simpleMaterial = (SimpleMaterial)((T2DScroller)SceneObject).Material;
            }

            Assert.Fatal(simpleMaterial != null, "T2DFadeoutComponent must be attached to a 2D scene object with a material.");
            // Translucency lets a lowered VisibilityLevel draw as partial transparency.
            simpleMaterial.IsTranslucent = true;

            // With FadeOutOnCreate, the fade starts as soon as the object registers, before its
            // first tick.
            if (_fadeOutOnCreate)
            {
                FadeOut();
            }

            // The tick callback is added last, after the material is prepared and any initial fade
            // is set.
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
