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

	private Collider[] _colliders;

	private int _currentWaypoint;

	public virtual void Awake()
	{
		_transform = ((Component)this).transform;
	}

	public virtual void Start()
	{
		parentObject = _transform.parent;
		sound = (AudioController)((Component)parentObject).GetComponent(typeof(AudioController));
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
		if (((Component)parentObject).tag != "PlayerCar" && !GlobalVars.playerCarHitted && GlobalVars.playerPosition != 4)
		{
			distance = Vector3.Distance(playerCar.transform.position, ((Component)parentObject).transform.position);
			if (!(distance >= (float)minDistance))
			{
				direction = playerCar.transform.position - ((Component)parentObject).transform.position;
				angle = Vector3.Angle(((Component)parentObject).transform.forward, direction);
				if (!(Mathf.Abs(angle) >= 30f))
				{
					nearest = playerCar;
					minDistance = (int)distance;
				}
			}
		}
		else if (((Component)parentObject).tag == "PlayerCar")
		{
			GameObject[] candidates = targets;
			for (int index = 0; index < candidates.Length; index++)
			{
				distance = Vector3.Distance(candidates[index].transform.position, ((Component)parentObject).transform.position);
				if (!(distance >= (float)minDistance))
				{
					direction = candidates[index].transform.position - ((Component)parentObject).transform.position;
					angle = Vector3.Angle(((Component)parentObject).transform.forward, direction);
					if (!(Mathf.Abs(angle) >= 30f))
					{
						GlobalVars.hitTarget = candidates[index];
						nearest = candidates[index];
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
				if (((Object)candidates[index]).name != ((Object)parentObject).name)
				{
					distance = Vector3.Distance(candidates[index].transform.position, ((Component)parentObject).transform.position);
					if (!(distance >= (float)minDistance))
					{
						direction = candidates[index].transform.position - ((Component)parentObject).transform.position;
						angle = Vector3.Angle(((Component)parentObject).transform.forward, direction);
						if (!(Mathf.Abs(angle) >= 30f))
						{
							nearest = candidates[index];
							minDistance = (int)distance;
						}
					}
				}
			}
		}
		if ((Object)nearest != (Object)null)
		{
			((Component)this).transform.LookAt(nearest.transform);
			Vector3 eulerAngles = ((Component)this).transform.eulerAngles;
			eulerAngles.x = eulerAngles.x - 2f;
			((Component)this).transform.eulerAngles = eulerAngles;
		}
		else
		{
			((Component)this).transform.rotation = Quaternion.Slerp(((Component)this).transform.rotation, ((Component)parentObject).transform.rotation, Time.deltaTime * 2f);
		}
		if (((Component)parentObject).tag != "PlayerCar" && (Object)nearest != (Object)null)
		{
			GlobalVars.nearestEnemy = ((Object)nearest).name;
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

	public virtual void ShootRocket()
	{
		Rigidbody val = (Rigidbody)Instantiate(rocket, ((Component)stvol).transform.position, ((Component)stvol).transform.rotation);
		val.AddForce(((Component)stvol).transform.forward * val.mass * 6000f);
		sound.StartCoroutine_Auto(sound.PlaySound("rocket", 0.3f, false));
		Physics.IgnoreCollision(((Component)val).collider, ((Component)parentObject).collider);
		Physics.IgnoreCollision(((Component)val).collider, _colliders[0]);
		if ((Object)_colliders[1] != (Object)null)
		{
			Physics.IgnoreCollision(((Component)val).collider, _colliders[1]);
		}
		Object.Destroy((Object)((Component)val).gameObject, 2f);
	}

	public virtual void ShootRocket(float delay)
	{
		if (!(Time.time - shootTime >= (float)delay))
		{
			return;
		}
		Rigidbody val = (Rigidbody)Instantiate(rocket, ((Component)stvol).transform.position, ((Component)stvol).transform.rotation);
		val.AddForce(((Component)stvol).transform.forward * val.mass * 6000f);
		sound.StartCoroutine_Auto(sound.PlaySound("rocket", 0.3f, false));
		Physics.IgnoreCollision(((Component)val).collider, ((Component)parentObject).collider);
		Physics.IgnoreCollision(((Component)val).collider, _colliders[0]);
		if ((Object)_colliders[1] != (Object)null)
		{
			Physics.IgnoreCollision(((Component)val).collider, _colliders[1]);
		}
		Object.Destroy((Object)((Component)val).gameObject, 2f);
		shootTime = Time.time;
		_rockets--;
	}

	public virtual void ThrowGrenade()
	{
		Rigidbody val = (Rigidbody)Instantiate(grenadePrefab, ((Component)stvol).transform.position, Quaternion.identity);
		val.velocity = ((Component)parentObject).rigidbody.velocity;
		sound.StartCoroutine_Auto(sound.PlaySound("grenade", 0.7f, false));
		val.AddForce(new Vector3(((Component)stvol).transform.forward.x, ((Component)stvol).transform.forward.y + 0.1f, ((Component)stvol).transform.forward.z) * 2000f);
		Physics.IgnoreCollision(((Component)val).collider, ((Component)parentObject).collider);
		Physics.IgnoreCollision(((Component)val).collider, _colliders[0]);
		if ((Object)_colliders[1] != (Object)null)
		{
			Physics.IgnoreCollision(((Component)val).collider, _colliders[1]);
		}
		Object.Destroy((Object)((Component)val).gameObject, 2f);
	}

	public virtual void ThrowGrenade(int delay)
	{
		if (!(Time.time - shootTime >= (float)delay))
		{
			return;
		}
		Rigidbody val = (Rigidbody)Instantiate(grenadePrefab, ((Component)stvol).transform.position, Quaternion.identity);
		val.velocity = ((Component)parentObject).rigidbody.velocity;
		sound.StartCoroutine_Auto(sound.PlaySound("grenade", 0.7f, false));
		val.AddForce(new Vector3(((Component)stvol).transform.forward.x, ((Component)stvol).transform.forward.y + 0.1f, ((Component)stvol).transform.forward.z) * 2000f);
		Physics.IgnoreCollision(((Component)val).collider, ((Component)parentObject).collider);
		Physics.IgnoreCollision(((Component)val).collider, _colliders[0]);
		if ((Object)_colliders[1] != (Object)null)
		{
			Physics.IgnoreCollision(((Component)val).collider, _colliders[1]);
		}
		Object.Destroy((Object)((Component)val).gameObject, 2f);
		shootTime = Time.time;
		_grenades--;
	}

	public virtual void HitTarget()
	{
		if ((Object)i_projectile == (Object)null)
		{
			i_projectile = (GameObject)Instantiate(projectile, ((Component)stvol).transform.position, Quaternion.identity);
			i_projectile.rigidbody.velocity = ((Component)parentObject).rigidbody.velocity;
			i_projectile.SendMessage("SetWaypoint", _currentWaypoint);
			i_projectile.SendMessage("SetShooterCar", stvol);
			sound.StartCoroutine_Auto(sound.PlaySound("projectile", 0.3f, false));
			Physics.IgnoreCollision(i_projectile.collider, _colliders[0]);
			if ((Object)_colliders[1] != (Object)null)
			{
				Physics.IgnoreCollision(i_projectile.collider, _colliders[1]);
			}
		}
	}

	public virtual void HitTarget(int delay)
	{
		if (!(Time.time - shootTime >= (float)delay))
		{
			return;
		}
		if ((Object)i_projectile == (Object)null)
		{
			i_projectile = (GameObject)Instantiate(projectile, ((Component)stvol).transform.position, Quaternion.identity);
			i_projectile.rigidbody.velocity = ((Component)parentObject).rigidbody.velocity;
			i_projectile.SendMessage("SetWaypoint", _currentWaypoint);
			i_projectile.SendMessage("SetShooterCar", stvol);
			sound.StartCoroutine_Auto(sound.PlaySound("projectile", 0.3f, false));
			Physics.IgnoreCollision(i_projectile.collider, _colliders[0]);
			if ((Object)_colliders[1] != (Object)null)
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
