// The race scenes track1..track6 and the prefabs a race instantiates: HUD, PAD, avatars, hints,
// the player's and the computer's cars, nitro flames and wheel effects.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The road is a circle of this radius through the start line at the origin, driven clockwise.</summary>
	public const float Radius = 80;

	/// <summary>
	/// Top speeds in the order of Cars, from Micro 70 to Jeep 80; RacePrefabs pairs MaxSpeeds[i]
	/// with Cars[i] for both variants of each car.
	/// </summary>
	static readonly int[] MaxSpeeds = { 70, 75, 90, 75, 70, 80 };

	/// <summary>A point at angle degrees from the start line, on the loop or at another distance from its centre.</summary>
	public static Vector3 OnLoop(float degrees, float height = 1.15f, float radius = Radius)
	{
		// The loop's centre is (Radius, 0, 0), so angle 0 at the default radius lands on the
		// origin, 90 on (80, h, 80) and 180 on (160, h, 0); another radius keeps the same centre
		// and angle.
		float a = degrees * Mathf.Deg2Rad;
		return new Vector3(Radius - radius * (float)Math.Cos(a), height, radius * (float)Math.Sin(a));
	}

	static Quaternion Heading(float degrees)
	{
		float a = degrees * Mathf.Deg2Rad;
		// The direction (sin a, 0, cos a) is the derivative of OnLoop's x and z, so a waypoint at
		// angle a faces along the road towards higher angles; 0 looks down +z.
		return Quaternion.LookRotation(new Vector3((float)Math.Sin(a), 0, (float)Math.Cos(a)));
	}

	static void RacePrefabs()
	{
		GameObject hud = new GameObject("HUD");
		hud.tag = "HUD";
		HUDManager manager = hud.AddComponent<HUDManager>();
		manager.currentLap = Tinted(Text("CurrentLap", 0.05f, 0.95f, hud.transform));
		manager.timeCount = Tinted(Text("TimeCount", 0.45f, 0.95f, hud.transform));
		Tinted(Text("LastLapTimeCount", 0.45f, 0.88f, hud.transform));
		manager.currentPos = Tinted(Text("CurrentPos", 0.05f, 0.88f, hud.transform));
		manager.bullets = Tinted(Text("Bullets", 0.9f, 0.75f, hud.transform));
		manager.weapon = Pic("Weapon", null, 0.9f, 0.8f, new Rect(0, 0, 64, 64), hud.transform);
		manager.shield = Tex("icon_shield"); manager.grenade = Tex("icon_grenade");
		manager.rocket = Tex("icon_rocket"); manager.metra = Tex("icon_metra");
		// Registering makes the HUD and its children a prefab outside the scene: because Prefabs
		// runs inside Engine.Build, their Awake is queued and then skipped, and nothing here runs
		// until an instance exists.
		Engine.RegisterResource("HUD", hud);

		GameObject pad = new GameObject("PAD");
		pad.tag = "PAD";
		PADManager padManager = pad.AddComponent<PADManager>();
		padManager.stop = Obj("Stop", pad.transform);
		Button("DownControl", "down", 0, 0, new Rect(20, 20, 120, 120), padManager.stop.transform);
		padManager.joystick = Button("joystick", "joystick", 0, 0, new Rect(20, 20, 200, 200), pad.transform).gameObject;
		padManager.joystick.AddComponent<JoystickBase>();
		padManager.battle = Obj("Battle", pad.transform);
		string[] weapons = { "JoyShield", "JoyMetra", "JoyGrenade", "JoyMisil" };
		// Weapon buttons anchor to the right edge (x 1) with insets 120 px in from it, stacked at
		// y 20, 130, 240 and 350; their textures are the lower-cased names, such as joyshield.
		for (int i = 0; i < 4; i++) Button(weapons[i], weapons[i].ToLower(), 1, 0, new Rect(-120, 20 + 110 * i, 100, 100), padManager.battle.transform);
		Button("PauseButton", "pause", 1, 1, new Rect(-90, -90, 80, 80), pad.transform);
		Engine.RegisterResource("PAD", pad);

		GameObject avatars = new GameObject("Avatars");
		for (int i = 1; i <= 4; i++)
			Obj("Oponent" + i, avatars.transform).AddComponent<ShowPositions>().pos = new Vector2(10, 10 + 100 * (i - 1));
		Engine.RegisterResource("Avatars", avatars);

		Engine.RegisterResource("Stop", Pic("Stop", "wrong_way", 0, 0, new Rect(-100, -100, 200, 200)).gameObject);
		Engine.RegisterResource("Tilt", Pic("Tilt", "hint_tilt", 0, 0, new Rect(-200, -100, 400, 200)).gameObject);
		Engine.RegisterResource("Touch", Pic("Touch", "hint_touch", 0, 0, new Rect(-200, -100, 400, 200)).gameObject);

		GameObject finish = new GameObject("Finish");
		FinishManager results = finish.AddComponent<FinishManager>();
		results.complete = Text("Complete", 0, 0.35f, finish.transform);
		results.result = Text("Result", 0, 0.25f, finish.transform);
		results.finished = Text("Finished", 0, 0.15f, finish.transform);
		results.lap1 = Text("Lap1", 0, 0.05f, finish.transform);
		results.lap2 = Text("Lap2", 0, -0.03f, finish.transform);
		results.lap3 = Text("Lap3", 0, -0.11f, finish.transform);
		results.total = Text("Total", 0, -0.19f, finish.transform);
		results.touch = Text("Touch", 0, -0.4f, finish.transform);
		results.nextTrack = Text("NextTrack", 0, -0.3f, finish.transform);
		Engine.RegisterResource("Finish", finish);

		GameObject pause = new GameObject("Pausa");
		PausaManager menu = pause.AddComponent<PausaManager>();
		menu.karmirKnopka = Tex("button_pressed");
		// Each pause button shares its y with its title (0.15, 0, -0.15), so the label lies on the
		// button.
		menu.resume = Pic("Resume", "button", 0, 0.15f, new Rect(-150, -40, 300, 80), pause.transform);
		menu.resumeTitle = Text("ResumeTitle", 0, 0.15f, pause.transform);
		menu.restart = Pic("Restart", "button", 0, 0, new Rect(-150, -40, 300, 80), pause.transform);
		menu.restartTitle = Text("RestartTitle", 0, 0, pause.transform);
		menu.menu = Pic("Menu", "button", 0, -0.15f, new Rect(-150, -40, 300, 80), pause.transform);
		menu.menuTitle = Text("MenuTitle", 0, -0.15f, pause.transform);
		Engine.RegisterResource("Pausa", pause);

		BattlePrefabs();
		// The two slip effects are built once, and the same prefabs are handed to every wheel of
		// every car.
		GameObject avaz = Effect("Slip_Avaz"), asfalt = Effect("Slip_Asfalt");

		for (int i = 0; i < 6; i++)
		{
			// Each car is built twice with the same top speed, differing only in tag and driving
			// script, and stored under PlayerCars/ and ComputerCars/, for example
			// PlayerCars/Mustang at 90; lookups ignore case.
			Engine.RegisterResource("PlayerCars/" + Cars[i], Car(Cars[i], MaxSpeeds[i], true, avaz, asfalt));
			Engine.RegisterResource("ComputerCars/" + Cars[i], Car(Cars[i], MaxSpeeds[i], false, avaz, asfalt));
			GameObject nitro = new GameObject("Nitro");
			nitro.AddComponent<ShowNitroFire>().isNitro = true;
			// Two flame emitters per nitro, 0.5 to either side of its origin and 2 behind it.
			Obj("LeftFire", nitro.transform, -0.5f, 0, -2).AddComponent<ParticleRenderer>();
			Obj("RightFire", nitro.transform, 0.5f, 0, -2).AddComponent<ParticleRenderer>();
			Engine.RegisterResource("Nitros/" + Cars[i], nitro);
		}
	}

	static void BattlePrefabs()
	{
		GameObject explosion = new GameObject("Explosion");
		explosion.AddComponent<MakeExplosion>().isExplosion = true;
		Obj("Fire", explosion.transform).AddComponent<ParticleRenderer>();
		Engine.RegisterResource("Explosion", explosion);

		GameObject pulimot = new GameObject("Pulimot");
		LookTarget look = pulimot.AddComponent<LookTarget>();
		look.stvol = Obj("Stvol", pulimot.transform, 0, 0, 1).transform;
		// Shot turns the rocket, grenade and projectile into assets, so they run only when
		// instantiated; copying the Pulimot keeps these references pointing at the same prefabs,
		// since they lie outside its hierarchy.
		look.rocket = Shot("Rocket", 1, false).rigidbody;
		look.rocket.gameObject.AddComponent<RocketHit>();
		look.grenadePrefab = Shot("Grenade", 5, true).rigidbody;
		GrenadeScript grenade = look.grenadePrefab.gameObject.AddComponent<GrenadeScript>();
		grenade.lifeTime = 1;
		// The grenade's detonator is the Explosion prefab registered just above, so that prefab
		// has to be built first.
		grenade.currentDetonator = explosion;
		look.projectile = Shot("Projectile", 1, false);
		look.projectile.AddComponent<ProjectileHit>();
		Engine.RegisterResource("Pulimot", pulimot);

		GameObject shield = new GameObject("Shield");
		shield.AddComponent<MeshRenderer>();
		bt scroll = shield.AddComponent<bt>();
		scroll.iSpeed = 1;
		scroll.lTime = 4;
		Engine.RegisterResource("Shield", shield);
		GameObject pinata = new GameObject("Pinata");
		pinata.AddComponent<MeshRenderer>();
		Engine.RegisterResource("Pinata", pinata);

		for (int i = 1; i <= 6; i++)
		{
			// Each track gets its own crate prefab, Crates/track1_Crates to Crates/track6_Crates,
			// differing only in name.
			GameObject crates = new GameObject("track" + i + "_Crates");
			AudioSource pickup = crates.AddComponent<AudioSource>();
			pickup.clip = new AudioClip { name = "pickup" };
			pickup.playOnAwake = false;
			foreach (float angle in new[] { 45f, 200f })
			{
				Transform group = Obj("Group", crates.transform).transform;
				for (int j = 0; j < 4; j++)
				{
					// Four crates across the road at each angle, at radii 80 + 4j - 6 = 74, 78, 82
					// and 86, one unit up; the groups and the root sit at the origin, so these are
					// world positions.
					Vector3 p = OnLoop(angle, 1, Radius + 4 * j - 6);
					GameObject crate = Obj("Crate", group, p.x, p.y, p.z);
					crate.AddComponent<MeshRenderer>();
					BoxCollider box = crate.AddComponent<BoxCollider>();
					box.size = new Vector3(2, 2, 2);
					box.isTrigger = true;
					crate.AddComponent<PickUpCrate>();
				}
			}
			Engine.RegisterResource("Crates/" + crates.name, crates);
		}
	}

	static GameObject Shot(string name, float mass, bool gravity)
	{
		GameObject shot = new GameObject(name);
		Rigidbody body = shot.AddComponent<Rigidbody>();
		body.mass = mass;
		body.useGravity = gravity;
		SphereCollider sphere = shot.AddComponent<SphereCollider>();
		sphere.radius = 0.3f;
		sphere.isTrigger = true;
		shot.AddComponent<MeshRenderer>();
		// Unlike Effect, Shot returns an asset without registering a name, so it is reachable only
		// through the field that stores it.
		return Engine.Asset(shot);
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Obj(name);
		effect.AddComponent<ParticleRenderer>();
		effect.AddComponent<ParticleAnimator>().autodestruct = true;
		return Engine.RegisterResource(name, effect);
	}

	static GUITexture Button(string name, string texture, float x, float y, Rect inset, Transform parent)
	{
		GUITexture button = Pic(name, texture, x, y, inset, parent);
		button.gameObject.AddComponent<ScreenRes>();
		return button;
	}

	static GameObject Car(string name, int maxSpeed, bool player, GameObject slipAvaz, GameObject slipAsfalt)
	{
		GameObject car = new GameObject(name);
		car.tag = player ? "PlayerCar" : "ComputerCar";
		car.AddComponent<Rigidbody>().mass = 50;
		// The engine clip set here is read back into props.engine below, so both refer to one
		// clip.
		car.AddComponent<AudioSource>().clip = new AudioClip { name = "engine" };
		BoxCollider body = car.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 0.2f, 0);
		// The body box is 1.8 wide, 1 high and 3.6 long, raised 0.2.
		body.size = new Vector3(1.8f, 1, 3.6f);
		CarProps props = car.AddComponent<CarProps>();
		AudioController sounds = car.AddComponent<AudioController>();
		// Fills the public fields skidSound through explosionSound by reflection; GetField finds
		// only public fields, so a name without such a field makes it return null and SetValue
		// throw.
		foreach (string clip in new[] { "skid", "claxon", "gun", "grenade", "projectile", "explosion" })
			typeof(AudioController).GetField(clip + "Sound").SetValue(sounds, new AudioClip { name = clip });
		if (player) car.AddComponent<PlayerScript>(); else car.AddComponent<OponentScript>();

		props.carName = name;
		props.maxSpeed = maxSpeed;
		props.GearRatio = new float[] { 10, 7, 5, 3.5f };
		props.startEngine = new AudioClip { name = "start_engine" };
		props.engine = car.audio.clip;
		props.carCrash = new AudioClip { name = "car_crash" };
		props.carHit = new AudioClip { name = "car_hit" };
		props.centerOfMass = Obj("CenterOfMass", car.transform, 0, -0.3f).transform;
		props.korpus = Obj("Korpus", car.transform);
		props.korpus.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "body" }, new Material { name = "lights" } };
		props.shadow = Obj("Shadow", car.transform, 0, -1.1f);
		props.gun = Obj("Gun", car.transform, 0, 0.9f, 0.5f);
		props.character = Obj("Character", car.transform, 0, 0.8f);
		props.character.AddComponent<Animation>().clips = new[] { "happy", "sad", "reverse" };
		props.colider = Obj("Colider", car.transform);
		// Two hit boxes, each 2 long and centred at z 0.8 and -0.8, span -1.8 to 1.8, overlapping
		// by 0.4 and matching the body's 3.6.
		for (int i = 1; i <= 2; i++)
		{
			BoxCollider hitBox = Obj("Collider" + i, props.colider.transform, 0, 0.2f, i == 1 ? 0.8f : -0.8f).AddComponent<BoxCollider>();
			hitBox.size = new Vector3(1.8f, 1, 2);
		}
		Transform wheels = Obj("Wheels", car.transform).transform;
		string[] names = { "FL", "FR", "BL", "BR" };
		WheelCollider[] colliders = new WheelCollider[4];
		for (int i = 0; i < 4; i++)
		{
			// Even i is left and i below 2 is front, giving FL (-0.9, 1.3), FR (0.9, 1.3), BL
			// (-0.9, -1.3) and BR (0.9, -1.3), all at y -0.65.
			float x = i % 2 == 0 ? -0.9f : 0.9f, z = i < 2 ? 1.3f : -1.3f;
			// The collider and the mesh get the same local offset under different parents, Colider
			// and Wheels, both at the car's origin, so each mesh starts on its collider.
			colliders[i] = Obj("Wheel" + names[i], props.colider.transform, x, -0.65f, z).AddComponent<WheelCollider>();
			colliders[i].radius = 0.4f;
			colliders[i].suspensionDistance = 0.2f;
			GameObject wheel = Obj(names[i], wheels, x, -0.65f, z);
			wheel.AddComponent<MeshRenderer>();
			WheelAlignment_Script alignment = wheel.AddComponent<WheelAlignment_Script>();
			alignment.CorrespondingCollider = colliders[i];
			alignment.isFrontWheel = i < 2;
			alignment.SlipPrefab_Avaz = slipAvaz;
			alignment.SlipPrefab_Asfalt = slipAsfalt;
			// Only front wheels carry a SkidMarks object with its own Mark child.
			if (i < 2)
			{
				alignment.skidMarkPrefab = Obj("SkidMark", wheel.transform);
				SkidMarks marks = alignment.skidMarkPrefab.AddComponent<SkidMarks>();
				marks.CorrespondingCollider = colliders[i];
				marks.skidMarkPrefab = Obj("Mark", alignment.skidMarkPrefab.transform);
				marks.skidMarkPrefab.AddComponent<MeshRenderer>();
			}
		}
		// The indexes follow the names array: 0 FL, 1 FR, 2 BL, 3 BR.
		props.FrontLeftWheel = colliders[0]; props.FrontRightWheel = colliders[1];
		props.BackLeftWheel = colliders[2]; props.BackRightWheel = colliders[3];
		return car;
	}

	static void Track()
	{
		CountDown countDown = new GameObject("CountDown").AddComponent<CountDown>();
		countDown.countMax = 3;
		countDown.wrongWayIcon = Tex("wrong_way");
		countDown.jeepAvatar = Tex("avatar_jeep"); countDown.microAvatar = Tex("avatar_micro");
		countDown.mustangAvatar = Tex("avatar_mustang"); countDown.smartAvatar = Tex("avatar_smart");
		countDown.tamaleraAvatar = Tex("avatar_tamalera"); countDown.vochoAvatar = Tex("avatar_vocho");
		Text("StartTime", 0.5f, 0.6f).fontSize = 80;

		// Fifteen waypoints 22.5 degrees apart; the container itself is the first.
		GameObject waypoints = new GameObject("Waypoints");
		waypoints.AddComponent<DrawWaypointGizmos_Script>();
		for (int i = 1; i <= 15; i++)
		{
			// The children are placed by world position after the container has moved to 22.5
			// degrees, so their places don't depend on it; the angles run from 22.5 to 337.5, and
			// none sits at the start line.
			Transform point = i == 1 ? waypoints.transform : Obj("Waypoint" + i, waypoints.transform).transform;
			point.position = OnLoop(22.5f * i);
			point.rotation = Heading(22.5f * i);
		}
		countDown.waypointContainer = waypoints;

		// The ground is 320 by 320, centred on the loop's centre, with its top at y 0.
		Solid("pista", new Vector3(Radius, -0.5f, 0), new Vector3(4 * Radius, 1, 4 * Radius), false);
		// A thin trigger wall across the road at -8 degrees, just before the start line.
		Solid("valod", OnLoop(-8, 3), new Vector3(40, 6, 1), true);
		// At 90 and 270 degrees the road runs along x, so these boxes, 2 along x and 20 along z,
		// lie across it.
		Solid("Accelerator", OnLoop(90, 3), new Vector3(2, 6, 20), true);
		Solid("Desaccelerator", OnLoop(270, 3), new Vector3(2, 6, 20), true);
		for (int i = 1; i < 12; i++)
		{
			// Eleven barriers at 30 to 330 degrees, 14 outside the road at radius 94, tagged pat.
			Solid("Barrier", OnLoop(30 * i, 2.175f, Radius + 14), new Vector3(4, 2, 4), false).tag = "pat";
		}

		GameObject camera = Obj("Main Camera", null, 0, 5, -10);
		AudioSource music = camera.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "race_music" };
		music.playOnAwake = false;
		camera.AddComponent<SmoothFollow>();
		new GameObject("Skidmarks").AddComponent<Skidmarks>();
		Text("FPS", 0.02f, 0.05f).gameObject.AddComponent<FramesPerSecond>();
		GameObject water = Obj("Water", null, Radius, -0.4f, 0);
		water.AddComponent<MeshRenderer>();
		TextureAnim scroll = water.AddComponent<TextureAnim>();
		scroll.iSpeed = 0.1f;
		scroll.dir = 1;
		GameObject pinatas = new GameObject("PinataManager");
		pinatas.AddComponent<PinataManager>();
		foreach (float angle in new[] { 60f, 180f, 300f })
		{
			// Three stands inside the loop, 56 from its centre, at 60, 180 and 300 degrees.
			Vector3 p = OnLoop(angle, 3, 0.7f * Radius);
			Obj("Stand", pinatas.transform, p.x, p.y, p.z);
		}
	}

	static GameObject Solid(string name, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject g = Obj(name, null, position.x, position.y, position.z);
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		// Only solid boxes get a MeshRenderer, so triggers stay unseen.
		if (!trigger) g.AddComponent<MeshRenderer>();
		return g;
	}
}
