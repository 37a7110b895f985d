using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.SFX;
using GarageGames.Torque.GUI;
using GarageGames.Torque.XNA;

namespace StarterGame2D
{
    // This attribute is required if you intend to use this object with the World Builder. The attribute allows
    // the World Builder to locate the component and load it into the World Editor palette.
    [TorqueXmlSchemaType]
    public class GameComponent : TorqueComponent, ITickObject
    {
        #region Scene Object Accessors

        /// <summary>
        /// Convenience property for accessing the type-safe owner (read-only).
        /// </summary>
        public T2DSceneObject SceneObject => Owner as T2DSceneObject;

        #endregion

        #region ITickObject Members

        // Process a tick used for polling and object movement.
        public virtual void ProcessTick(Move move, float dt)
		{
           

            // Difficulty steps up when PlayerStage passes four times LevelDifficulty. For example,
            // at difficulty 2 a stage of 9 multiplies GameTimeScale by 1.2 and sets difficulty 3,
            // and the next step then needs a stage above 12. At difficulty 0 the factor is 1.0, so
            // the first step only raises the level. At most one step happens per tick.
            if (Game.Instance.GameState.PlayerStage > Game.Instance.GameState.LevelDifficulty * 4)
            {
                Game.Instance.GameState.GameTimeScale = Game.Instance.GameState.GameTimeScale * (1.0f + Game.Instance.GameState.LevelDifficulty / 10.0f);
                Game.Instance.GameState.LevelDifficulty += 1;
                
            }
            // The game pauses while the window is inactive, the system guide is open, or the
            // player's pad is unplugged. GuidePaused records that this code made the pause, so
            // only those pauses are lifted here once all three conditions clear.
            if( !Game.Instance.IsActive | Guide.IsVisible | !GamePad.GetState(Game.Instance.GameState.PlayerIndex).IsConnected)
            {
                if (!Game.Instance.GameState.GuidePaused)
                {
                    Game.Instance.GameState.Paused = true;
                    Game.Instance.GameState.GuidePaused = true;
                }
            }
            else if (Game.Instance.GameState.GuidePaused)
            {
                Game.Instance.GameState.Paused = false;
                Game.Instance.GameState.GuidePaused = false;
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

        // This method registers interfaces as part of onRegister. This method is called internally and should not
        // be called by the user.
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))   
                return false;
            //Setup the scope speed
            T2DAnimatedSprite ball = TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>("Player");
            // An object named Player with a MovementComponent must be registered before this
            // component.
            MovementComponent playerMovement = ball.Components.FindComponent<MovementComponent>();
            // The player's speeds are used only when both are positive. Otherwise the scope falls
            // back to 50 on each axis.
            if (playerMovement.MoveSpeedX > 0.0f & playerMovement.MoveSpeedY > 0.0f)
            {
                Game.Instance.GameState.ScopeSpeedX = playerMovement.MoveSpeedX ;
                Game.Instance.GameState.ScopeSpeedY = playerMovement.MoveSpeedY ;
            }
            else
            {
                Game.Instance.GameState.ScopeSpeedX = 50.0f;
                Game.Instance.GameState.ScopeSpeedY = 50.0f;
            }
            
            // Register ourselves to the current Tick process so we get fixed-timestep ticks. This is what drives the
            // physics system.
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
