/*
 * Keeps a hit-point count on a 2D scene object, and flags an object for deletion once a hit brings
 * that count to zero or below. Registration fails unless the owner is a T2DSceneObject. CopyTo
 * carries the count over to a clone's component, and the tick methods do nothing.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{
    /// <summary>
    /// Health that weapon hits take away; the object is deleted when none is left.
    /// </summary>
    [TorqueXmlSchemaType]
    public class DestructibleComponent : TorqueComponent, ITickObject
    {
        private int _health;

        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        public int Health
        {
            get { return _health; }
            set { _health = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        /// <summary>
        /// The delete flag goes on obj, which need not be this component's owner. The object is
        /// only flagged here, not removed. Health keeps falling below zero on later hits, and each
        /// of those hits sets the flag again.
        /// </summary>
        public void ReduceHealth(int amount, T2DSceneObject obj)
        {
            _health -= amount;
            if (_health <= 0)
            {
                obj.MarkForDelete = true;
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            DestructibleComponent component = (DestructibleComponent)obj;
            component._health = _health;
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
