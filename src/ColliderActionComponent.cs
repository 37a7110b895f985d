/*
 * Collision and trigger handlers that scene data can attach to objects, plus a component shell
 * that does no work of its own. Each static property hands out one static handler as a delegate.
 * When two objects touch, the handler looks up a component on one of them, or on both, and calls
 * into it: a transform, a warp, an animation, focus activation, velocity reversal or a rescue
 * count. The handlers keep no state between calls. Registration accepts only a T2DSceneObject
 * owner and adds no tick callback.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Cameras;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.T3D;

namespace StarterGame2D
{
    /// <summary>
    /// Attaching this component to an object only makes it a valid owner type. Scene data binds the
    /// delegates below by name.
    /// </summary>
    [TorqueXmlSchemaType]
    public class ColliderActionComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// Each property returns a method group converted to the property's delegate type. The
        /// five-argument handlers fit T2DOnCollisionDelegate and the two-argument ones fit
        /// T2DTriggerComponentOnEnterDelegate, so each handler is usable only where its signature
        /// matches.
        /// </summary>
        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate ColliderActionSelf
        {
            get { return DoActionSelf; }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate ColliderActionOther
        {
            get { return DoActionOther; }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate WarpObjects
        {
            get { return WarpObject; }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate PlayMyAnimation
        {
            get { return _PlayMyAnimation; }
        }

        [TorqueXmlSchemaType]
        public static T2DTriggerComponentOnEnterDelegate PlayAnimationComponent
        {
            get { return _PlayAnimation; }
        }

        [TorqueXmlSchemaType]
        public static T2DTriggerComponentOnEnterDelegate ShowObjectFocus
        {
            get { return _ShowObjectFocus; }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate ColliderCivilianRescued
        {
            get { return CivilianRescued; }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate ColliderChangeDirection
        {
            get { return ChangeDirection; }
        }

        /// <summary>
        /// _OnRegister never calls ProcessList.Instance.AddTickCallback, so these bodies are not
        /// driven by the tick list from this component.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {

        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
        }

        public static void DoActionSelf(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // The other object's WeaponComponent acts as a veto. If it is present, our object does
            // not transform even when it has a TransformerComponent. If neither component is
            // present, the call does nothing.
            TransformerComponent transformer = ourObject.Components.FindComponent<TransformerComponent>();
            WeaponComponent weapon = theirObject.Components.FindComponent<WeaponComponent>();

            if (weapon != null)
            {
                return;
            }
            if (transformer != null)
            {
                transformer.Transform();               
            }
        }

        /// <summary>
        /// This mirrors DoActionSelf but transforms the other object, with no weapon check. If the
        /// other object has no TransformerComponent, nothing happens.
        /// </summary>
        public static void DoActionOther(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            TransformerComponent transformer = theirObject.Components.FindComponent<TransformerComponent>();

            if (transformer != null)
            {
                transformer.Transform();                
            }
        }

        /// <summary>
        /// This is used as a trigger enter callback: the object that entered the trigger gets its
        /// ObjectFocusComponent switched on.
        /// </summary>
        public static void _ShowObjectFocus(T2DSceneObject ourObject, T2DSceneObject theirObject)
        {
            ObjectFocusComponent objectFocus = theirObject.Components.FindComponent<ObjectFocusComponent>();
            objectFocus.Activate = true;
        }




        /// <summary>
        /// Our object supplies the WarpComponent and the other object is the one that moves. Only a
        /// WarpObjectComponent on the other object gates the call.
        /// </summary>
        public static void WarpObject(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            WarpComponent warp = ourObject.Components.FindComponent<WarpComponent>();
            WarpObjectComponent warpObject = theirObject.Components.FindComponent<WarpObjectComponent>();

            if (warpObject != null)
            {
                warpObject.Warp(warp);
            }
        }

        /// <summary>
        /// Only our own object's AnimationComponent is played. The other object and the collision
        /// data are ignored.
        /// </summary>
        public static void _PlayMyAnimation(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            AnimationComponent anim = ourObject.Components.FindComponent<AnimationComponent>();

            if (anim != null)
            {
                anim.PlayAnimation();
            }
        }

        /// <summary>
        /// This has the same body as _PlayMyAnimation, but with the trigger enter signature so it
        /// can be bound to a trigger component.
        /// </summary>
        public static void _PlayAnimation(T2DSceneObject ourObject, T2DSceneObject theirObject)
        {
            AnimationComponent anim = ourObject.Components.FindComponent<AnimationComponent>();

            if (anim != null)
            {
                anim.PlayAnimation();
            }
        }

        /// <summary>
        /// Both counters rise by one on every call, whatever the objects are, so a collision
        /// reported twice counts twice.
        /// </summary>
        public static void CivilianRescued(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            Game.Instance.GameState.PlayerLevelRescues += 1;
            Game.Instance.GameState.PlayerTotalRescues += 1;
        }

        public static void ChangeDirection(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // Reversing the sign keeps the speed, so VelocityX 3 becomes -3. The flip toggle below
            // mirrors the sprite to match each reversal.
            T2DPhysicsComponent body = ourObject.Components.FindComponent<T2DPhysicsComponent>();
            body.VelocityX = -1f * body.VelocityX;

            if (!ourObject.FlipX)
            {
                ourObject.FlipX = true;
            }
            else if (ourObject.FlipX)
            {
                ourObject.FlipX = false;
            }
        }

        /// <summary>
        /// Returning false rejects registration for any owner that is not a T2DSceneObject.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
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
