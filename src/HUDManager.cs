/*
 * Sizes the four race HUD text labels to the screen width once at Start, and swaps the weapon icon
 * texture when told which weapon type is held.
 */
using System;
using UnityEngine;

[Serializable]
public class HUDManager : MonoBehaviour
{
	public GUIText bullets;

	public GUIText currentLap;

	public GUIText currentPos;

	public GUIText timeCount;

	public GUITexture weapon;

	public Texture shield;

	public Texture grenade;

	public Texture rocket;

	public Texture metra;

	public virtual void Start()
	{
		int width = Screen.width;
		// Width bands pick one shared font size. For example, a 900-pixel screen passes the 854
		// check and lands in the 960 band, giving 44. Anything wider than 1280 gets 91.
		if (width <= 480)
		{
			bullets.fontSize = 22;
			currentLap.fontSize = 22;
			currentPos.fontSize = 22;
			timeCount.fontSize = 22;
		}
		else if (width <= 800)
		{
			bullets.fontSize = 36;
			currentLap.fontSize = 36;
			currentPos.fontSize = 36;
			timeCount.fontSize = 36;
		}
		else if (width <= 854)
		{
			bullets.fontSize = 39;
			currentLap.fontSize = 39;
			currentPos.fontSize = 39;
			timeCount.fontSize = 39;
		}
		else if (width <= 960)
		{
			bullets.fontSize = 44;
			currentLap.fontSize = 44;
			currentPos.fontSize = 44;
			timeCount.fontSize = 44;
		}
		else if (width <= 1024)
		{
			bullets.fontSize = 47;
			currentLap.fontSize = 47;
			currentPos.fontSize = 47;
			timeCount.fontSize = 47;
		}
		else if (width <= 1280)
		{
			bullets.fontSize = 58;
			currentLap.fontSize = 58;
			currentPos.fontSize = 58;
			timeCount.fontSize = 58;
		}
		else
		{
			bullets.fontSize = 91;
			currentLap.fontSize = 91;
			currentPos.fontSize = 91;
			timeCount.fontSize = 91;
		}
	}

	public virtual void SetWeaponIcon(int type)
	{
		// Types 1 to 4 map to shield, grenade, rocket and metra; any other value leaves the
		// current icon unchanged.
		switch (type)
		{
		case 1:
			weapon.texture = shield;
			break;
		case 2:
			weapon.texture = grenade;
			break;
		case 3:
			weapon.texture = rocket;
			break;
		case 4:
			weapon.texture = metra;
			break;
		}
	}

	public virtual void Main()
	{
	}
}
