/*
 * Spawns projectiles from a template when a named Torque event fires, and applies damage on
 * collision. Registration subscribes FireEventHandler to the event named by FireWeaponEventName.
 * Each event can swap in a template found by name, then FireWeapon clones the template, places it
 * at the owner, aims it, limits its collisions to EnemyType, registers it and plays a shot sound.
 * The static WeaponDamage delegate calls ApplyDamage, which reduces a DestructibleComponent's
 * health.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using GarageGames.Torque.Core;
using GarageGames.Torque.Core.Xml;
using GarageGames.Torque.Sim;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Platform;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{
	[TorqueXmlSchemaType]
    public class WeaponComponent : TorqueComponent, ITickObject
	{
		private TorqueObjectType _enemyType;
		/// <summary>
		/// This field is static, so every WeaponComponent shares one value. Setting HitPoints on
		/// any instance changes the damage for all projectiles, and the static ApplyDamage can read
		/// it.
		/// </summary>
		private static int _hitPoints;
		//Weapon Settings
		private float _shotSpeed;
		private Vector2 _direction;
		
		//Projectile Settings
		private T2DSceneObject _projectileTemplate;
		//Special Weapon Parameter
		private bool _flip = false;
		private string _fireWeaponEventName;
		private TorqueEvent<string> _fireWeaponEvent;
		private WaveBank _waveBank;
		private SoundBank _soundBank;
        private Cue _shotCue;
		
		public T2DSceneObject SceneObject
		{
			get{ return Owner as T2DSceneObject; }
		}
			
		public TorqueObjectType EnemyType
		{
			get{ return _enemyType; }
			set{ _enemyType = value; }
		}
		
		[TorqueXmlSchemaType( DefaultValue = "5" )]
		public int HitPoints
		{
			get{ return _hitPoints; }
			set{ _hitPoints = value; }
		}

		[TorqueXmlSchemaType( DefaultValue = "160" )]
		public float ShotSpeed
		{
			get{ return _shotSpeed; }
			set{ _shotSpeed = value; }
		}
		
		public T2DSceneObject ProjectileTemplate
		{
			get{ return _projectileTemplate; }
			set{ _projectileTemplate = value; }
		}

		public Vector2 Direction
		{
			set { _direction = value; }
		}
		
		public float DirectionAngle
		{
			// Converts an angle into a direction vector with Torque's helper. Whichever of
			// Direction or DirectionAngle was set last wins.
			set { _direction = T2DVectorUtil.VectorFromAngle( value ); }
		}
		
		public bool Flip
		{
			set { _flip = value; }
		}

		[TorqueXmlSchemaType]
		public static T2DOnCollisionDelegate	WeaponDamage
		{
			get { return new T2DOnCollisionDelegate(ApplyDamage); }
		}

		[TorqueXmlSchemaType(DefaultValue = "FireWeapon")]
		public string FireWeaponEventName
		{
			get { return _fireWeaponEventName; }
			set { _fireWeaponEventName = value; }
		}
		
		public virtual void ProcessTick( Move move, float dt )
		{
		}

		public virtual void InterpolateTick( float k )
		{
		}

		

		
		/// <summary>
		/// ProjectileTemplate must be set, or the clone call throws. If neither Direction nor
		/// DirectionAngle has been set, _direction is the zero vector, so the projectile gets no
		/// velocity.
		/// </summary>
		public void FireWeapon()
		{			
			#region Cache SceneObjects
			//we clone the SceneObject we want projectile to be
  			T2DSceneObject projectileObject = _projectileTemplate.Clone() as T2DSceneObject;
			#endregion

			//Spawn offset
            projectileObject.Position = SceneObject.Position + new Vector2(0, 0);
			//Send it out
			T2DPhysicsComponent physics = projectileObject.Components.FindComponent<T2DPhysicsComponent>();
			// A template without a physics component still spawns, but no velocity is set on it
			// here.
			if ( physics != null )
			{
				physics.Velocity = _direction * _shotSpeed;
			}
			projectileObject.Collision.CollidesWith = _enemyType;
			//Set it's Direction
			projectileObject.Rotation = SceneObject.Rotation;
			//Set Flip
			projectileObject.FlipX = _flip;

			
			// Registering the clone adds it to the object database. The settings above are applied
			// first, so it starts with its final position, velocity and collision type.
			TorqueObjectDatabase.Instance.Register( projectileObject );

            // The banks are loaded on the first shot and kept for the next ones.
            _waveBank = _waveBank ?? new WaveBank(Game.Instance.Engine.SFXDevice, "data\\sounds\\Win\\Wave Bank.xwb");
            _soundBank = _soundBank ?? new SoundBank(Game.Instance.Engine.SFXDevice, "data\\sounds\\Win\\Sound Bank.xsb");
            // A fresh cue is fetched from the sound bank on every shot.
            _shotCue = _soundBank.GetCue("30_ot_6_deer_hunter_01");
            if (!_shotCue.IsPlaying)
            {
                _shotCue.Play();
            }
		}
		
		public void KillWeapon()
		{
			//we clone the SceneObject we want projectile to be
  			T2DSceneObject projectileObject = _projectileTemplate.Clone() as T2DSceneObject;
			
			projectileObject.MarkForDelete = true;
		}

		/// <summary>
		/// Only hit objects that carry a DestructibleComponent take damage; all others are ignored.
		/// The amount is the shared static _hitPoints.
		/// </summary>
		public static void ApplyDamage( T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial )
		{
			DestructibleComponent destructible = theirObject.Components.FindComponent<DestructibleComponent>();
			if(destructible != null)
			{
				destructible.ReduceHealth(_hitPoints, theirObject);
			}
		}
		
		public override void CopyTo( TorqueComponent obj )
		{
			base.CopyTo(obj);
			
			// HitPoints is static, so assigning it to the copy rewrites the same shared value.
			WeaponComponent component = obj as WeaponComponent;
			component.EnemyType = EnemyType;
			component.HitPoints = HitPoints;
			component.ShotSpeed = ShotSpeed;
			component.ProjectileTemplate = ProjectileTemplate;
			component.FireWeaponEventName = FireWeaponEventName;
		}

		protected override bool _OnRegister( TorqueObject owner )
		{
			if(!base._OnRegister( owner ) || !(owner is T2DSceneObject))
			{
				return false;
			}
			
			// The event name is read here, so FireWeaponEventName must be set before registration;
			// changing it later does not change which event is heard.
			_fireWeaponEvent = new TorqueEvent<string>( _fireWeaponEventName );
			TorqueEventManager.Instance.MgrListenEvents(_fireWeaponEvent, FireEventHandler, null);

			return true;
		}

		protected override void _OnUnregister()
		{
			// Stops listening with the same event object created at registration, so the handler
			// is not called after unregistering.
			TorqueEventManager.Instance.MgrStopListeningEvents(_fireWeaponEvent, FireEventHandler, null);
			base._OnUnregister();
		}

		protected override void _RegisterInterfaces( TorqueObject owner )
		{
			base._RegisterInterfaces( owner );
		}
		
		//event handlers
		protected void FireEventHandler( string eventName, string projectileTemplateName )
		{
			//get the ref
			if ( projectileTemplateName != null )
			{
				// A null name keeps the current template. Otherwise the template is replaced by
				// the database lookup result before the shot.
				ProjectileTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(projectileTemplateName);
			}
			
			//fire the weapon
			FireWeapon();
		}
	}
}
