using System;
using UnityEngine;
using Object = UnityEngine.Object;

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
		if (!(Time.time <= creationTime + (float)lifeTime))
		{
			Destroy(((Component)this).gameObject);
			Detonate();
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (((Object)((Component)other).gameObject).name != "PlayerCar")
		{
			Destroy(((Component)this).gameObject);
			Detonate();
		}
	}

	public virtual void Detonate()
	{
		GameObject explosion = (GameObject)Instantiate(currentDetonator, ((Component)this).transform.position, Quaternion.identity);
		Destroy(explosion, explosionLife);
	}

	public virtual void Main()
	{
	}
}
