/*
 * Calls public methods of the loader, the menu, the avatar button and the player script directly,
 * and checks their effect on the scene, the time scale and private fields. Each test builds its
 * own TestGame. The race test reads and writes private fields through RaceTests.Field and
 * SetField.
 */
using UnityEngine;
using Xunit;

public class PublicCallTests
{
	[Fact]
	public void LoadLevelWithProgressPrintsTheProgressUntilTheLevelIsLoaded()
	{
		TestGame game = new TestGame();
		Loader loader = GameObject.Find("Loading").GetComponent<Loader>();
		// The coroutine logs 0% at once. The level is loaded by the next frame.
		loader.StartCoroutine(loader.LoadLevelWithProgress("tracks"));
		Assert.Contains("%: 0", TestGame.Log);
		game.Frame();
		Assert.Equal("tracks", Application.loadedLevelName);
	}

	[Fact]
	public void InitMenuPlacesAButton()
	{
		TestGame game = new TestGame();
		game.Wait(1.1f);
		GameObject.Find("Menu").GetComponent<MenuManager>().InitMenu();
		// InitMenu instantiates a button at the centre and 0.65 up the screen.
		Assert.Equal(new Vector3(0.5f, 0.65f, 0), GameObject.Find("Knopka(Clone)").transform.position);
	}

	[Fact]
	public void TheAvatarButtonTurnsItsCubeAQuarterInHalfASecond()
	{
		TestGame game = new TestGame();
		Transform cube = new GameObject("Cube").transform;
		gui avatar = new GameObject("Avatar").AddComponent<gui>();
		avatar.cubic = cube;
		avatar.avatar = new Texture2D { name = "avatar" };
		avatar.pos = new Vector2(100, 100);
		avatar.startPosition = 1;
		Object.DontDestroyOnLoad(cube.gameObject); // the loader opens the menu at 1 s
		Object.DontDestroyOnLoad(avatar.gameObject);
		game.Frame();
		// The avatar button is placed by GUI position from the top, while mouse y counts from the
		// bottom of the 640 px screen, hence 640 - 125.
		game.Click(125, 640 - 125);
		game.Wait(0.25f);
		Assert.InRange(cube.eulerAngles.y, 10, 80);
		// A click while the cube is still turning adds nothing: 0.55 s after the first click it
		// rests at 90 degrees, not 180.
		game.Click(125, 640 - 125);
		game.Wait(0.3f);
		Assert.Equal(90, cube.eulerAngles.y, 1);
		// Once the turn has ended, a click turns another quarter, to 180.
		game.Click(125, 640 - 125);
		game.Wait(0.6f);
		Assert.Equal(180, cube.eulerAngles.y, 1);
	}

	[Fact]
	public void PauseBrakeAndTrackDirectionCalls()
	{
		TestGame game = RaceTests.Race();
		game.Wait(4.5f);
		PlayerScript player = GlobalVars.playerCar.GetComponent<PlayerScript>();
		// Pausing also hides the pause button, and unpausing shows it again.
		player.PauseGame();
		Assert.Equal(0, Time.timeScale);
		Assert.False(GameObject.Find("PauseButton").guiTexture.enabled);
		player.UnPauseGame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(GameObject.Find("PauseButton").guiTexture.enabled);
		Assert.True(player.GetTrackDir());
		GlobalVars.playerCar.transform.rotation = Quaternion.Euler(0, 180, 0);
		Assert.False(player.GetTrackDir());
		GlobalVars.playerCar.transform.rotation = Quaternion.identity;
		int reached = RaceTests.Field<int>(player, "currentWaypoint");
		// On the last waypoint the car still counts as heading the right way, so the check wraps
		// to the first waypoint. The field is then restored.
		RaceTests.SetField(player, "currentWaypoint", CountDown.waypointsLength - 1);
		Assert.True(player.GetTrackDir());
		RaceTests.SetField(player, "currentWaypoint", reached);
		game.Wait(6);
		player.BrakeToZero();
		Assert.True(RaceTests.Field<bool>(player, "isSpeedToZero"));
		game.Wait(2.1f);
		Assert.False(RaceTests.Field<bool>(player, "isSpeedToZero"));
		// Braking again right after the first brake ends does nothing. Eight seconds later it is
		// accepted again.
		player.BrakeToZero();
		Assert.False(RaceTests.Field<bool>(player, "isSpeedToZero"));
		game.Wait(8);
		player.BrakeToZero();
		Assert.True(RaceTests.Field<bool>(player, "isSpeedToZero"));
	}
}
