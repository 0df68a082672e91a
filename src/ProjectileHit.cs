/*
 * Flies a projectile from the shooter's car toward a target car, steering along the race waypoints
 * shared by CountDown. Start takes GlobalVars.hitTarget, or else the object named
 * GlobalVars.nearestEnemy, and destroys the projectile after 5 seconds. SetShooterCar must be
 * called before the first Update. A trigger hit on a car's Collider1 or Collider2 sends LiftTheCar
 * and removes the projectile.
 */
using UnityEngine;
using System.Collections;

public class ProjectileHit : MonoBehaviour {
	int currentGlobalWaypoint;
	
	Transform[] waypoints;
	int currentWaypoint;
	int waypointsLength;
	Vector3 RelativeWaypointPosition; 
	GameObject oponentCar;
	bool isClose = false;
	public string shooter;
	public float i=0;
	public string oponentCarName;
	public Transform shooterCar;
	private bool startFollow = false;
	
	private Transform _transform;
	
	public void Awake() {
		_transform = transform;
	}
	
	// Use this for initialization
	public void Start () {
		
		if(GlobalVars.hitTarget != null) {
			oponentCar = GlobalVars.hitTarget;
		} else {
			oponentCar = GameObject.Find(GlobalVars.nearestEnemy);
		}
		
		GetWaypoints();	
		
		Destroy(gameObject,5);
		
	}
	
	
	public void Update () {
		NavigateTowardsWaypoint();		
	}
	
    	
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Collider2" || other.gameObject.name == "Collider1") {
			// A grandparent not tagged ComputerCar is treated as the player; clearing hitTarget
			// makes the next projectile fall back to nearestEnemy.
			if(other.transform.parent.transform.parent.tag == "ComputerCar") {
				other.transform.parent.transform.parent.SendMessage("LiftTheCar");
				GlobalVars.hitTarget = null;
				Destroy(gameObject);
			} else {
				GlobalVars.playerCar.SendMessage("LiftTheCar");
				Destroy(gameObject);
			}
		}
		
	}
	
	public void GetWaypoints() {
			waypoints = CountDown.waypointsBuiltin;
			waypointsLength = CountDown.waypointsLength;
		
		currentWaypoint = currentGlobalWaypoint;
	}
	
	public void NavigateTowardsWaypoint() {
		
		// The aim point halves only the x gap. Because 400 is 20 squared, the index advances
		// within about 20 units and wraps to 0 after the last waypoint.
		RelativeWaypointPosition = _transform.InverseTransformPoint(new Vector3((waypoints[currentWaypoint].position.x+_transform.position.x)/2, _transform.position.y, waypoints[currentWaypoint].position.z));
		
		// A new coroutine starts every frame; until startFollow is set, each one pins the
		// projectile just above the shooter.
		StartCoroutine(MoveProjectile());
		
		if( RelativeWaypointPosition.sqrMagnitude < 400 )
			currentWaypoint++;
		
		if (currentWaypoint >= waypointsLength)
				currentWaypoint = 0;
		
	}
	
	public System.Collections.IEnumerator MoveProjectile() {
		
		if(startFollow) {
			float rate = 0.1f;
			// i grows by 0.1 per second, so after 2 s of following each frame closes 20% of the
			// gap to the waypoint, or 60% (i*3) once the projectile is close.
			i += Time.deltaTime*rate;
			
			if(isClose == true) {
				_transform.position = Vector3.Lerp(_transform.position,oponentCar.transform.position,i*3);				
			} else {
				_transform.position = Vector3.Lerp(_transform.position,waypoints[currentWaypoint].position,i);
			}			
			
			
			if ( oponentCar != null && Vector3.Distance(_transform.position,oponentCar.transform.position) < 20 ) {
				isClose = true;
			}
		} else {
			_transform.position = shooterCar.position;
			_transform.rotation = shooterCar.rotation;
			
			Vector3 tempPosition = _transform.position;
			tempPosition.y = _transform.position.y + 0.2f;
			_transform.position = tempPosition;
			yield return new WaitForSeconds(1f);
			_transform.rotation = waypoints[currentWaypoint].transform.rotation;
			startFollow = true;
		}
	}
	
	public void SetWaypoint(int waypoint) {
		currentWaypoint = currentGlobalWaypoint = waypoint;
	}
	
	public void SetShooterCar(Transform car) {
		shooterCar = car;
	}
}
