/*
 * Holds configuration values that other code reads: a target scene object, a sound name, a delay,
 * an X and Y velocity, score points, and flags and group settings such as RandomWarp,
 * WarpGroupName and NumOfWarps. It has no behaviour of its own, because its tick methods are
 * empty. Besides storing values, its job is to pass every one of them to a clone through CopyTo.
 * Registration succeeds only when the owner is a T2DSceneObject.
 */
using System;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Core.Xml;
using GarageGames.Torque.Sim;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Platform;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{
	[TorqueXmlSchemaType]
	public class WarpComponent : TorqueComponent, ITickObject
	{
		private T2DSceneObject _warpToObject;
		private string _soundEffect;
		private float _delaySeconds;
		private float _velocityX;
		private float _velocityY;
		private int _scorePoints;
		private bool _reduceLives;
		private bool _randomWarp;
		private string _warpGroupName;
		private int _numOfWarps;
		private bool _missionObject;
		
		public T2DSceneObject	SceneObject { get { return Owner as T2DSceneObject; } }
		
		public T2DSceneObject WarpToObject
		{
			get { return _warpToObject; }
			set { _warpToObject = value; }
		}
		
		public string SoundEffect
		{
			get { return _soundEffect; }
			set { _soundEffect = value; }
		}
		
		[TorqueXmlSchemaType( DefaultValue = "0" )]
		public float DelaySeconds
		{
			get { return _delaySeconds; }
			set { _delaySeconds = value; }
		}

		[TorqueXmlSchemaType( DefaultValue = "0" )]
		public float X_Velocity
		{
			get { return _velocityX; }
			set { _velocityX = value; }
		}

		[TorqueXmlSchemaType( DefaultValue = "0" )]
		public float Y_Velocity
		{
			get { return _velocityY; }
			set { _velocityY = value; }
		}

		[TorqueXmlSchemaType( DefaultValue = "0" )]
		public int ScorePoints
		{
			get { return _scorePoints; }
			set { _scorePoints = value; }
		}
		          
		[TorqueXmlSchemaType(DefaultValue = "false")]
		public bool	RandomWarp 
		{ 
			get { return _randomWarp; }
			set { _randomWarp = value; }
		}

		public string WarpGroupName
		{
			get { return _warpGroupName; }
			set { _warpGroupName = value; }
		}

		public int NumOfWarps
		{
			get{ return _numOfWarps; }
			set { _numOfWarps = value; }
		}

		[TorqueXmlSchemaType( DefaultValue = "false" )]
		public bool ReduceLives
		{
			get { return _reduceLives; }
			set { _reduceLives = value; }
		}
		
		public bool MissionObject
		{
			get { return _missionObject;}
			set { _missionObject = value;}
		}

		
		/// <summary>
		/// Empty tick handlers satisfy ITickObject, so nothing here changes over time.
		/// </summary>
		public virtual void ProcessTick( Move move, float dt )
		{
		}

		public virtual void InterpolateTick( float k )
		{
		}
		
		/// <summary>
		/// Copies all eleven fields. _warpToObject is a reference, so the copy points at the same
		/// target object rather than a clone of it.
		/// </summary>
		public override void CopyTo( TorqueComponent obj )
		{
			base.CopyTo( obj );
			
			// This is a direct cast, so a target that is not a WarpComponent throws
			// InvalidCastException after the base copy has already run.
			WarpComponent component = (WarpComponent)obj;
			component._warpToObject = _warpToObject;
			component._soundEffect = _soundEffect;
			component._delaySeconds = _delaySeconds;
			component._velocityX = _velocityX;
			component._velocityY = _velocityY;
			component._scorePoints = _scorePoints;
			component._reduceLives = _reduceLives;
			component._randomWarp = _randomWarp;
			component._warpGroupName = _warpGroupName;
			component._numOfWarps = _numOfWarps;
			component._missionObject = _missionObject;
		}

		protected override bool _OnRegister( TorqueObject owner )
		{
			// Base registration runs first, and the owner-type check then keeps SceneObject
			// non-null while the component is registered.
			if(!base._OnRegister( owner ) || !( owner is T2DSceneObject ))
			{
				return false;
			}
			
			return true;
		}

		protected override void _OnUnregister()
		{
			
			base._OnUnregister();
		}

		protected override void _RegisterInterfaces( TorqueObject owner )
		{
			base._RegisterInterfaces( owner );
		}
	}
}
