/*
 * Starts a mission on the level's MissionComponent using settings loaded into this component.
 * StartMission finds the scene object named "LevelInfo", takes its MissionComponent and calls one
 * of three entry points chosen by the RandomMission and NextMission flags, passing MissionNumber
 * only when both are off. The component registers no tick callback and its tick methods are empty,
 * so it acts only when StartMission is called.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

//--------------------------------------------------------------------------
// Our mission start component.
//--------------------------------------------------------------------------

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class MissionStartComponent : TorqueComponent, ITickObject
    {
        
        /// <summary>
        /// Used only when both flags below are false.
        /// </summary>
        private int _missionNumber;
        
        /// <summary>
        /// Takes precedence over _nextMission when both are set.
        /// </summary>
        private bool _randomMission;
        
        private bool _nextMission;
        
        public T2DSceneObject SceneObject
        {
            get
            {
                return this.Owner as T2DSceneObject;
            }
        }
        
        public int MissionNumber
        {
            get
            {
                return this._missionNumber;
            }
            set
            {
                this._missionNumber = value;
            }
        }
        
        public bool RandomMission
        {
            get
            {
                return this._randomMission;
            }
            set
            {
                this._randomMission = value;
            }
        }
        
        public bool NextMission
        {
            get
            {
                return this._nextMission;
            }
            set
            {
                this._nextMission = value;
            }
        }
        
        public virtual void ProcessTick(GarageGames.Torque.Sim.Move move, float dt)
        {
        }
        
        public virtual void InterpolateTick(float k)
        {
        }
        
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            // The cast throws if obj is not a MissionStartComponent; copying all three fields lets
            // clones of a template start the same mission.
            MissionStartComponent asMissionStartComponent = ((MissionStartComponent)(obj));
            asMissionStartComponent._missionNumber = this._missionNumber;
            asMissionStartComponent._randomMission = this._randomMission;
            asMissionStartComponent._nextMission = this._nextMission;
        }
        
        public void StartMission()
        {
			
		   // Requires an object named "LevelInfo" carrying a MissionComponent to be registered
		   // when this runs.
		   T2DSceneObject mission = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("LevelInfo");
		   MissionComponent missionComponent = mission.Components.FindComponent<MissionComponent>();
			
		   // Example: RandomMission true and NextMission true calls StartRandomMission; both false
		   // with MissionNumber 2 calls StartMission(2).
		   if(!_randomMission&!_nextMission)
		   {
			   missionComponent.StartMission(_missionNumber);
		   }
		   else
		   {
			   if (_randomMission)
			   {
				   missionComponent.StartRandomMission();
			   }
			   else
			   {
				   missionComponent.NextMission();
			   }
		   }
		}
        
        // This method registers interfaces as part of onRegister. This method is called internally and should not
        // be called by the user.
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Rejects owners that are not 2D scene objects, so SceneObject is non-null once
            // registration succeeds.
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
