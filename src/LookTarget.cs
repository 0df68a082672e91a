/*
 * Aims a car's weapon mount at enemies and, for computer-driven cars, fires whatever ammunition it
 * holds. Start caches the parent car, its AudioController and all "ComputerCar" objects, then runs
 * FindTarget every 0.2 seconds after a 5-second wait. FindTarget picks the closest object within
 * 200 units and 30 degrees of the car's heading and turns the mount toward it. It then calls a
 * timed fire method; these share one shootTime cooldown and draw down counts filled by the Add
 * methods.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class LookTarget : MonoBehaviour
{
	private GameObject target;

	private Transform parentObject;

	private GameObject[] targets;

	public Rigidbody rocket;

	public Rigidbody grenadePrefab;

	public Collider collider1;

	public Collider collider2;

	public Transform stvol;

	private AudioController sound;

	private GameObject i_projectile;

	public GameObject projectile;

	private GameObject playerCar;

	private float shootTime;

	private Transform _transform;

	private int _projectiles;

	private int _grenades;

	private int _rockets;

	/// <summary>
	/// Extra colliders that shots ignore. Index 0 is required and index 1 is read as well, so the
	/// array needs at least two entries, and the second may be null.
	/// </summary>
	private Collider[] _colliders;

	private int _currentWaypoint;

	public virtual void Awake()
	{
		_transform = transform;
	}

	public virtual void Start()
	{
		parentObject = _transform.parent;
		sound = (AudioController)parentObject.GetComponent(typeof(AudioController));
		targets = GameObject.FindGameObjectsWithTag("ComputerCar");
		playerCar = GlobalVars.playerCar;
		InvokeRepeating("FindTarget", 5f, 0.2f);
	}

	public virtual void FindTarget()
	{
		float rocketDelay = 0.5f;
		int minDistance = 200;
		GameObject nearest = null;
		float distance;
		Vector3 direction;
		float angle;
		// A computer car with the player still hittable and playerPosition not 4 considers only
		// the player car. When either player condition fails, a computer car falls through to the
		// last branch and targets other computer cars.
		if (parentObject.tag != "PlayerCar" && !GlobalVars.playerCarHitted && GlobalVars.playerPosition != 4)
		{
			distance = Vector3.Distance(playerCar.transform.position, parentObject.transform.position);
			if (!(distance >= minDistance))
			{
				direction = playerCar.transform.position - parentObject.transform.position;
				angle = Vector3.Angle(parentObject.transform.forward, direction);
				if (!(Mathf.Abs(angle) >= 30f))
				{
					nearest = playerCar;
					minDistance = (int)distance;
				}
			}
		}
		else if (parentObject.tag == "PlayerCar")
		{
			GameObject[] candidates = targets;
			for (int index = 0; index < candidates.Length; index++)
			{
				distance = Vector3.Distance(candidates[index].transform.position, parentObject.transform.position);
				if (!(distance >= minDistance))
				{
					direction = candidates[index].transform.position - parentObject.transform.position;
					angle = Vector3.Angle(parentObject.transform.forward, direction);
					if (!(Mathf.Abs(angle) >= 30f))
					{
						// Written for every accepted candidate, so it ends as the last one
						// accepted, which is the closest found in the cone.
						GlobalVars.hitTarget = candidates[index];
						nearest = candidates[index];
						// Truncating means a later candidate wins only when closer than the
						// whole-number distance. At 150.7, minDistance becomes 150, and a car at
						// 150.3 is then rejected.
						minDistance = (int)distance;
					}
				}
			}
		}
		else
		{
			GameObject[] candidates = targets;
			for (int index = 0; index < candidates.Length; index++)
			{
				if (candidates[index].name != parentObject.name)
				{
					distance = Vector3.Distance(candidates[index].transform.position, parentObject.transform.position);
					if (!(distance >= minDistance))
					{
						direction = candidates[index].transform.position - parentObject.transform.position;
						angle = Vector3.Angle(parentObject.transform.forward, direction);
						if (!(Mathf.Abs(angle) >= 30f))
						{
							nearest = candidates[index];
							minDistance = (int)distance;
						}
					}
				}
			}
		}
		if (nearest != null)
		{
			transform.LookAt(nearest.transform);
			Vector3 eulerAngles = transform.eulerAngles;
			// After LookAt, Euler x is lowered by 2 degrees, tilting the aim slightly upward.
			eulerAngles.x = eulerAngles.x - 2f;
			transform.eulerAngles = eulerAngles;
		}
		else
		{
			// Without a target, the mount eases back toward the car's own rotation by a small
			// Slerp step each call.
			transform.rotation = Quaternion.Slerp(transform.rotation, parentObject.transform.rotation, Time.deltaTime * 2f);
		}
		// Only computer cars fire automatically. Priority is projectile, then grenade, then
		// rocket, and a lower weapon is tried only when the higher ones have no ammo, not while
		// they are cooling down.
		if (parentObject.tag != "PlayerCar" && nearest != null)
		{
			GlobalVars.nearestEnemy = nearest.name;
			if (_projectiles > 0)
			{
				HitTarget(3);
			}
			else if (_grenades > 0)
			{
				ThrowGrenade(2);
			}
			else if (_rockets > 0)
			{
				ShootRocket(rocketDelay);
			}
		}
	}

	/// <summary>
	/// This variant fires without checking or updating shootTime and without spending a rocket.
	/// </summary>
	public virtual void ShootRocket()
	{
		Rigidbody newRocket = (Rigidbody)Instantiate(rocket, stvol.transform.position, stvol.transform.rotation);
		// Force scales with the rocket's mass, so every rocket gets the same acceleration whatever
		// its prefab mass.
		newRocket.AddForce(stvol.transform.forward * newRocket.mass * 6000f);
		sound.StartCoroutine_Auto(sound.PlaySound("rocket", 0.3f, false));
		Physics.IgnoreCollision(newRocket.collider, parentObject.collider);
		Physics.IgnoreCollision(newRocket.collider, _colliders[0]);
		if (_colliders[1] != null)
		{
			Physics.IgnoreCollision(newRocket.collider, _colliders[1]);
		}
		Object.Destroy(newRocket.gameObject, 2f);
	}

	public virtual void ShootRocket(float delay)
	{
		// shootTime is shared with the grenade and projectile methods, so any shot restarts the
		// wait for all three; FindTarget passes 0.5 seconds here.
		if (!(Time.time - shootTime >= delay))
		{
			return;
		}
		Rigidbody newRocket = (Rigidbody)Instantiate(rocket, stvol.transform.position, stvol.transform.rotation);
		newRocket.AddForce(stvol.transform.forward * newRocket.mass * 6000f);
		sound.StartCoroutine_Auto(sound.PlaySound("rocket", 0.3f, false));
		Physics.IgnoreCollision(newRocket.collider, parentObject.collider);
		Physics.IgnoreCollision(newRocket.collider, _colliders[0]);
		if (_colliders[1] != null)
		{
			Physics.IgnoreCollision(newRocket.collider, _colliders[1]);
		}
		Object.Destroy(newRocket.gameObject, 2f);
		shootTime = Time.time;
		_rockets--;
	}

	public virtual void ThrowGrenade()
	{
		Rigidbody newGrenade = (Rigidbody)Instantiate(grenadePrefab, stvol.transform.position, Quaternion.identity);
		// The grenade starts with the car's velocity, then gets a forward push tilted up by 0.1 on
		// y, so it is lobbed ahead of the moving car.
		newGrenade.velocity = parentObject.rigidbody.velocity;
		sound.StartCoroutine_Auto(sound.PlaySound("grenade", 0.7f, false));
		newGrenade.AddForce(new Vector3(stvol.transform.forward.x, stvol.transform.forward.y + 0.1f, stvol.transform.forward.z) * 2000f);
		Physics.IgnoreCollision(newGrenade.collider, parentObject.collider);
		Physics.IgnoreCollision(newGrenade.collider, _colliders[0]);
		if (_colliders[1] != null)
		{
			Physics.IgnoreCollision(newGrenade.collider, _colliders[1]);
		}
		Object.Destroy(newGrenade.gameObject, 2f);
	}

	public virtual void ThrowGrenade(int delay)
	{
		if (!(Time.time - shootTime >= delay))
		{
			return;
		}
		Rigidbody newGrenade = (Rigidbody)Instantiate(grenadePrefab, stvol.transform.position, Quaternion.identity);
		newGrenade.velocity = parentObject.rigidbody.velocity;
		sound.StartCoroutine_Auto(sound.PlaySound("grenade", 0.7f, false));
		newGrenade.AddForce(new Vector3(stvol.transform.forward.x, stvol.transform.forward.y + 0.1f, stvol.transform.forward.z) * 2000f);
		Physics.IgnoreCollision(newGrenade.collider, parentObject.collider);
		Physics.IgnoreCollision(newGrenade.collider, _colliders[0]);
		if (_colliders[1] != null)
		{
			Physics.IgnoreCollision(newGrenade.collider, _colliders[1]);
		}
		Object.Destroy(newGrenade.gameObject, 2f);
		shootTime = Time.time;
		_grenades--;
	}

	public virtual void HitTarget()
	{
		// Only one projectile may exist at a time. A destroyed projectile compares equal to null,
		// which reopens the slot.
		if (i_projectile == null)
		{
			i_projectile = (GameObject)Instantiate(projectile, stvol.transform.position, Quaternion.identity);
			i_projectile.rigidbody.velocity = parentObject.rigidbody.velocity;
			// The projectile is told the current waypoint and the firing mount by message, so it
			// needs receivers named SetWaypoint and SetShooterCar.
			i_projectile.SendMessage("SetWaypoint", _currentWaypoint);
			i_projectile.SendMessage("SetShooterCar", stvol);
			sound.StartCoroutine_Auto(sound.PlaySound("projectile", 0.3f, false));
			Physics.IgnoreCollision(i_projectile.collider, _colliders[0]);
			if (_colliders[1] != null)
			{
				Physics.IgnoreCollision(i_projectile.collider, _colliders[1]);
			}
		}
	}

	public virtual void HitTarget(int delay)
	{
		if (!(Time.time - shootTime >= delay))
		{
			return;
		}
		// While the previous projectile is alive, this returns without spending ammo or restarting
		// the cooldown.
		if (i_projectile == null)
		{
			i_projectile = (GameObject)Instantiate(projectile, stvol.transform.position, Quaternion.identity);
			i_projectile.rigidbody.velocity = parentObject.rigidbody.velocity;
			i_projectile.SendMessage("SetWaypoint", _currentWaypoint);
			i_projectile.SendMessage("SetShooterCar", stvol);
			sound.StartCoroutine_Auto(sound.PlaySound("projectile", 0.3f, false));
			Physics.IgnoreCollision(i_projectile.collider, _colliders[0]);
			if (_colliders[1] != null)
			{
				Physics.IgnoreCollision(i_projectile.collider, _colliders[1]);
			}
			shootTime = Time.time;
			_projectiles--;
		}
	}

	public virtual void SetColliders(Collider[] colliders)
	{
		_colliders = colliders;
	}

	public virtual void SetWaypoint(int waypoint)
	{
		_currentWaypoint = waypoint;
	}

	public virtual void AddRocket(int count)
	{
		_rockets += count;
	}

	public virtual void AddGrenade(int count)
	{
		_grenades += count;
	}

	public virtual void AddProjectile(int count)
	{
		_projectiles += count;
	}

	public virtual void Main()
	{
	}
}
