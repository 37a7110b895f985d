/*
 * Holds an X and a Y movement speed on a 2D scene object for other code to read. The component
 * moves nothing itself, since its tick methods are empty. Registration fails on any owner that is
 * not a T2DSceneObject, and CopyTo carries both speeds over to a clone's component.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{
    /// <summary>
    /// The player's movement speeds, which GameComponent turns into the scope speed.
    /// </summary>
    [TorqueXmlSchemaType]
    public class MovementComponent : TorqueComponent, ITickObject
    {
        private float _moveSpeedX;
        private float _moveSpeedY;

        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        public float MoveSpeedX
        {
            get { return _moveSpeedX; }
            set { _moveSpeedX = value; }
        }

        public float MoveSpeedY
        {
            get { return _moveSpeedY; }
            set { _moveSpeedY = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        /// <summary>
        /// The cast throws if obj is not a MovementComponent. Both floats are copied by value, so
        /// after the copy the clone's speeds change independently of this one's.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            MovementComponent component = (MovementComponent)obj;
            component._moveSpeedX = _moveSpeedX;
            component._moveSpeedY = _moveSpeedY;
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
