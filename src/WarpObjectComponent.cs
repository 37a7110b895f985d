/*
 * Moves a 2D scene object to a warp point described by a WarpComponent and gives it that warp's
 * velocity, either at once or after a real-time delay. It then applies the warp's sound, score,
 * lives and mission effects. The target is the warp's fixed object or, for random warps, an object
 * looked up by name in the object database. Registration fails on owners that are not
 * T2DSceneObjects.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
    /// <summary>
    /// Marks an object that warps can move, and applies a WarpComponent's settings to it.
    /// </summary>
    [TorqueXmlSchemaType]
    public class WarpObjectComponent : TorqueComponent, ITickObject
    {
        private static Random _random = new Random();

        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        /// <summary>
        /// Moves the owner to the warp's target with the warp's velocity, after DelaySeconds of
        /// real time when that is above 0. Sound, score, lives and mission hit apply at once.
        /// </summary>
        public void Warp(WarpComponent warp)
        {
            if (warp == null)
            {
                return;
            }

            T2DSceneObject target = warp.WarpToObject;
            if (warp.RandomWarp)
            {
                // The suffix runs from 1 to NumOfWarps inclusive, because the upper bound of Next
                // is exclusive. For example, group "Warp" with NumOfWarps 3 gives Warp1, Warp2 or
                // Warp3.
                string warpName = warp.WarpGroupName + _random.Next(1, warp.NumOfWarps + 1).ToString();
                target = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(warpName);
            }
            Vector2 velocity = new Vector2(warp.X_Velocity, warp.Y_Velocity);

            if (warp.DelaySeconds > 0)
            {
                // The delegate captures target and velocity now, so later changes to the warp do
                // not alter the move. Seconds are converted to milliseconds and truncated: 1.5
                // gives 1500, and 0.0004 gives 0.
                Game.Instance.Engine.RealTimeSchedule.Schedule((int)(warp.DelaySeconds * 1000),
                    delegate { MoveTo(target, velocity); });
            }
            else
            {
                MoveTo(target, velocity);
            }

            if (!string.IsNullOrEmpty(warp.SoundEffect))
            {
                Game.Instance.SoundGroup.PlaySound(warp.SoundEffect);
            }

            Game.Instance.GameState.PlayerTotalScore += warp.ScorePoints;
            Game.Instance.GameState.PlayerLevelScore += warp.ScorePoints;

            if (warp.ReduceLives)
            {
                Game.Instance.GameState.Continues -= 1;
            }

            if (warp.MissionObject)
            {
                warp.Owner.Components.FindComponent<MissionObjectComponent>().ReduceMissionHits();
            }
        }

        /// <summary>
        /// The owner jumps to the target's position as it stands when the move runs, which may be
        /// later than the call to Warp. The owner must have a T2DPhysicsComponent to take the
        /// velocity.
        /// </summary>
        private void MoveTo(T2DSceneObject target, Vector2 velocity)
        {
            SceneObject.Position = target.Position;
            SceneObject.Components.FindComponent<T2DPhysicsComponent>().Velocity = velocity;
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
