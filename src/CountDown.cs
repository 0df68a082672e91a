/*
 * Runs one race scene. It spawns the player car and three shuffled opponents, assigns their
 * avatars and gathers the waypoints. It then counts down before setting the static start flag that
 * the wheel scripts wait for. Each frame it watches for Escape or the last lap to run the finish
 * sequence, and shows or removes a wrong-way sign. The static start, finish and waypoint fields
 * are shared with other scripts and are reset each time the scene loads.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class CountDown : MonoBehaviour
{
	private GUIText guiCountDown;
	
	public int countMax;
	
	private int countDown;
	
	[NonSerialized] 
	public static bool start;
	[NonSerialized] 
	public static bool finish;
	[NonSerialized] 
	public static string playerCarName;
	
	public GameObject waypointContainer;
	
	/// <summary>
	/// Filled by GetWaypoints; the container's own transform is included, so the length is its
	/// active descendants plus one.
	/// </summary>
	[NonSerialized] 
	public static Transform[] waypointsBuiltin;
	[NonSerialized] 
	public static int waypointsLength;
	
	private GameObject playerCar;
	
	private GameObject oponentCar;
	
	private string[] carsName;
	
	public Texture wrongWayIcon;
	
	private float finishTime;
	
	public Texture jeepAvatar;
	
	public Texture microAvatar;
	
	public Texture mustangAvatar;
	
	public Texture smartAvatar;
	
	public Texture tamaleraAvatar;
	
	public Texture vochoAvatar;
	
	private ShowPositions showPositions;
	
	private GameObject stop;
	
	
	public CountDown()
	{
		this.carsName = new string[]{"Micro", "Tamalera", "Mustang", "Smart", "Vocho", "Jeep"};
	}
	
	
	public virtual void Awake()
	{
		// Static flags survive scene loads, so they are cleared here, before any Start or Update
		// reads them.
		useGUILayout = false;
		start = false;
		finish = false;
		GlobalVars.currentLap = 1;
		GlobalVars.playerPosition = 4;
		GameObject music = GameObject.Find("FondMusic");
		if (music != null)
		{
			UnityEngine.Object.Destroy(music);
		}
	}
	
	
	public virtual void Start()
	{
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(1.0f, 2.0f);
		
		UnityEngine.Object.Instantiate(Resources.Load("HUD"), Vector3.zero, Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("PAD"), Vector3.zero, Quaternion.identity);
		
		// If no active object named StartTime exists, Find returns null and this line throws.
		this.guiCountDown = (GUIText) GameObject.Find("StartTime").GetComponent(typeof(GUIText));
		this.guiCountDown.enabled = true;
		this.InitCars();
		this.GetWaypoints();
		this.StartCoroutine_Auto(this.GameStart());
	}
	
	
	public virtual void InitCars()
	{
		// Shuffles carsName in place and returns that same array, so the field's order also
		// changes for later calls.
		string[] randomCarsArray = randomizeArray(carsName);
		
		// The player spawns at x 4.5; opponents start at x -4.5 and step 3 apart, which gives
		// -4.5, -1.5 and 1.5.
		float positionInitPlayer = 4.5f;
		float positionInitComputer = -4.5f;
		int computerCount = 0;
		
		
		GlobalVars.playerCar = UnityEngine.Object.Instantiate(Resources.Load(("PlayerCars/" + GlobalVars.playerCarName)), new Vector3(positionInitPlayer,1.15f,0), Quaternion.identity) as GameObject;
		// Slot 3 of oponentsAvatar belongs to the player; an unknown name leaves that slot
		// unchanged.
		switch(GlobalVars.playerCarName)
	{
		case "Jeep":
		{
			GlobalVars.oponentsAvatar[3] = this.jeepAvatar;
			break;
		}
		case "Micro":
		{
			GlobalVars.oponentsAvatar[3] = this.microAvatar;
			break;
		}
		case "Mustang":
		{
			GlobalVars.oponentsAvatar[3] = this.mustangAvatar;
			break;
		}
		case "Smart":
		{
			GlobalVars.oponentsAvatar[3] = this.smartAvatar;
			break;
		}
		case "Tamalera":
		{
			GlobalVars.oponentsAvatar[3] = this.tamaleraAvatar;
			break;
		}
		case "Vocho":
		{
			GlobalVars.oponentsAvatar[3] = this.vochoAvatar;
			break;
		}
	}
		
		// Walks the shuffled names, skipping the player's car, until three opponents exist; the
		// player's name matches at most one of the six, so three are always found.
		for (int i = 0; i < randomCarsArray.Length; i++) {
			if (computerCount >= 3) {
				break;
			}
			if (randomCarsArray[i] == GlobalVars.playerCarName) {
				continue;
			}
			GameObject computerCar = (GameObject) UnityEngine.Object.Instantiate(Resources.Load(("ComputerCars/" + randomCarsArray[i])), new Vector3(positionInitComputer, 1.15f, 0), Quaternion.identity);
			// Opponents are named ComputerCar0 to ComputerCar2 in spawn order, matching avatar
			// slots 0 to 2.
			computerCar.name = "ComputerCar" + computerCount;
			computerCar = null;
			switch(randomCarsArray[i])
	{
		case "Jeep":
		{
			GlobalVars.oponentsAvatar[computerCount] = this.jeepAvatar;
			break;
		}
		case "Micro":
		{
			GlobalVars.oponentsAvatar[computerCount] = this.microAvatar;
			break;
		}
		case "Mustang":
		{
			GlobalVars.oponentsAvatar[computerCount] = this.mustangAvatar;
			break;
		}
		case "Smart":
		{
			GlobalVars.oponentsAvatar[computerCount] = this.smartAvatar;
			break;
		}
		case "Tamalera":
		{
			GlobalVars.oponentsAvatar[computerCount] = this.tamaleraAvatar;
			break;
		}
		case "Vocho":
		{
			GlobalVars.oponentsAvatar[computerCount] = this.vochoAvatar;
			break;
		}
	}
			positionInitComputer += 3;
			computerCount++;
		}
		
		// The avatar display is created only after all four slots are filled.
		UnityEngine.Object.Instantiate(Resources.Load("Avatars"), Vector3.zero, Quaternion.identity);
		
	}
	
	
	public virtual void Update()
	{
		// Escape starts the finish once; a second press does nothing.
		if (Input.GetKeyDown(KeyCode.Escape) == true && !CountDown.finish)
		{
			this.StartCoroutine_Auto(this.GameFinish());
		}
		
		if (GlobalVars.currentLap > GlobalVars.totalLaps)
		{
			if (this.guiCountDown != null)
			{
				// GameFinish re-enables guiCountDown, so this check starts it only once after the
				// last lap; the label is also disabled only after GO.
				if (!(this.guiCountDown.enabled))
				{
					this.StartCoroutine_Auto(this.GameFinish());
				}
			}
		}
		
		if (GlobalVars.wrongWay == true && this.stop == null)
		{
			// Created only while none exists and wrongWay is set.
			this.stop = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Stop"), new Vector3(0.5f, 0.5f, 1), Quaternion.identity);
		}
		else{
			if (GlobalVars.wrongWay == false && this.stop != null)
			{
				// A destroyed Unity object compares equal to null, so the sign can be created
				// again later.
				UnityEngine.Object.Destroy(this.stop);
			}
		}
	}
	
	
	public virtual void GetWaypoints()
	{
		CountDown.waypointsBuiltin =  waypointContainer.GetComponentsInChildren<Transform>();
		CountDown.waypointsLength = CountDown.waypointsBuiltin.Length;
	}
	
	
	public virtual IEnumerator GameStart()
	{
		// With countMax 3 the label shows 3, 2 and 1 for a second each, then GO for a second; zero
		// or less goes straight to GO. A finish during the countdown ends it before the race
		// starts.
		this.countDown = this.countMax;
		while (this.countDown > 0)
		{
			this.guiCountDown.text = "<color='#ff6600'>" + this.countDown.ToString() + "</color>";
			yield return new WaitForSeconds(1.0f);
			if (CountDown.finish) yield break;
			this.countDown--;
		}
		
		this.guiCountDown.text = "<color='#ff6600'>GO</color>";
		yield return new WaitForSeconds(1.0f);
		if (CountDown.finish) yield break;
		
		this.guiCountDown.enabled = false;
		// Wheel scripts act only once this flag is true; Time.time at this moment is stored as
		// startTime.
		CountDown.start = true;
		GlobalVars.startTime = Time.time;
		yield return new WaitForSeconds(1.0f);
		
		this.StartCoroutine_Auto(this.help());
	}
	
	
	public virtual IEnumerator GameFinish()
	{
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(1.0f, 1.0f);
		
		UnityEngine.Object.Destroy(GameObject.FindWithTag("HUD"));
		UnityEngine.Object.Destroy(GameObject.FindWithTag("PAD"));
		
		guiCountDown.enabled = true;
		guiCountDown.material.color = new Color(1, 0.38f, 0);
		guiCountDown.text = System.String.Empty;
		// FinishManager requires this flag before unlocking a track.
		CountDown.finish = true;
		
		yield return new WaitForSeconds(3);
		
		UnityEngine.Object.Instantiate(Resources.Load("Finish"), new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
	}
	
	
	public virtual string[] randomizeArray(string[] arr)
	{
		int i = 0;
		while (i < arr.Length) {
			// Fisher-Yates shuffle: position i swaps with a random index from i to the end (the
			// int Range excludes its maximum), so every order is equally likely.
			this.swap(arr, i, UnityEngine.Random.Range(i, arr.Length));
			i++;
		}
		return arr;
	}
	
	
	public virtual void swap(string[] arr, int id1, int id2)
	{
		string temp = arr[id1];
		arr[id1] = arr[id2];
		arr[id2] = temp;
	}
	
	
	public virtual bool wait(float tm)
	{
		// The first call latches the current time; later calls return true once more than tm
		// seconds have passed since it. For example, if first called at 10 with tm 2, it returns
		// true after 12.
		if (this.finishTime == 0)
		{
			this.finishTime = Time.time;
		}
		return (this.finishTime + tm >= Time.time ? false : true);
	}
	
	
	public virtual IEnumerator help()
	{
		// accelerometer 0 shows the Tilt hint, 2 the Touch hint, and any other value neither. The
		// hint blinks on, off, on, off, on over 3 seconds and is then destroyed. The PlayerPrefs
		// flag keeps it from showing in later races.
		if (GlobalVars.accelerometer == 0 && PlayerPrefs.GetInt("Tilt") == 0)
		{
			GameObject tilt = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Tilt"), new Vector3(0.5f, 0.5f, 1), Quaternion.identity);
			
			yield return new WaitForSeconds(0.5f);
			
			tilt.SetActive(false);
			
			yield return new WaitForSeconds(0.5f);
			
			tilt.SetActive(true);
			
			yield return new WaitForSeconds(0.5f);
			
			tilt.SetActive(false);
			
			yield return new WaitForSeconds(0.5f);
			
			tilt.SetActive(true);
			
			yield return new WaitForSeconds(1);
			
			UnityEngine.Object.Destroy(tilt);
			
			PlayerPrefs.SetInt("Tilt", 1);
		}
		else if (GlobalVars.accelerometer == 2 && PlayerPrefs.GetInt("Touch") == 0)
		{
			GameObject touch = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Touch"), new Vector3(0.5f, 0.5f, 1), Quaternion.identity);
			
			yield return new WaitForSeconds(0.5f);
			
			touch.SetActive(false);
			
			yield return new WaitForSeconds(0.5f);
			
			touch.SetActive(true);
			
			yield return new WaitForSeconds(0.5f);
			
			touch.SetActive(false);
			
			yield return new WaitForSeconds(0.5f);
			
			touch.SetActive(true);
			
			yield return new WaitForSeconds(1);
			
			UnityEngine.Object.Destroy(touch);
			
			PlayerPrefs.SetInt("Touch", 1);
		}
	}
	
	
	public virtual void Main()
	{
	}
}
