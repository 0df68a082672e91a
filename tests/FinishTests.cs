/*
 * Checks the race finish: when it triggers, the results panel it shows, what it unlocks, and the
 * level that a tap opens next. The Finish helper starts a race, waits out the countdown, sets the
 * player's place, and ends the race with Escape. It then writes three lap times and waits 3.1
 * seconds for the results panel to appear. Tests read the drawn text through ScreenText and then
 * click, because the next level depends on the game mode, the place and the track.
 */
using UnityEngine;
using Xunit;

public class FinishTests
{
	/// <summary>A race finished by Escape in the given place, three seconds on, when the results show.</summary>
	static TestGame Finish(int mode, int place, string track = "track1", string language = "english")
	{
		TestGame game = RaceTests.Race(mode: mode, track: track, language: language);
		// At 4.5 seconds the three, two, one and GO steps are over and the race has started.
		game.Wait(4.5f);
		GlobalVars.playerPosition = place;
		game.Key("Escape");
		game.Key("Escape");
		// The lap times are set after the finish but before the panel appears, so the panel reads
		// these values. For example, 65.37 s shows as 01:05:37, and the sum 215.72 s shows as
		// 03:35:72 (minutes, seconds, hundredths).
		GlobalVars.timeXLap = new[] { 65.37f, 70.1f, 80.25f };
		Assert.True(CountDown.finish);
		Assert.True(GameObject.Find("iTween Camera Fade").guiTexture.color.a > 0.9f);
		Assert.Null(GameObject.FindWithTag("HUD"));
		Assert.Null(GameObject.FindWithTag("PAD"));
		game.Wait(3.1f);
		// Exactly one panel must exist, even though Escape was pressed twice.
		Assert.Single(Engine.Objects(), g => g.name == "Finish(Clone)");
		return game;
	}

	[Fact]
	public void CupResultsShowPlaceTimesAndRatingUnlockTheNextTrackAndATapGoesOn()
	{
		// Mode 2 with second place rates the run "Not bad!", sets the track2 pref and plays the
		// happy animation.
		TestGame game = Finish(2, 2);
		string screen = game.ScreenText();
		Assert.Contains("text Finished: You have finished 2!", screen);
		Assert.Contains("text Lap1: Lap 01:05:37", screen);
		Assert.Contains("text Lap3: Lap 01:20:25", screen);
		Assert.Contains("text Total: Total 03:35:72", screen);
		Assert.Contains("text Result: Not bad!", screen);
		Assert.Contains("unlocked a new track!", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("track2"));
		Assert.Equal("happy", GlobalVars.playerCar.GetComponent<CarProps>().character.animation.playing);
		// The tap prompt blinks. Over 30 frames, about one second at the harness's 30 frames per
		// second, its visibility must change at least once.
		bool shown = screen.Contains("Touch the screen"), blinked = false;
		for (int i = 0; i < 30; i++) { game.Frame(); blinked |= game.ScreenText().Contains("Touch the screen") != shown; }
		Assert.True(blinked);
		// A tap straight after the panel appears leaves the level unchanged. A tap one second
		// later is accepted and opens the track list.
		game.Click(480, 320);
		Assert.Equal("track1", Application.loadedLevelName);
		game.Wait(1);
		game.Click(480, 320);
		Assert.Equal("tracks", Application.loadedLevelName);
	}

	[Fact]
	public void LowPlacesAndSingleRacesUnlockNothingAndGoElsewhere()
	{
		// Third place in mode 2 rates the run lower, plays the sad animation and leads to the
		// "ruleta" level instead of the track list.
		TestGame game = Finish(2, 3);
		Assert.Contains("text Result: Try to improve!", game.ScreenText());
		Assert.Equal("sad", GlobalVars.playerCar.GetComponent<CarProps>().character.animation.playing);
		game.Wait(2);
		game.Click(480, 320);
		Assert.Equal("ruleta", Application.loadedLevelName);
		// A single race (mode 1) unlocks nothing, even in first place, and its tap returns to the
		// menu.
		game = Finish(1, 1);
		Assert.Contains("text NextTrack: \n", game.ScreenText());
		Assert.Equal(0, PlayerPrefs.GetInt("track2"));
		game.Wait(2);
		game.Click(480, 320);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheLastTrackSaysAllAreUnlockedInSpanish()
	{
		// On track6 the unlock line says every track is open rather than naming a new one.
		TestGame game = Finish(2, 1, "track6", "spanish");
		string screen = game.ScreenText();
		Assert.Contains("¡Has terminado 1!", screen);
		Assert.Contains("¡Excelente resultado!", screen);
		Assert.Contains("Vta. 01:05:37", screen);
		Assert.Contains("todas las pistas!", screen);
	}

	[Fact]
	public void PassingTheLastLapFinishesTheRace()
	{
		TestGame game = RaceTests.Race();
		game.Wait(4.5f);
		Assert.False(CountDown.finish);
		// Pushing the lap count past totalLaps is enough; the next frame sets the finish flag.
		GlobalVars.currentLap = GlobalVars.totalLaps + 1;
		game.Frame();
		Assert.True(CountDown.finish);
		game.Wait(3.1f);
		Assert.NotNull(GameObject.Find("Finish(Clone)"));
	}

	[Fact]
	public void EscapeDuringTheCountdownFinishesWithoutStartingTheRace()
	{
		TestGame game = RaceTests.Race();
		// Escape at 1.5 s falls inside the countdown. The race never starts, the countdown text is
		// cleared and a single panel still appears.
		game.Wait(1.5f);
		game.Key("Escape");
		game.Wait(4);
		Assert.False(CountDown.start);
		Assert.Equal("", GameObject.Find("StartTime").guiText.text);
		Assert.Single(Engine.Objects(), g => g.name == "Finish(Clone)");
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsHighlightResumeRestartAndLeave()
	{
		TestGame game = RaceTests.Race(language: "spanish");
		game.Wait(5);
		// (910, 590) is the pause button near the top right of the 960 x 640 screen, since mouse y
		// counts from the bottom. Pausing sets timeScale to 0, so the car and the clock stay
		// frozen for the next second.
		game.Click(910, 590);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("text ResumeTitle: <color='#333333'>Reanudar</color>", game.ScreenText());
		Vector3 position = GlobalVars.playerCar.transform.position;
		string clock = GameObject.Find("TimeCount").guiText.text;
		game.Wait(1);
		Assert.Equal(position, GlobalVars.playerCar.transform.position);
		Assert.Equal(clock, GameObject.Find("TimeCount").guiText.text);
		// The pause buttons are 96 pixels apart: resume at 416, restart at 320, leave at 224.
		game.Press(480, 416);
		Assert.Contains("texture Resume: button_pressed", game.ScreenText());
		Assert.Contains("<color='#CCCCCC'>Reanudar", game.ScreenText());
		// Releasing away from the button restores its normal texture without resuming. Only a
		// press and release on the same button acts.
		game.Release(480, 100);
		Assert.Contains("texture Resume: button at", game.ScreenText());
		game.Press(480, 416);
		game.Release(480, 416);
		Assert.Equal(1, Time.timeScale);
		game.Frame();
		Assert.Null(GameObject.Find("Pausa(Clone)"));
		game.Wait(0.5f);
		Assert.NotEqual(position, GlobalVars.playerCar.transform.position);
		game.Click(910, 590);
		// Restart goes through "loader", which opens the track again on the next frame, and
		// timeScale is already back to 1.
		game.Press(480, 320);
		game.Release(480, 320);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("loader", Application.loadedLevelName);
		game.Frame();
		Assert.Equal("track1", Application.loadedLevelName);
		game.Wait(5);
		game.Click(910, 590);
		game.Press(480, 224);
		game.Release(480, 224);
		Assert.Equal("menu", Application.loadedLevelName);
	}
}
