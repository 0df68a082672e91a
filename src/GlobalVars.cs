/*
 * Holds race state and settings in static fields that other scripts read and write across scenes.
 * The static constructor sets the defaults, such as three laps, full volumes and English.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GlobalVars : MonoBehaviour
{
	[NonSerialized]
	public static string nearestEnemy;

	[NonSerialized]
	public static string playerCarName;

	[NonSerialized]
	public static bool pcIsNitro;

	[NonSerialized]
	public static bool pcIsShield;

	[NonSerialized]
	public static GameObject hitTarget;

	[NonSerialized]
	public static GameObject playerCar;

	[NonSerialized]
	public static float startTime;

	[NonSerialized]
	public static bool playerCarHitted;

	[NonSerialized]
	public static bool playerShield;

	[NonSerialized]
	public static int totalLaps;

	[NonSerialized]
	public static int accelerometer;

	[NonSerialized]
	public static float steer;

	[NonSerialized]
	public static int currentWaypointLap;

	[NonSerialized]
	public static int currentLap;

	[NonSerialized]
	public static int playerPosition;

	[NonSerialized]
	public static float[] timeXLap;

	[NonSerialized]
	public static float effectsVolume;

	[NonSerialized]
	public static float musicVolume;

	[NonSerialized]
	public static bool isClaxon;

	[NonSerialized]
	public static int gameMode;

	[NonSerialized]
	public static int gameDifficulty;

	[NonSerialized]
	public static string language;

	[NonSerialized]
	public static bool wrongWay;

	[NonSerialized]
	public static int fSpeed;

	[NonSerialized]
	public static string track;

	[NonSerialized]
	public static Texture[] oponentsAvatar;

	static GlobalVars()
	{
		nearestEnemy = string.Empty;
		// Default car, which the car carousel overwrites whenever a car faces front.
		playerCarName = "Mustang";
		totalLaps = 3;
		currentWaypointLap = 1;
		currentLap = 1;
		playerPosition = 4;
		// Sized from totalLaps once, when the class initializes, so changing totalLaps later does
		// not resize this array.
		timeXLap = new float[totalLaps];
		effectsVolume = 1f;
		musicVolume = 1f;
		gameMode = 1;
		gameDifficulty = 3;
		// The carousel compares this with "english" and uses its Spanish texts for any other
		// value.
		language = "english";
		track = string.Empty;
		oponentsAvatar = new Texture[4];
	}

	public virtual void Main()
	{
	}
}
