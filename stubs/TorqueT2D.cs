// Stand-in for Torque X 2D (GarageGames.Torque.T2D, .Materials, .FarseerEngine): scene objects with
// the settings the game reads and writes. Nothing is drawn and no collision is detected: a
// collision handler runs when a caller invokes it.
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.T2D
{
    public class T2DSceneObject : TorqueObject
    {
        public T2DSceneObject()
        {
            Components.AddComponent(new T2DCollisionComponent());
            Visible = true;
            CollisionsEnabled = true;
            VisibilityLevel = 1.0f;
        }

        public Vector2 Position { get; set; }

        public float Rotation { get; set; }

        public bool FlipX { get; set; }

        public bool Visible { get; set; }

        public bool CollisionsEnabled { get; set; }

        public float VisibilityLevel { get; set; }

        public T2DCollisionComponent Collision => Components.FindComponent<T2DCollisionComponent>();
    }

    public class T2DCollisionComponent : TorqueComponent
    {
        public TorqueObjectType CollidesWith { get; set; }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            ((T2DCollisionComponent)obj).CollidesWith = CollidesWith;
        }
    }

    public class T2DPhysicsComponent : TorqueComponent
    {
        public Vector2 Velocity { get; set; }

        public float VelocityX
        {
            get { return Velocity.X; }
            set { Velocity = new Vector2(value, Velocity.Y); }
        }

        public float VelocityY
        {
            get { return Velocity.Y; }
            set { Velocity = new Vector2(Velocity.X, value); }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            ((T2DPhysicsComponent)obj).Velocity = Velocity;
        }
    }

    public class T2DAnimationData
    {
        public SimpleMaterial Material { get; set; }

        /// <summary>
        /// Seconds of game time one run of the animation takes.
        /// </summary>
        public float AnimationDuration { get; set; }

        public bool AnimationCycle { get; set; }
    }

    /// <summary>
    /// The animation starts playing when the sprite is registered. A non-cycling animation stops
    /// playing once it has run its duration of game time.
    /// </summary>
    public class T2DAnimatedSprite : T2DSceneObject
    {
        private bool _playing;
        private float _startTime;

        public T2DAnimationData AnimationData { get; set; } = new T2DAnimationData();

        public int CurrentFrame { get; private set; }

        public bool IsAnimationPlaying
        {
            get
            {
                return _playing && (AnimationData.AnimationCycle
                    || TorqueEngineComponent.Instance.GameTime - _startTime < AnimationData.AnimationDuration);
            }
        }

        internal override void OnRegister()
        {
            PlayAnimation();
        }

        public void PlayAnimation()
        {
            _playing = true;
            _startTime = TorqueEngineComponent.Instance.GameTime;
        }

        public void PauseAnimation()
        {
            _playing = false;
        }

        public void SetAnimationFrame(int frame)
        {
            CurrentFrame = frame;
        }
    }

    public class T2DStaticSprite : T2DSceneObject
    {
        public SimpleMaterial Material { get; set; }
    }

    public class T2DScroller : T2DSceneObject
    {
        public SimpleMaterial Material { get; set; }
    }

    public class T2DSceneCamera : T2DSceneObject
    {
    }

    public class T2DParticleEffect : T2DSceneObject
    {
    }

    /// <summary>
    /// Holds no fields in this stub, unlike Torque X's struct, which reports the contact position
    /// and normal of the collision; handlers here get no contact data.
    /// </summary>
    public struct T2DCollisionInfo
    {
    }

    public class T2DCollisionMaterial
    {
    }

    public delegate void T2DResolveCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject);

    public delegate void T2DOnCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial);

    public delegate void T2DTriggerComponentOnEnterDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject);

    public static class T2DVectorUtil
    {
        /// <summary>
        /// The unit vector for an angle in degrees, 0 pointing up the screen.
        /// </summary>
        public static Vector2 VectorFromAngle(float angle)
        {
            double radians = angle * Math.PI / 180.0;
            return new Vector2((float)Math.Sin(radians), -(float)Math.Cos(radians));
        }
    }
}

namespace GarageGames.Torque.Materials
{
    public class SimpleMaterial
    {
        public bool IsTranslucent { get; set; }

        public bool IsColorBlended { get; set; }
    }

    public class LightingMaterial : SimpleMaterial
    {
    }
}

namespace GarageGames.Torque.FarseerEngine
{
    public class FSGeomComponent : TorqueComponent
    {
        public bool CollisionEnabled { get; set; }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            ((FSGeomComponent)obj).CollisionEnabled = CollisionEnabled;
        }
    }
}
