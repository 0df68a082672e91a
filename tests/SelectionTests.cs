/*
 * Covers the car carousel ("ruleta") and track selection ("tracks") through scripted input on a
 * TestGame. Open sets the language, loads a level and runs one frame. Each test then checks the
 * shared GlobalVars, the loaded level name and the on-screen text.
 */
using UnityEngine;
using Xunit;

public class SelectionTests
{
	/// <summary>
	/// The language is set before LoadLevel, and one Frame runs before returning, so the scene's
	/// texts already reflect it when a test reads ScreenText.
	/// </summary>
	static TestGame Open(string level, string language = "english")
	{
		TestGame game = new TestGame();
		GlobalVars.language = language;
		Engine.LoadLevel(level);
		game.Frame();
		return game;
	}

	[Fact]
	public void DraggingTurnsTheCarouselToTheNextCarAndSmallDragsSnapBack()
	{
		TestGame game = Open("ruleta");
		Transform wheel = GameObject.Find("Ruleta").transform, vocho = GameObject.Find("Vocho").transform;
		// A 60 px upward drag leaves the wheel at 120 degrees with Mustang placed at (0, -5).
		game.Run("press 480 300", "move 480 240", "release 480 240", "wait 0.1");
		Assert.Equal(120f, wheel.eulerAngles.z, 1);
		Assert.Equal("Mustang", GlobalVars.playerCarName);
		Transform mustang = GameObject.Find("Mustang").transform;
		Assert.Equal(0f, mustang.position.x, 2);
		Assert.Equal(-5f, mustang.position.y, 2);
		// Dragging from 300 to 60 reads 160 degrees while still held. After release the wheel
		// settles at 180 and selects Vocho.
		game.Run("press 480 300", "move 480 60");
		Assert.Equal(160f, wheel.eulerAngles.z, 1);
		game.Run("release 480 60", "wait 0.1");
		Assert.Equal(180f, wheel.eulerAngles.z, 1);
		Assert.Equal("Vocho", GlobalVars.playerCarName);
		Assert.Contains("texture speed: speed_vocho_eng", game.ScreenText());
		// The selected car keeps turning on its own, so its y rotation differs half a second
		// later.
		float turned = vocho.localRotation.eulerAngles.y;
		game.Run("wait 0.5");
		Assert.NotEqual(turned, vocho.localRotation.eulerAngles.y);
		game.Run("press 480 400", "move 480 40", "release 480 40", "press 480 400", "move 480 40", "release 480 40", "wait 0.1");
		Assert.Equal("Jeep", GlobalVars.playerCarName);
		game.Run("press 480 600", "move 480 210", "release 480 210", "wait 0.1");
		Assert.Equal("Micro", GlobalVars.playerCarName);
		game.Run("click 50 40");
		Assert.Equal("menu", Application.loadedLevelName);
		// Each click loads another level, so a fresh game is opened before testing the next exit.
		Open("ruleta").Run("click 900 40");
		Assert.Equal("tracks", Application.loadedLevelName);
		Open("ruleta").Run("key Escape");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void CarouselTextsFollowLanguageAndWidth()
	{
		TestGame game = Open("ruleta", "spanish");
		Assert.Contains("Seleccionar coche", game.ScreenText());
		Assert.Contains("texture speed: speed_mustang_esp", game.ScreenText());
		Assert.Equal(29, GameObject.Find("Title").guiText.fontSize);
	}

	[Fact]
	public void OnlyUnlockedTracksAreSelectedAndASecondTapLoadsThem()
	{
		TestGame game = new TestGame();
		// Only track3 gets an unlock key, and gameMode 2 is set before loading the level.
		PlayerPrefs.SetInt("track3", 1);
		GlobalVars.gameMode = 2;
		Engine.LoadLevel("tracks");
		game.Frame();
		Assert.Contains("texture track3: track3", game.ScreenText());
		Assert.Contains("texture track2: locked", game.ScreenText());
		Assert.Contains("You have to finish 1st or 2nd", game.ScreenText());
		// Tapping the locked track2 selects nothing and shows no Next button.
		game.Run("click 480 400", "wait 0.1");
		Assert.Equal("", GlobalVars.track);
		Assert.DoesNotContain("texture Next", game.ScreenText());
		game.Run("click 760 400", "wait 0.5");
		Assert.Equal("track3", GlobalVars.track);
		Assert.Contains("texture track3: track3 at (672, 320, 211, 211)", game.ScreenText());
		Assert.Contains("texture Next", game.ScreenText());
		// Tapping empty space clears the selection and returns track3 to scale 0.2.
		game.Run("click 10 600", "wait 0.1");
		Assert.Equal("", GlobalVars.track);
		Assert.Equal(0.2f, GameObject.Find("track3").transform.localScale.x, 3);
		// track1 loads without an unlock key; the second tap loads it through the loader.
		game.Run("click 200 400", "click 200 400", "wait 0.1");
		Assert.Equal("track1", Application.loadedLevelName);
		Assert.Contains("[level] loader", TestGame.Log);
	}

	[Fact]
	public void NextLoadsTheSelectedTrackAndBackReturnsToTheCarousel()
	{
		// TestGame starts in gameMode 1, which shows the Cup-mode notice.
		TestGame game = Open("tracks");
		Assert.Contains("Only in Cup mode", game.ScreenText());
		game.Run("click 200 400", "wait 0.1", "click 900 40", "wait 0.1");
		Assert.Equal("track1", Application.loadedLevelName);
		Open("tracks").Run("click 50 40");
		Assert.Equal("ruleta", Application.loadedLevelName);
		Open("tracks").Run("key Escape");
		Assert.Equal("ruleta", Application.loadedLevelName);
		Assert.Contains("Solo en modo de Torneo", Open("tracks", "spanish").ScreenText());
	}
}
