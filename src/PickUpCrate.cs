/*
 * Gives a car that drives into the crate one random weapon or a shield by message. It plays a
 * pickup sound only for the player's car and then disables the crate.
 */
using System;
using UnityEngine;

[Serializable]
public class PickUpCrate : MonoBehaviour
{
	private GameObject parentObject;

	public virtual void Start()
	{
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		int bulletType = default(int);
		if (col.tag == "PlayerCar" || col.tag == "ComputerCar")
		{
			// The integer form of Range excludes its upper bound, so this yields 1 to 4, one value
			// per case below.
			bulletType = UnityEngine.Random.Range(1, 5);
			switch (bulletType)
			{
			case 1:
				col.SendMessage("AddBullet", "misil");
				break;
			case 2:
				col.SendMessage("AddBullet", "metra");
				break;
			case 3:
				col.SendMessage("AddBullet", "grenade");
				break;
			case 4:
				col.SendMessage("AddBullet", "shield");
				break;
			}
			if (col.tag == "PlayerCar")
			{
				// The sound source sits on the crate's grandparent, so the crate must be nested
				// two levels deep.
				parentObject = transform.parent.transform.parent.gameObject;
				parentObject.audio.volume = GlobalVars.effectsVolume;
				parentObject.audio.Play();
			}
			// Turns off the crate and its children so it cannot be picked up again.
			gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void Main()
	{
	}
}
