/*
 * Drives a computer-controlled race car in Unity. Awake copies the wheels, gearing, engine limits
 * and parts from the CarProps component on the same object. Each frame, Update steers toward the
 * next waypoint from the array held statically by CountDown, turns away from obstacles found by
 * raycasts, drives and brakes the front wheels, shifts gears and sets the engine sound. Trigger
 * zones start the nitro or slowdown coroutines and count laps. Weapon hits run coroutines that set
 * isSpeedToZero, which locks the front brakes until SetSpeedToNormal. A repeating SpeedControl
 * call slows the car while it leads.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class OponentScript : MonoBehaviour
{
	private WheelCollider FrontLeftWheel;
	private WheelCollider FrontRightWheel;
	private WheelCollider BackLeftWheel;
	private WheelCollider BackRightWheel;
	private float[] GearRatio;
	private int CurrentGear;
	private float EngineTorque = 500;
	private float MaxEngineRPM = 3000;
	private float MinEngineRPM = 1000;
	private float EngineRPM;
	private Transform[] waypoints;
	private Transform[] waypointsBuiltin;
	/// <summary>
	/// Wraps to 0 at waypointsLength, while localCurrentWaypoint keeps counting up without
	/// wrapping.
	/// </summary>
	public int currentWaypoint;
	public int localCurrentWaypoint;
	private float inputSteer;
	private float inputTorque;
	private float inputBrake;
	private bool canOponentMove = true;
	/// <summary>
	/// Moves only at the "valod" trigger, and only up to currentWaypointLap, which rises when the
	/// waypoint index wraps. A lap therefore needs both a full waypoint loop and a pass through
	/// that trigger.
	/// </summary>
	public int currentLap = 1;
	private int currentWaypointLap = 1;
	/// <summary>
	/// Values below 3 pick the happy finish animation, and a value of 1 makes SpeedControl cut
	/// maxSpeed.
	/// </summary>
	public int finalPosition = 1;
	private bool hasWheelContact = true;
	private Vector3 RelativeWaypointPosition;
	private int waypointsLength;
	private Vector3 dir;
	private RaycastHit hit;
	private Quaternion rot;
	private int previosWaypoint;
	
	/// <summary>
	/// Read as km/h, since Update compares it with the velocity in m/s only after dividing by 3.6.
	/// </summary>
	private float maxSpeed;
	private float initSpeed;
	private bool isSpeedToZero;
	
	private ShowNitroFire nitro;
	
	private GameObject i_projectile;
	private GameObject korpus;
	private GameObject shadow;
	private Color initialColor;
	/// <summary>
	/// Counts hits that come within 3 s of each other, and the fifth one starts an explosion.
	/// </summary>
	private int hitsToExplosion;
	private float hitTime;
	private Transform centerOfMass;
	public bool opCompleteLaps;
	
	private bool isSlowDown;
	private bool isShield;
	
	private int shieldN;
	private int rocketN;
	private int grenadeN;
	private int projectileN;
	
	private GameObject gun;
	
	/// <summary>
	/// 0 means a front wheel touches the ground or the airborne timer has not started.
	/// </summary>
	private float wheelLastHitTime = 0;
	
	/// <summary>
	/// Multiplies inputSteer to give the steer angle in degrees: 10 when heading roughly straight,
	/// 5 and then 2 for sharper bearings.
	/// </summary>
	private int steerAngleFlag = 10;
	
	private GameObject character;
	private bool animPlayed;
	private Transform _transform;
	
	private bool isExplosion;
	
	private String carName;
	
	private GameObject pulimot;
	
	private GameObject colider;
	
	private GameObject[] _colliders;
	private bool isNitro;
	
	
	
	
	
	
	public virtual void Awake()
	{
		// A CarProps component must be present on this object, because every line below reads from
		// it.
		CarProps carProps = ( CarProps ) GetComponent( typeof( CarProps ) );
		FrontLeftWheel = carProps.FrontLeftWheel;
		FrontRightWheel = carProps.FrontRightWheel;
		BackLeftWheel = carProps.BackLeftWheel;
		BackRightWheel = carProps.BackRightWheel;
		GearRatio = carProps.GearRatio;
		EngineTorque = carProps.EngineTorque;
		MaxEngineRPM = carProps.MaxEngineRPM;
		MinEngineRPM = carProps.MinEngineRPM;
		maxSpeed = carProps.maxSpeed;
		gun = carProps.gun;
		korpus = carProps.korpus;
		shadow = carProps.shadow;
		centerOfMass = carProps.centerOfMass;
		character = carProps.character;
		colider = carProps.colider;
		carName = carProps.carName;
		
		_transform = transform;
	}

	public virtual void Start()
	{
		if ( GlobalVars.gameMode == 3 )
		{
			// Only game mode 3 spawns the weapon object at the gun position and hands it this
			// car's colliders.
			pulimot = ( GameObject ) UnityEngine.Object.Instantiate( Resources.Load( "Pulimot" ), gun.transform.position, Quaternion.identity );
			// fa-i copil m4 ca s-o deplasez coordonat cu masina
			pulimot.transform.parent = _transform;
			pulimot.SendMessage( "SetColliders", GetColliders() );
		}
		
		rigidbody.centerOfMass = centerOfMass.localPosition;
		if ( korpus != null )
			initialColor = korpus.renderer.material.color;
		hitTime = Time.time;
		// The front brakes stay locked until Update starts writing inputBrake, which happens only
		// once CountDown.start is set, so the car cannot roll during the countdown.
		FrontLeftWheel.brakeTorque = Mathf.Infinity;
		FrontRightWheel.brakeTorque = Mathf.Infinity;
		
		var difficulty = GlobalVars.gameDifficulty;
		// A maxSpeed of 100 becomes 75 on difficulty 1 and 125 on difficulty 3. initSpeed keeps
		// this scaled value for SpeedControl to restore.
		if ( difficulty == 1 )
			maxSpeed *= 0.75f;
		else if ( difficulty == 2 )
			maxSpeed *= 1;
		else if ( difficulty == 3 ) maxSpeed *= 1.25f;
		initSpeed = maxSpeed;
		
		audio.enabled = true;
		audio.loop = true;

		GetWaypoints();
		
		// After a 3 s delay, SpeedControl runs every 0.1 s.
		this.InvokeRepeating( "SpeedControl", 3.0f, 0.1f );
	}

	// Update is called once per frame
	public virtual void Update()
	{
		// A finished car gets a fixed brake and no drive torque, and animPlayed makes the finish
		// animation start only once.
		if ( opCompleteLaps )
		{
			FrontLeftWheel.brakeTorque = 200f;
			FrontRightWheel.brakeTorque = 200f;
			FrontLeftWheel.motorTorque = 0;
			FrontRightWheel.motorTorque = 0;
			if ( finalPosition < 3 && character != null && !animPlayed )
			{
				character.animation[ "happy" ].speed = 1;
				character.animation.CrossFade( "happy" );
				animPlayed = true;
			}
			else if ( finalPosition >= 3 && character != null && !animPlayed )
			{
				character.animation[ "sad" ].speed = 1;
				character.animation.CrossFade( "sad" );
				animPlayed = true;
			}
		}
		else
		{
			if ( CountDown.start && canOponentMove )
			{
				// Drag rises in step with speed, so the car resists more the faster it goes.
				rigidbody.drag = rigidbody.velocity.magnitude / maxSpeed;
				NavigateTowardsWaypoint();
				AvoidObstacles();
				// Engine rpm is the mean front-wheel rpm times the current gear ratio, and
				// ShiftGears then uses it.
				EngineRPM = ( FrontLeftWheel.rpm + FrontRightWheel.rpm ) / 2 * GearRatio[ CurrentGear ];
				ShiftGears();
				// The 3.6 factor turns m/s into km/h. At 30 m/s the volume is 0.2 + 108/150 =
				// 0.92, times effectsVolume.
				audio.volume = ( 0.2f + rigidbody.velocity.magnitude * 3.6f / 150 ) * GlobalVars.effectsVolume;
				// Pitch is 1 plus the rpm share of the maximum, capped at 2 by the next line.
				audio.pitch = Mathf.Abs( EngineRPM / MaxEngineRPM ) + 1f;
				if ( !( audio.pitch <= 2f ) ) audio.pitch = 2f;
				// While disabled by an explosion, both front wheels are fully braked and held at
				// 20 degrees of steer.
				if ( isSpeedToZero )
				{
					var fLfriction = FrontLeftWheel.sidewaysFriction;
					fLfriction.stiffness = 1.0f;
					FrontLeftWheel.sidewaysFriction = fLfriction;
					FrontLeftWheel.brakeTorque = Mathf.Infinity;
					FrontRightWheel.brakeTorque = Mathf.Infinity;
					FrontLeftWheel.steerAngle = 20;
					FrontRightWheel.steerAngle = 20;
				}
				else
				{
					if ( !( rigidbody.velocity.magnitude >= maxSpeed/3.6f ) )
					{
						FrontLeftWheel.brakeTorque = inputBrake;
						FrontRightWheel.brakeTorque = inputBrake;
						// With a torque of 500, a gear ratio of 2 and inputTorque 0.5, each front
						// wheel gets 125. At or above the speed limit, only a light brake of 5 is
						// applied.
						FrontLeftWheel.motorTorque = EngineTorque / GearRatio[ CurrentGear ] * inputTorque;
						FrontRightWheel.motorTorque = EngineTorque / GearRatio[ CurrentGear ] * inputTorque;
					}
					else
					{
						FrontLeftWheel.brakeTorque = 5;
						FrontRightWheel.brakeTorque = 5;
						
					}
					FrontLeftWheel.steerAngle = steerAngleFlag * inputSteer;
					FrontRightWheel.steerAngle = steerAngleFlag * inputSteer;
				}
			}
			// These checks run even before the race starts.
			GetWheelGroundHit();
			StartShield();
			PlayerReset();
		}
	}

	public virtual void ShiftGears()
	{
		int newGear;
		// At the rpm limit, the lowest gear index whose ratio keeps the left-wheel rpm under the
		// maximum is chosen. With ratios {4,2,1}, a wheel rpm of 300 and a maximum of 1000, that
		// gives index 1.
		if ( !( EngineRPM < MaxEngineRPM ) )
		{
			newGear = CurrentGear;
			for ( int i = 0; i < GearRatio.Length; i++ )
				if ( !( FrontLeftWheel.rpm * GearRatio[ i ] >= MaxEngineRPM ) )
				{
					newGear = i;
					break;
				}

			CurrentGear = newGear;
		}


		// At the rpm floor, the search runs from the highest index for a ratio that lifts rpm
		// above the minimum. If no ratio matches, the gear stays as it is.
		if ( !( EngineRPM > MinEngineRPM ) )
		{
			newGear = CurrentGear;
			for ( int i = GearRatio.Length - 1; i >= 0; i-- )
				if ( !( FrontLeftWheel.rpm * GearRatio[ i ] <= MinEngineRPM ) )
				{
					newGear = i;
					break;
				}

			CurrentGear = newGear;
		}
	}

	public virtual void GetWaypoints()
	{
		waypoints = CountDown.waypointsBuiltin;
		waypointsLength = CountDown.waypointsLength;
	}

	public virtual void NavigateTowardsWaypoint()
	{
		// The target keeps the waypoint's z but takes x halfway between car and waypoint, at the
		// car's height, in local space. This softens the lateral pull.
		RelativeWaypointPosition = _transform.InverseTransformPoint( new Vector3( ( waypoints[ currentWaypoint ].position.x + _transform.position.x ) / 2, _transform.position.y, waypoints[ currentWaypoint ].position.z ) );
		// Local x divided by distance is the sine of the bearing, so it lies between -1 and 1.
		inputSteer = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;
		// For |steer| between 0.25 and 0.5 the car coasts with brake 5, and above 0.5 it brakes at
		// 10. Otherwise torque is the forward share minus |steer|: with steer 0.2 and forward
		// share 0.98, that is 0.78.
		if ( !( Mathf.Abs( inputSteer ) <= 0.25f ) && !( Mathf.Abs( inputSteer ) >= 0.5f ) )
			{
				inputTorque = 0;
				inputBrake = 5;
				steerAngleFlag = 5;
			}

		else if ( !( Mathf.Abs( inputSteer ) <= 0.5f ) )
			{
				inputTorque = 0;
				inputBrake = 10;
				steerAngleFlag = 2;
			}
			else
			{
				inputTorque = RelativeWaypointPosition.z / RelativeWaypointPosition.magnitude - Mathf.Abs( inputSteer );
				inputBrake = 0;
				steerAngleFlag = 10;
			}

			// Within 20 units (sqrMagnitude 400), the target moves to the next waypoint. Wrapping
			// past the last one adds a waypoint lap.
			if ( !( RelativeWaypointPosition.sqrMagnitude >= 400 ) )
			{
				currentWaypoint++;
				localCurrentWaypoint++;
				if ( currentWaypoint >= waypointsLength )
				{
					currentWaypoint = 0;
					currentWaypointLap++;
				}
			}
			var forward = _transform.TransformDirection( Vector3.forward );
			var toOther = waypoints[ currentWaypoint ].position - _transform.position;
			
			Quaternion rotation;
			// A negative dot product means the waypoint is behind, so the body is turned toward it
			// directly.
			if ( !( Vector3.Dot( forward, toOther ) >= 0 ) )
			{
				rotation = Quaternion.LookRotation( waypoints[ currentWaypoint ].position - _transform.position );
				_transform.rotation = Quaternion.Slerp( _transform.rotation, rotation, Time.deltaTime * 2 );
			}
	}


	public virtual void AvoidObstacles()
	{
			// The path starts toward the waypoint, and a hit within 30 units ahead adds 50 times
			// the surface normal to push the car away.
			var dir = waypoints[ currentWaypoint ].position - _transform.position;
			var hit = new RaycastHit();
			if ( Physics.Raycast( _transform.position, _transform.forward, out hit, 30 ) )
			{
				if ( hit.transform != _transform )
				{
					dir += hit.normal * 50;
					// A forward hit on a player car's Collider1 or Collider2 honks once. The
					// global isClaxon flag blocks any opponent from honking again while it stays
					// set.
					if ( hit.collider.name == "Collider2" || hit.collider.name == "Collider1" )
						if ( hit.collider.transform.parent.transform.parent.tag == "PlayerCar" && !GlobalVars.isClaxon )
						{
							_transform.gameObject.SendMessage( "PlaySound", "claxon" );
							GlobalVars.isClaxon = true;
						}
				}
			}
			else
				if ( Physics.Raycast( _transform.position, _transform.right, out hit, 2 ) || Physics.Raycast( _transform.position, -1 * _transform.right, out hit, 2 ) )
					if ( hit.collider.tag == "pat" ) dir += hit.normal * 50;

			var avoidanceRotation = Quaternion.LookRotation( dir );
			_transform.rotation = Quaternion.Slerp( _transform.rotation, avoidanceRotation, Time.deltaTime );
		// Besides the physics, the transform is moved forward 5 units per second directly.
		_transform.position = _transform.position + ( _transform.forward * 5 * Time.deltaTime );
	}


	public virtual void GetWheelGroundHit()
	{
		var hit = new WheelHit();
		// The shadow shows while either front wheel touches the ground.
		if ( FrontLeftWheel.GetGroundHit( out hit ) || FrontRightWheel.GetGroundHit( out hit ) )
		{
			if ( !shadow.activeSelf )
			{
				shadow.SetActive( true );
			}
			if ( wheelLastHitTime != 0 ) wheelLastHitTime = 0;
		}
		else
			if ( !FrontLeftWheel.GetGroundHit( out hit ) || !FrontRightWheel.GetGroundHit( out hit ) )
			{
				// With both front wheels off the ground, the timer starts. After more than 3 s
				// airborne, the car is turned toward upright and the timer restarts.
				shadow.SetActive( false );

				if ( wheelLastHitTime == 0 ) wheelLastHitTime = Time.time;
				else if ( !( Time.time - wheelLastHitTime <= 3 ) )
				{
					_transform.rotation = Quaternion.Slerp( _transform.rotation, Quaternion.identity, Time.deltaTime * 20 );
					wheelLastHitTime = 0;
				}
			}
	}

	public virtual void OnTriggerEnter( Collider col )
	{
		// Triggers are told apart by object name. With totalLaps 3, reaching currentLap 4 marks
		// the race finished.
		if ( col.name == "Accelerator" ) StartCoroutine( "StartNitro" );
		else if ( col.name == "Desaccelerator" ) StartCoroutine( "SlowDown" );
		else if ( col.name == "valod" && currentWaypointLap - currentLap > 0 )
		{
			currentLap = currentWaypointLap;
			if ( currentLap > GlobalVars.totalLaps ) opCompleteLaps = true;
		}
	}
	
	
	
	public virtual IEnumerator StartNitro()
	{
		// Nitro needs forward drive torque on the left wheel and no nitro already running. For
		// about 2 s, velocity is eased toward double with a shrinking weight, skipped above 50
		// m/s.
		if ( !( FrontLeftWheel.motorTorque <= 0 ) && !isNitro )
		{
			isNitro = true;
			
			GameObject nitro = ( GameObject ) UnityEngine.Object.Instantiate( Resources.Load( "Nitros/" + carName ), _transform.position, _transform.rotation );
			nitro.transform.parent = _transform;
			var t = 2f;
			while ( t >= 0 ){
				if ( !( rigidbody.velocity.magnitude > 50 ) )
					rigidbody.velocity = Vector3.Lerp( rigidbody.velocity, rigidbody.velocity * 2, Time.deltaTime * t );
				t -= Time.deltaTime;
				yield return null;
			}
			UnityEngine.Object.Destroy( nitro );
			isNitro = false;
		}
	}
	
	public virtual IEnumerator SlowDown()
	{
		if ( !isSlowDown )
		{
			isSlowDown = true;
			// A single easing step toward a quarter of the speed. In a 0.02 s frame the weight is
			// 0.4, which leaves 0.7 of the velocity. The flag then blocks a repeat for 2 s.
			rigidbody.velocity = Vector3.Lerp( rigidbody.velocity, rigidbody.velocity * 0.25f, Time.deltaTime * 20 );
			yield return new WaitForSeconds( 2f );
			isSlowDown = false;
		}
	}
	

	
	public virtual IEnumerator GetHitted()
	{
		// Hits are ignored under a shield or during an explosion.
		if ( isShield || isExplosion )
			yield break;

		korpus.renderer.material.color = Color.red;
		yield return new WaitForSeconds( 0.5f );
		korpus.renderer.material.color = initialColor;

		// The count is taken after the 0.5 s red flash. A gap of more than 3 s since the last
		// counted hit restarts it at 1.
		if ( !( Time.time - hitTime <= 3 ) )
			hitsToExplosion = 0;
		hitsToExplosion++;
		hitTime = Time.time;
		if ( hitsToExplosion >= 5 )
		{
			isExplosion = true;
			korpus.renderer.material.color = Color.black;
			// A small upward push, with isSpeedToZero locking the brakes for the 3 s the explosion
			// lasts.
			rigidbody.velocity = Vector3.Lerp( rigidbody.velocity, new Vector3( rigidbody.velocity.x, rigidbody.velocity.y + 2, rigidbody.velocity.z ), Time.deltaTime * 10 );
			isSpeedToZero = true;
			GameObject exp = ( GameObject ) UnityEngine.Object.Instantiate( Resources.Load( "Explosion" ), _transform.position, Quaternion.identity );
			exp.transform.parent = _transform;
			yield return new WaitForSeconds( 3 );
			UnityEngine.Object.Destroy( exp );
			exp = null;
			SetSpeedToNormal();
			hitsToExplosion = 0;
		}
	}
	
	
	public virtual IEnumerator LiftTheCar()
	{
		if ( isShield || isExplosion )
			yield break;

		isExplosion = true;
		korpus.renderer.material.color = Color.black;
		// Like the fifth-hit explosion but with a stronger upward push, and it leaves the hit
		// count untouched.
		rigidbody.velocity = Vector3.Lerp( rigidbody.velocity, new Vector3( rigidbody.velocity.x, rigidbody.velocity.y + 50, rigidbody.velocity.z ), Time.deltaTime * 4 );
		isSpeedToZero = true;
		GameObject exp = ( GameObject ) UnityEngine.Object.Instantiate( Resources.Load( "Explosion" ), _transform.position, Quaternion.identity );
		exp.transform.parent = _transform;
		yield return new WaitForSeconds( 3 );
		UnityEngine.Object.Destroy( exp );
		exp = null;
		SetSpeedToNormal();
	}
	
	public virtual void SetSpeedToNormal()
	{
		// Clearing both flags restores normal driving in Update and lets hits count again.
		isSpeedToZero = false;
		isExplosion = false;
		korpus.renderer.material.color = initialColor;
	}
	
	public virtual void SetSpeedToZero()
	{
		isSpeedToZero = true;
	}
	
	public virtual void RestProjectile()
	{
		projectileN = projectileN - 1;
	}
	
	public virtual void PlayerReset()
	{
		// A car that falls below y = -20 is placed back on its current waypoint.
		if ( !( _transform.position.y >= -20 ) )
		{
			_transform.position = waypoints[ currentWaypoint ].position;
			_transform.rotation = waypoints[ currentWaypoint ].rotation;
		}
	}
	
	

	public virtual void StartShield()
	{
		// Runs every frame from Update, so each stored shield is used up as soon as it is added.
		if ( shieldN > 0 )
		{
			SetShield( true );
			shieldN = shieldN - 1;
			GameObject s = ( GameObject ) UnityEngine.Object.Instantiate( Resources.Load( "Shield" ), _transform.position, Quaternion.identity );
			s.transform.parent = _transform;
			s = null;
		}
	}
	
	public virtual void SetShield( bool flag )
	{
		isShield = flag;
	}
	

	
		
	
	public virtual void AddBullet(String weapon){
		if (weapon == "shield")
			shieldN = shieldN + 1;
		else if (weapon == "metra")
			pulimot.SendMessage( "AddRocket", 20 );
		else if (weapon == "grenade")
			pulimot.SendMessage( "AddGrenade", 3 );
		else if (weapon == "misil")
			pulimot.SendMessage( "AddProjectile", 1 );
	}
	
	public virtual Collider[] GetColliders()
	{
		// These colliders are the ones handed to the spawned weapon in Start.
		return colider.GetComponentsInChildren<Collider>();
	}
	
	public virtual void SpeedControl()
	{
		// While leading, speed drops by 10% per tick, 100, 90, 81, and so on, to a floor of 60.
		// Any other position restores initSpeed.
		if (finalPosition == 1)
			maxSpeed *= 0.9f;
		else
			maxSpeed = initSpeed;
		
		maxSpeed = Mathf.Max(maxSpeed, 60);
	}
	
	public virtual void Main(){}
}
