/*
 * Hides the stop control when the accelerometer setting is 1, and the joystick otherwise. It also
 * hides the battle control unless gameMode is 3.
 */
using System;
using UnityEngine;

[Serializable]
public class PADManager : MonoBehaviour
{
	public GameObject stop;

	public GameObject joystick;

	public GameObject battle;

	public virtual void Start()
	{
		if (GlobalVars.accelerometer == 1)
		{
			stop.SetActive(false);
		}
		else
		{
			joystick.SetActive(false);
		}
		if (GlobalVars.gameMode != 3)
		{
			battle.SetActive(false);
		}
	}

	public virtual void Main()
	{
	}
}
