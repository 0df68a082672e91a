/*
 * Battle-mode tests that run whole game frames through TestGame. Each test starts a mode-3 race,
 * clicks weapon buttons at pixel positions, and sends messages such as AddBullet and GetHitted to
 * cars. It then checks GUI texts, spawned clones, car colours, and fields read by name through
 * RaceTests.Field. State is shared through statics (GlobalVars, CountDown, Engine), and positions
 * are reset every frame where a test needs a fixed layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// Weapon buttons on the PAD at 960 x 640, in mouse pixels.
	const float X = 890, Shield = 70, Metra = 180, Grenade = 290, Misil = 400;

	/// <summary>
	/// Every test starts here: a mode-3 race run on for 4.2 s of game time before any click or
	/// message.
	/// </summary>
	static TestGame Battle()
	{
		TestGame game = RaceTests.Race(mode: 3);
		game.Wait(4.2f);
		return game;
	}

	static GameObject Player { get { return GlobalVars.playerCar; } }
	/// <summary>
	/// Text of the Bullets GUIText: empty at the start of a battle, later x followed by a count.
	/// </summary>
	static string Bullets { get { return GameObject.Find("Bullets").guiText.text; } }
	static int Crates() { return Engine.Objects().Count(g => g.name == "Crate"); }

	[Fact]
	public void ACrateGivesAWeaponAndComesBackAtTheNextLap()
	{
		TestGame game = Battle();
		Assert.Equal(8, Crates());
		// Drives along the track until a crate is picked up, with a 20 s cap so a miss fails the
		// next assertion instead of looping forever.
		int target = 0;
		while (Bullets == "" && Time.time < 20) RaceTests.Drive(game, 0.1f, ref target);
		Assert.Matches("^x[0-9]+$", Bullets);
		Assert.NotNull(GameObject.Find("Weapon").guiTexture.texture);
		AudioSource pickup = GameObject.Find("track1_Crates(Clone)").audio;
		Assert.True(pickup.isPlaying);
		Assert.True(Crates() < 8);
		while (GlobalVars.currentLap == 1 && Time.time < 60) RaceTests.Drive(game, 0.1f, ref target);
		// Once the lap counter leaves 1 (capped at 60 s), every crate taken must be back, 8 again.
		Assert.Equal(8, Crates());
	}

	[Fact]
	public void TheButtonsFireWhatTheCountsHold()
	{
		TestGame game = Battle();
		game.Click(X, Shield);
		Assert.Equal("x0", Bullets);
		Assert.Null(GameObject.Find("Shield(Clone)"));
		// With three weapons added the icon shows the last one, shield; each button then fires its
		// own kind and switches the icon to it.
		foreach (string weapon in new[] { "metra", "grenade", "shield" }) Player.SendMessage("AddBullet", weapon);
		Assert.Equal("icon_shield", GameObject.Find("Weapon").guiTexture.texture.name);
		game.Click(X, Metra);
		game.Wait(0.2f);
		Assert.Equal("x19", Bullets);
		Assert.Equal("icon_metra", GameObject.Find("Weapon").guiTexture.texture.name);
		Assert.NotNull(GameObject.Find("Rocket(Clone)"));
		game.Click(X, Grenade);
		game.Wait(1);
		Assert.Equal("x2", Bullets);
		Assert.NotNull(GameObject.Find("Grenade(Clone)"));
		// One misil leaves x0, and a second click with none left must not spawn a second
		// Projectile clone.
		game.Click(X, Misil);
		Assert.Equal("x0", Bullets);
		Assert.NotNull(GameObject.Find("Projectile(Clone)"));
		game.Click(X, Misil);
		game.Frame();
		Assert.Single(Engine.Objects(), g => g.name == "Projectile(Clone)");
		// The shield added earlier is still held: it sets playerShield and hangs its clone under
		// the player, and 4.1 s later playerShield is false and no bt component is left under the
		// player.
		game.Click(X, Shield);
		Assert.Equal("x0", Bullets);
		Assert.True(GlobalVars.playerShield);
		Assert.Same(Player.transform, GameObject.Find("Shield(Clone)").transform.parent);
		game.Wait(4.1f);
		Assert.False(GlobalVars.playerShield);
		Assert.Empty(Player.GetComponentsInChildren<bt>());
	}

	[Fact]
	public void ComputerCarsAimAtThePlayerAndFireProjectileThenGrenadesThenRockets()
	{
		TestGame game = Battle();
		GameObject other = GameObject.Find("ComputerCar0");
		LookTarget look = other.GetComponentsInChildren<LookTarget>()[0];
		Transform gun = look.transform;
		// With playerPosition 2 and the player 25 units straight ahead, FindTarget picks the
		// player and turns the gun to within 5 degrees of it.
		GlobalVars.playerPosition = 2;
		Player.transform.position = other.transform.position + other.transform.forward * 25;
		look.FindTarget();
		Assert.Equal(Player.name, GlobalVars.nearestEnemy);
		Assert.True(Vector3.Angle(gun.forward, Player.transform.position - gun.position) < 5);
		GlobalVars.playerPosition = 4;
		GameObject.Find("ComputerCar1").transform.position = other.transform.position + other.transform.forward * 20;
		look.FindTarget();
		Assert.Equal("ComputerCar1", GlobalVars.nearestEnemy);
		foreach (string weapon in new[] { "misil", "grenade", "metra" }) other.SendMessage("AddBullet", weapon);
		string[] order = new string[0];
		int rockets = 0;
		// 330 frames, 11 s at 30 frames a second; the player is put back 25 units ahead each
		// frame, and order records each shot kind the first time one exists.
		for (int i = 0; i < 30 * 11; i++)
		{
			// Frame 300 is 10 s in; _rockets is read there and again at the end, so the last
			// second must spend 1 or 2.
			if (i == 30 * 10) rockets = RaceTests.Field<int>(look, "_rockets");
			GlobalVars.playerPosition = 2;
			Player.transform.position = other.transform.position + other.transform.forward * 25;
			game.Frame();
			foreach (string shot in new[] { "Projectile(Clone)", "Grenade(Clone)", "Rocket(Clone)" })
				if (GameObject.Find(shot) != null && !order.Contains(shot)) order = order.Concat(new[] { shot }).ToArray();
		}
		Assert.Equal(new[] { "Projectile(Clone)", "Grenade(Clone)", "Rocket(Clone)" }, order);
		Assert.InRange(rockets - RaceTests.Field<int>(look, "_rockets"), 1, 2); // half a second apart
	}

	[Fact]
	public void RocketHitsFlashRedAndFiveExplodeTheCar()
	{
		TestGame game = Battle();
		GameObject other = GameObject.Find("ComputerCar0");
		Material body = other.GetComponent<CarProps>().korpus.renderer.material;
		Color paint = body.color;
		// One hit paints the body red for under 0.6 s; the fifth turns it black and adds one
		// MakeExplosion, and 3 s later the paint is back and the explosion gone.
		other.SendMessage("GetHitted");
		Assert.Equal(Color.red, body.color);
		game.Wait(0.6f);
		Assert.Equal(paint, body.color);
		for (int i = 0; i < 4; i++) { other.SendMessage("GetHitted"); game.Wait(0.6f); }
		Assert.Equal(Color.black, body.color);
		Assert.NotNull(other.GetComponentsInChildren<MakeExplosion>().SingleOrDefault());
		game.Wait(3);
		Assert.Equal(paint, body.color);
		Assert.Empty(other.GetComponentsInChildren<MakeExplosion>());
	}

	[Fact]
	public void RealRocketsAndTheHomingProjectileHitTheCarsAhead()
	{
		TestGame game = Battle();
		Player.SendMessage("AddBullet", "metra");
		GameObject other = GameObject.Find("ComputerCar0");
		bool red = false;
		int target = 0;
		// 60 frames with ComputerCar0 held 15 units ahead and facing the same way; a click every
		// 15 frames fires metra 4 times, and red latches if any frame shows the hit colour.
		for (int i = 0; i < 30 * 2; i++)
		{
			other.transform.position = Player.transform.position + Player.transform.forward * 15;
			other.transform.rotation = Player.transform.rotation;
			if (i % 15 == 0) game.Click(X, Metra);
			RaceTests.Drive(game, 1 / 30f, ref target);
			red |= other.GetComponent<CarProps>().korpus.renderer.material.color.Equals(Color.red);
		}
		Assert.True(red);
		RaceTests.Drive(game, 3.5f, ref target);
		OponentScript hit = other.GetComponent<OponentScript>();
		Homes(game, other, ref target, 1); // the projectile sets off from the shooter's waypoint, not the first one
		RaceTests.Drive(game, 3.1f, ref target);
		Assert.False(RaceTests.Field<bool>(hit, "isSpeedToZero"));
		// Passing the last waypoint, the shooter is told waypoint 0, and a shot fired then homes from there.
		int last = CountDown.waypointsLength - 1;
		// The player is put on the last waypoint, facing along it, with its speed kept but turned
		// to the new forward.
		RaceTests.SetField(Player.GetComponent<PlayerScript>(), "currentWaypoint", last);
		Player.transform.position = CountDown.waypointsBuiltin[last].position;
		Player.transform.rotation = CountDown.waypointsBuiltin[last].rotation;
		Player.rigidbody.velocity = Player.transform.forward * Player.rigidbody.velocity.magnitude;
		target = 0;
		Player.SendMessage("AddBullet", "misil");
		Homes(game, other, ref target, 0);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Up to 150 frames: ComputerCar0 is held 15 units ahead and the other two 50 behind, a misil
	/// fires at frame 10, and at frame 11 the projectile's waypoint must lie between firstWaypoint
	/// and the last one. The loop ends once the target has isSpeedToZero set and rises, and the
	/// projectile must then be gone.
	/// </summary>
	static void Homes(TestGame game, GameObject other, ref int target, int firstWaypoint)
	{
		OponentScript hit = other.GetComponent<OponentScript>();
		bool lifted = false;
		for (int i = 0; i < 30 * 5 && !lifted; i++)
		{
			other.transform.position = Player.transform.position + Player.transform.forward * 15;
			GameObject.Find("ComputerCar1").transform.position = GameObject.Find("ComputerCar2").transform.position = Player.transform.position - Player.transform.forward * 50;
			if (i == 10) game.Click(X, Misil);
			RaceTests.Drive(game, 1 / 30f, ref target);
			if (i == 11)
				Assert.InRange(RaceTests.Field<int>(GameObject.Find("Projectile(Clone)").GetComponent<ProjectileHit>(), "currentWaypoint"), firstWaypoint, CountDown.waypointsLength - 1);
			lifted = RaceTests.Field<bool>(hit, "isSpeedToZero") && other.rigidbody.velocity.y > 0;
		}
		Assert.True(lifted);
		Assert.Null(GameObject.Find("Projectile(Clone)"));
	}

	[Fact]
	public void AGrenadeBurstsWhenItsLifeEnds()
	{
		TestGame game = Battle();
		Player.SendMessage("AddBullet", "grenade");
		// The grenade is still there after 1 s and gone by 2.1 s, with an Explosion clone present.
		game.Click(X, Grenade);
		game.Wait(1);
		Assert.NotNull(GameObject.Find("Grenade(Clone)"));
		game.Wait(1.1f);
		Assert.Null(GameObject.Find("Grenade(Clone)"));
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void AShieldBlocksHits()
	{
		TestGame game = Battle();
		Player.SendMessage("AddBullet", "shield");
		game.Click(X, Shield);
		Material body = Player.GetComponent<CarProps>().korpus.renderer.material;
		// While the shield is up, neither a hit nor LiftTheCar turns the body red or black; 4.2 s
		// later a hit turns it red again.
		Player.SendMessage("GetHitted");
		Player.SendMessage("LiftTheCar");
		Assert.NotEqual(Color.red, body.color);
		Assert.NotEqual(Color.black, body.color);
		game.Wait(4.2f);
		Player.SendMessage("GetHitted");
		Assert.Equal(Color.red, body.color);
	}

	[Fact]
	public void PinatasStandFourToAStand()
	{
		Battle();
		// Three stands under PinataManager with four Pinata clones each; the first two found in a
		// stand are 3 units apart to three decimal places.
		Transform[] stands = GameObject.Find("PinataManager").GetComponentsInChildren<Transform>().Where(t => t.name == "Stand").ToArray();
		Assert.Equal(3, stands.Length);
		Assert.All(stands, s => Assert.Equal(4, s.GetComponentsInChildren<Transform>().Count(t => t.name == "Pinata(Clone)")));
		Vector3[] row = stands[0].GetComponentsInChildren<Transform>().Where(t => t.name == "Pinata(Clone)").Select(t => t.position).ToArray();
		Assert.Equal(3, Vector3.Distance(row[0], row[1]), 3);
	}
}
