/*
 * Attaches to scene objects and does nothing more: registration succeeds only for a T2DSceneObject
 * owner, no tick callback is added, and its tick, copy and unregister methods do nothing beyond
 * deferring to the base class.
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
    [TorqueXmlSchemaType]
    public class ColliderActComponent : TorqueComponent, ITickObject
    {
       // Convenience property.
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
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
        }

        /// <summary>
        /// Returns false, which rejects the component, when the base registration fails or the
        /// owner is not a scene object.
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
