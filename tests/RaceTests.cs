/*
 * Tests racing on track1: the start, the three control schemes, reverse, skids, nitro, barriers,
 * the camera, the computer cars, laps, wrong way and places. Race is shared with the other test
 * classes. It sets the control, mode, difficulty, car, track and language globals, then opens the
 * track through the loader as the track selection does. Drive is a simple autopilot that tilts
 * toward the next waypoint so a lap can be completed. Field and SetField reach private fields by
 * reflection. Player and Heading are shorthands for the player car's transform and yaw.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>A race on track1 with the settings given, started the way the track selection starts it.</summary>
	public static TestGame Race(int control = 0, int mode = 1, int difficulty = 2, string car = "Mustang", bool keepPrefs = false, string track = "track1", string language = "english", int width = 960)
	{
		// The screen keeps a 3:2 shape: 960 gives 640, and 2560 gives 1706 after integer division.
		TestGame game = new TestGame(width, width * 2 / 3, keepPrefs);
		GlobalVars.accelerometer = control;
		GlobalVars.gameMode = mode;
		GlobalVars.gameDifficulty = difficulty;
		GlobalVars.playerCarName = car;
		GlobalVars.track = track;
		GlobalVars.language = language;
		// With GlobalVars.track set, the loader opens the track on the next frame. Two more frames
		// then run before the test takes over.
		Engine.LoadLevel("loader");
		game.Frame();
		Assert.Equal(track, Application.loadedLevelName);
		game.Frame();
		game.Frame();
		return game;
	}

	/// <summary>Steers by tilt toward the next waypoint, as a player would, for the given seconds.</summary>
	public static void Drive(TestGame game, float seconds, ref int target)
	{
		Transform[] points = CountDown.waypointsBuiltin;
		// One second is 30 frames. The loop stops early once the race finishes.
		for (int i = 0; i < seconds * 30 && !CountDown.finish; i++)
		{
			Transform car = GlobalVars.playerCar.transform;
			Vector3 to = points[target].position - car.position;
			to.y = 0;
			// A waypoint within 20 units on the ground plane counts as reached. The modulo wraps
			// back to waypoint 0 after the last one.
			if (to.magnitude < 20) target = (target + 1) % points.Length;
			Vector3 f = car.forward;
			// The cross product's y sign makes the angle positive when the waypoint is to the
			// right. Dividing by 10 and clamping gives full tilt from 10 degrees, e.g. 5 degrees
			// gives 0.5.
			float angle = Vector3.Angle(new Vector3(f.x, 0, f.z), to) * Math.Sign(Vector3.Cross(f, to).y);
			Input.acceleration = new Vector3(Mathf.Clamp(angle / 10, -1, 1), 0, 0);
			game.Frame();
		}
	}

	public static T Field<T>(object o, string name) { return (T)FieldOf(o, name).GetValue(o); }
	public static void SetField(object o, string name, object value) { FieldOf(o, name).SetValue(o, value); }
	/// <summary>
	/// Both public and non-public instance fields are found. An unknown name returns null, and
	/// GetValue on null then throws.
	/// </summary>
	static FieldInfo FieldOf(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public); }

	static Transform Player { get { return GlobalVars.playerCar.transform; } }
	static float Heading { get { return Player.eulerAngles.y; } }

	[Fact]
	public void StartFadesInPlacesFourCarsAndCountsDownBeforeAnythingMoves()
	{
		// The player's car must not appear among the three computer cars. Its avatar goes in slot
		// 3.
		TestGame game = Race(car: "Vocho");
		Assert.True(GameObject.Find("iTween Camera Fade").guiTexture.color.a > 0.9f);
		Assert.NotNull(GameObject.FindWithTag("HUD"));
		Assert.NotNull(GameObject.FindWithTag("PAD"));
		GameObject[] others = GameObject.FindGameObjectsWithTag("ComputerCar");
		Assert.Equal(new[] { "ComputerCar0", "ComputerCar1", "ComputerCar2" }, others.Select(c => c.name));
		Assert.DoesNotContain("Vocho", others.Select(c => c.GetComponent<CarProps>().carName));
		Assert.Equal("avatar_vocho", GlobalVars.oponentsAvatar[3].name);
		Vector3 start = Player.position;
		Assert.Contains(">3<", game.ScreenText());
		game.Wait(1);
		Assert.Contains(">2<", game.ScreenText());
		game.Wait(1);
		Assert.Contains(">1<", game.ScreenText());
		// At GO the race has not started yet and the car has not moved. One second later the
		// countdown text is gone, the fade has cleared and the race is running.
		game.Wait(1);
		Assert.Contains(">GO<", game.ScreenText());
		Assert.False(CountDown.start);
		Assert.Equal(start.z, Player.position.z, 1);
		game.Wait(1);
		Assert.DoesNotContain("StartTime", game.ScreenText());
		Assert.True(CountDown.start);
		Assert.Equal(0, GameObject.Find("iTween Camera Fade").guiTexture.color.a, 2);
		// The tilt hint appears once the cars are moving, is gone half a second later, and is
		// recorded in the "Tilt" pref.
		game.Wait(1.1f);
		Assert.True(Player.position.z > start.z + 1);
		Assert.True(others.All(c => c.transform.position.z > 1));
		Assert.NotNull(GameObject.Find("Tilt(Clone)"));
		game.Wait(0.5f);
		Assert.Null(GameObject.Find("Tilt(Clone)"));
		game.Wait(2.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("Tilt"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HintsShowOncePerControl()
	{
		TestGame game = Race(control: 2);
		game.Wait(5.2f);
		Assert.NotNull(GameObject.Find("Touch(Clone)"));
		// Each control's hint shows only until its pref is set. The joystick has no hint at all.
		PlayerPrefs.SetInt("Tilt", 1);
		game = Race(control: 0, keepPrefs: true);
		game.Wait(5.2f);
		Assert.Null(GameObject.Find("Tilt(Clone)"));
		game = Race(control: 1, keepPrefs: true);
		game.Wait(5.2f);
		Assert.Null(GameObject.Find("Tilt(Clone)"));
		Assert.Null(GameObject.Find("Touch(Clone)"));
	}

	[Fact]
	public void TiltDrivesForwardSteersAndShiftsGearsWithTheEngineSound()
	{
		TestGame game = Race();
		game.Wait(4);
		PlayerScript script = GlobalVars.playerCar.GetComponent<PlayerScript>();
		// A steady right tilt turns the car, shifts it out of the first gear, and raises the
		// engine pitch above 1.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		game.Wait(3);
		Assert.True(Heading > 20 && Heading < 180);
		Assert.True(Field<int>(script, "CurrentGear") > 0);
		Assert.True(GlobalVars.fSpeed > 30);
		AudioSource engine = GlobalVars.playerCar.audio;
		Assert.True(engine.isPlaying && engine.clip.name == "engine" && engine.pitch > 1);
		Transform wheel = GlobalVars.playerCar.GetComponentsInChildren<WheelAlignment_Script>()[0].transform;
		Assert.NotEqual(Player.rotation.eulerAngles.x, wheel.rotation.eulerAngles.x);
		Input.acceleration = new Vector3(-1, 0, 0);
		float before = Heading;
		game.Wait(0.5f);
		// This gives the signed change in yaw within -180..180. For example, 350 to 330 gives (-20
		// + 540) % 360 - 180 = -20, a left turn.
		Assert.True((Heading - before + 540) % 360 - 180 < -10);
	}

	[Fact]
	public void JoystickDrivesAndSteers()
	{
		TestGame game = Race(control: 1);
		Assert.Contains("texture joystick", game.ScreenText());
		Assert.DoesNotContain("DownControl", game.ScreenText());
		game.Wait(4);
		// Holding the stick forward and right drives forward and turns right. Holding it at (120,
		// 40) moves the car backward in its own frame.
		game.Press(190, 190);
		game.Wait(2);
		Assert.True(Player.position.z > 5);
		Assert.True(Heading > 5 && Heading < 90);
		game.Release(190, 190);
		game.Press(120, 40);
		game.Wait(4);
		Assert.True(Player.InverseTransformDirection(GlobalVars.playerCar.rigidbody.velocity).z < 0);
	}

	[Fact]
	public void TouchingAScreenHalfSteersThatWay()
	{
		TestGame game = Race(control: 2);
		game.Wait(5);
		game.Press(800, 300);
		game.Wait(1);
		Assert.True(Heading > 5 && Heading < 90);
		game.Release(800, 300);
		game.Press(100, 300);
		game.Wait(2);
		// Heading wraps at 0, so a left turn reads as above 270 or just below 5.
		Assert.True(Heading > 270 || Heading < 5);
	}

	[Fact]
	public void ReverseButtonBacksTheCarUp()
	{
		TestGame game = Race();
		game.Wait(4);
		game.Press(80, 80);
		// Pressing reverse lights the second body material with white emission.
		Assert.Equal(Color.white, GlobalVars.playerCar.GetComponent<CarProps>().korpus.renderer.materials[1].colors["_Emission"]);
		game.Wait(2);
		Assert.True(Player.position.z < -1);
		Assert.Equal("reverse", GlobalVars.playerCar.GetComponent<CarProps>().character.animation.playing);
		game.Release(80, 80);
		game.Wait(2);
		Assert.True(GlobalVars.playerCar.rigidbody.velocity.z > 0);
	}

	[Fact]
	public void HardSlidesMakeSkidMarksSlipEffectsAndTheSkidSound()
	{
		TestGame game = Race();
		game.Wait(6);
		Input.keysHeld.Add("x");
		game.Wait(1);
		Input.acceleration = new Vector3(1, 0, 0);
		bool marks = false, slips = false, sound = false;
		// Marks, slip effects and the skid sound come and go. Each flag is kept once seen during
		// the 60 frames.
		for (int i = 0; i < 60; i++)
		{
			game.Frame();
			marks |= GlobalVars.playerCar.GetComponentsInChildren<SkidMarks>().Length > 0;
			slips |= GameObject.Find("Slip_Avaz(Clone)") != null;
			sound |= Field<AudioSource>(GlobalVars.playerCar.GetComponent<AudioController>(), "genericAudio").clip?.name == "skid";
		}
		Assert.True(marks, "marks");
		Assert.True(slips, "slips");
		Assert.True(sound, "sound");
	}

	[Fact]
	public void NitroOnTheXKeyShowsFlamesAndSpeedsTheCarUp()
	{
		TestGame game = Race();
		game.Wait(5);
		float speed = GlobalVars.playerCar.rigidbody.velocity.magnitude;
		Input.keysHeld.Add("x");
		game.Wait(0.5f);
		Input.keysHeld.Remove("x");
		GameObject nitro = GameObject.Find("Nitro(Clone)");
		Assert.Same(GlobalVars.playerCar.transform, nitro.transform.parent);
		Assert.True(nitro.GetComponentsInChildren<ParticleRenderer>().All(r => r.enabled));
		// Half a second of nitro must lift the speed by more than 30%. The flames are gone two
		// seconds later.
		Assert.True(GlobalVars.playerCar.rigidbody.velocity.magnitude > speed * 1.3f);
		game.Wait(2);
		Assert.Null(GameObject.Find("Nitro(Clone)"));
	}

	[Fact]
	public void TouchingABarrierTurnsTheCarBackTowardItsWaypoint()
	{
		TestGame game = Race();
		// A yaw of 352.8 aims the car 7.2 degrees left at the start. The loop runs up to 200
		// frames until the hit sound plays.
		Player.rotation = Quaternion.Euler(0, 352.8f, 0);
		game.Wait(4);
		CarProps props = GlobalVars.playerCar.GetComponent<CarProps>();
		for (int i = 0; i < 200 && GlobalVars.playerCar.audio.lastOneShot != props.carHit; i++) game.Frame();
		Assert.Same(props.carHit, GlobalVars.playerCar.audio.lastOneShot);
		game.Wait(1);
		Assert.True(Heading > 10 && Heading < 120);
	}

	[Fact]
	public void CameraFollowsThePlayer()
	{
		TestGame game = Race();
		game.Wait(9);
		Transform camera = GameObject.Find("Main Camera").transform;
		Assert.True(Vector3.Distance(camera.position, Player.position) < 15);
		Assert.True(Vector3.Angle(camera.forward, Player.position - camera.position) < 30);
	}

	[Fact]
	public void ComputerCarsRunAtTheDifficultySpeedFinishAndStopHappyOrSad()
	{
		TestGame game = Race(difficulty: 3);
		OponentScript[] others = GameObject.FindGameObjectsWithTag("ComputerCar").Select(c => c.GetComponent<OponentScript>()).ToArray();
		// Difficulty 3 sets each computer car's starting speed to 1.25 times its maxSpeed.
		Assert.All(others, o => Assert.Equal(o.GetComponent<CarProps>().maxSpeed * 1.25f, Field<float>(o, "initSpeed")));
		game.Wait(6);
		// Once the race is running, the leading computer car is held at 60 and the others keep
		// their starting speed.
		Assert.All(others, o => Assert.Equal(o.finalPosition == 1 ? 60f : Field<float>(o, "initSpeed"), Field<float>(o, "maxSpeed")));
		int target = 0;
		Drive(game, 90, ref target);
		// After the player's drive, the loop waits up to 60 seconds for every computer car to
		// finish. Three laps leave currentLap at 4.
		for (int i = 0; i < 60 && !others.All(o => o.opCompleteLaps); i++) game.Wait(1);
		game.Wait(2);
		Assert.All(others, o =>
		{
			Assert.Equal(4, o.currentLap);
			Assert.True(o.rigidbody.velocity.magnitude < 1);
			Assert.Equal(o.finalPosition < 3 ? "happy" : "sad", o.GetComponent<CarProps>().character.animation.playing);
		});
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AComputerCarHonksAtThePlayerAheadAndSteersAway()
	{
		TestGame game = Race();
		game.Wait(4.2f);
		Transform other = GameObject.Find("ComputerCar1").transform;
		// Putting the player 12 units in front of a computer car makes it honk and turn more than
		// 5 degrees away.
		Player.position = other.position + other.forward * 12;
		game.Wait(0.5f);
		Assert.True(GlobalVars.isClaxon);
		Assert.Equal("claxon", Field<AudioSource>(other.GetComponent<AudioController>(), "genericAudio").clip.name);
		Assert.True(Vector3.Angle(other.forward, Vector3.forward) > 5);
	}

	[Fact]
	public void DrivingTheLoopCountsALapWithItsTimeAndThePlace()
	{
		TestGame game = Race();
		game.Wait(4);
		Assert.Contains("text CurrentLap: 1/3", game.ScreenText());
		// The avatar rows' y positions are recorded so that any change of order during the lap can
		// be detected.
		float[] avatars = GUI.draws.Where(d => d.kind == "texture").Select(d => d.rect.y).ToArray();
		PlayerScript script = GlobalVars.playerCar.GetComponent<PlayerScript>();
		bool nitro = false, slowed = false, reordered = false;
		int target = 0;
		// The loop drives in 0.1-second steps until lap 2 begins or 60 seconds pass. Along the way
		// it notes whether nitro fired, whether the car slowed down, and whether the avatars
		// changed order.
		while (GlobalVars.currentLap == 1 && Time.time < 60)
		{
			Drive(game, 0.1f, ref target);
			nitro |= GameObject.Find("Nitro(Clone)") != null;
			slowed |= Field<bool>(script, "isSlowDown");
			reordered |= !GUI.draws.Where(d => d.kind == "texture").Select(d => d.rect.y).SequenceEqual(avatars);
		}
		Assert.Equal(2, GlobalVars.currentLap);
		Assert.True(nitro, "nitro");
		Assert.True(slowed, "slowed");
		Assert.True(reordered, "reordered");
		float lap = GlobalVars.timeXLap[0];
		Assert.InRange(lap, 10, 40);
		string screen = game.ScreenText();
		Assert.Contains("text CurrentLap: 2/3", screen);
		Assert.Contains("text LastLapTimeCount: " + script.FormatTime(lap), screen);
		Assert.Contains("text TimeCount: " + script.FormatTime(Time.time - GlobalVars.startTime), screen);
		Assert.Matches("text CurrentPos: [1-4]/4", screen);
		game.Wait(3.1f);
		// The last lap time is cleared about three seconds after the lap ends.
		Assert.Equal("", GameObject.Find("LastLapTimeCount").guiText.text);
	}

	[Fact]
	public void FacingTheWrongWayShowsTheStopSignUntilTurnedRound()
	{
		TestGame game = Race();
		game.Wait(4.5f);
		Player.rotation = Quaternion.Euler(0, 180, 0);
		game.Wait(0.1f);
		Assert.True(GlobalVars.wrongWay);
		Assert.Contains("texture Stop(Clone): wrong_way", game.ScreenText());
		Player.rotation = Quaternion.identity;
		game.Wait(0.1f);
		Assert.DoesNotContain("Stop(Clone)", game.ScreenText());
	}

	[Fact]
	public void PlacesRankTheCarsByLapThenWaypoint()
	{
		// Width 2560 is used for the avatar layout checked at the end.
		TestGame game = Race(width: 2560);
		game.Wait(4);
		PlayerScript script = GlobalVars.playerCar.GetComponent<PlayerScript>();
		OponentScript[] others = GameObject.FindGameObjectsWithTag("ComputerCar").Select(c => c.GetComponent<OponentScript>()).ToArray();
		// Places go by lap first. One computer car on lap 3 is ahead of the player on lap 2, so
		// the player is second.
		SetField(script, "currentLap", 2);
		others[1].currentLap = 3;
		script.GetPlayerPosition();
		Assert.Equal("2/4", GameObject.Find("CurrentPos").guiText.text);
		Assert.Equal(2, GlobalVars.playerPosition);
		Assert.Equal(1, others[1].finalPosition);
		ShowPositions avatar = GameObject.Find("Oponent4").GetComponent<ShowPositions>();
		game.Wait(4);
		// Within four seconds the player's avatar moves to the row for second place.
		Assert.Equal(Field<float>(avatar, "secondPos"), Field<Rect>(avatar, "rect").y);
	}
}
