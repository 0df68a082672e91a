/*
 * Blows up a thrown grenade once lifeTime seconds pass after Awake or when it enters a trigger not
 * named "PlayerCar". It spawns currentDetonator at its position and removes that copy after
 * explosionLife seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class GrenadeScript : MonoBehaviour
{
	public float creationTime;

	public Transform explosionPrefab;

	public int lifeTime = 3;

	public GameObject currentDetonator;

	public float detailLevel = 1f;

	public float explosionLife = 1f;

	public virtual void Awake()
	{
		creationTime = Time.time;
	}

	public virtual void Update()
	{
		if (!(Time.time <= creationTime + lifeTime))
		{
			// Destroy takes effect at the end of the frame, so Detonate still reads this object's
			// position.
			Destroy(gameObject);
			Detonate();
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name != "PlayerCar")
		{
			Destroy(gameObject);
			Detonate();
		}
	}

	public virtual void Detonate()
	{
		GameObject explosion = (GameObject)Instantiate(currentDetonator, transform.position, Quaternion.identity);
		Destroy(explosion, explosionLife);
	}

	public virtual void Main()
	{
	}
}
