/*
 * Drives the main menu and its submenus by scripted mouse commands and checks the labels, globals
 * and saved prefs each choice leaves. The button centres are constants measured at 960 x 640, so
 * every test relies on TestGame's default size. Menu builds a game, optionally keeping earlier
 * PlayerPrefs, and waits until the menu level is loaded. Buttons lists the labels of drawn text
 * buttons in drawing order. Screens slide in and out, so most clicks are followed by a one-second
 * wait before the next click can land on the new screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// Button centres at 960 x 640 in mouse pixels: the four menu buttons and the small back button.
	const string First = "click 490 397", Second = "click 490 310", Third = "click 490 223", Fourth = "click 490 136", Back = "click 58 38";

	static TestGame Menu(bool keepPrefs = false)
	{
		TestGame game = new TestGame(keepPrefs: keepPrefs);
		game.Wait(1.5f);
		Assert.Equal("menu", Application.loadedLevelName);
		return game;
	}

	static string[] Buttons() { return GUI.draws.Where(d => d.kind == "button" && d.text != "").Select(d => d.text).ToArray(); }

	[Fact]
	public void ButtonsSlideInOpenTheirLevelAndTheBackButtonReturns()
	{
		TestGame game = new TestGame();
		game.Wait(1.1f);
		// The x position of "Start game" is sampled while it slides. Half a second later it is
		// smaller, so the buttons enter from the right.
		float entering = GUI.draws.First(d => d.text == "Start game").rect.x;
		game.Wait(0.5f);
		Assert.True(entering > GUI.draws.First(d => d.text == "Start game").rect.x);
		Assert.Equal(new[] { "Start game", "Options", "Help", "About" }, Buttons());
		Texture before = GameObject.Find("Background").guiTexture.texture;
		// Opening a submenu shrinks the "Marco" frame below 0.9 at first. After three seconds it
		// is back to full size and the background texture has changed.
		game.Run(Second, "wait 0.2");
		Assert.True(GameObject.Find("Marco").transform.localScale.x < 0.9f);
		game.Run("wait 3");
		Assert.Equal(new[] { "Audio", "Controls", "Language", "Default" }, Buttons());
		Assert.Equal(1f, GameObject.Find("Marco").transform.localScale.x, 2);
		Assert.NotSame(before, GameObject.Find("Background").guiTexture.texture);
		game.Run(Back, "wait 1");
		Assert.Equal(new[] { "Start game", "Options", "Help", "About" }, Buttons());
		// Escape on the main menu quits the game.
		game.Run("key Escape");
		Assert.True(game.Quit);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ModeAndDifficultyAreSetThenTheCarouselLoads()
	{
		TestGame game = Menu();
		// The second button of the start screen picks mode 2 and opens the difficulty list. Back
		// and the third button pick mode 3.
		game.Run(First, "wait 1", Second, "wait 1");
		Assert.Equal(2, GlobalVars.gameMode);
		Assert.Equal(new[] { "Easy", "Normal", "Hard" }, Buttons());
		game.Run(Back, "wait 1", Third, "wait 1");
		Assert.Equal(3, GlobalVars.gameMode);
		// Hard is the third difficulty. Choosing it stores 3 and loads "ruleta".
		game.Run("press 490 223");
		game.Execute("release 490 223");
		Assert.Equal(3, GlobalVars.gameDifficulty);
		Assert.Contains("[level] ruleta", TestGame.Log);
	}

	[Fact]
	public void AudioSlidersSetAndSaveTheVolumesTheMusicFollowsAndBothSurviveARestart()
	{
		TestGame game = Menu();
		// The two slider clicks set effects to 0.5 and music to 0.2. These are stored in the
		// globals and in PlayerPrefs, and the playing menu music follows the music volume.
		game.Run(Second, "wait 1", First, "wait 1", "click 467 386", "click 440 259", "wait 0.1");
		Assert.Equal(0.5f, GlobalVars.effectsVolume, 2);
		Assert.Equal(0.2f, GlobalVars.musicVolume, 2);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("effectsVolume"), 2);
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("musicVolume"), 2);
		AudioSource music = GameObject.Find("FondMusic").audio;
		Assert.True(music.isPlaying);
		Assert.Equal("menu_music", music.clip.name);
		Assert.Equal(0.2f, music.volume, 2);
		// A restart that keeps the prefs reads both volumes back.
		Menu(keepPrefs: true);
		Assert.Equal(0.5f, GlobalVars.effectsVolume, 2);
		Assert.Equal(0.2f, GlobalVars.musicVolume, 2);
	}

	[Fact]
	public void ControlChoiceIsSavedAndGoesBack()
	{
		TestGame game = Menu();
		game.Run(Second, "wait 1", Second, "wait 1");
		Assert.Equal(new[] { "Accelerometer", "Joystick", "Touch" }, Buttons());
		// The third choice, touch, stores 2 and returns to the options screen.
		game.Run(Third, "wait 1");
		Assert.Equal(2, GlobalVars.accelerometer);
		Assert.Equal(2, PlayerPrefs.GetInt("accelerometer"));
		Assert.Equal(new[] { "Audio", "Controls", "Language", "Default" }, Buttons());
		game.Run(Second, "wait 1", Second, "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("accelerometer"));
		// "Default" resets the control to 0 and returns to the main menu.
		game.Run(Fourth, "wait 1");
		Assert.Equal(0, GlobalVars.accelerometer);
		Assert.Equal(0, PlayerPrefs.GetInt("accelerometer"));
		Assert.Equal(new[] { "Start game", "Options", "Help", "About" }, Buttons());
	}

	[Fact]
	public void LanguageSwitchesTheLabelsAndSurvivesARestart()
	{
		TestGame game = Menu();
		// Options, then Language, then the second choice saves Spanish.
		game.Run(Second, "wait 1", Third, "wait 1", Second, "wait 1");
		Assert.Equal("spanish", PlayerPrefs.GetString("language"));
		Assert.Equal(new[] { "Audio", "Controles", "Idioma", "Predeterminado" }, Buttons());
		// The global is reset so that Spanish labels after the restart can only come from the
		// saved pref.
		GlobalVars.language = "english";
		Menu(keepPrefs: true);
		Assert.Equal(new[] { "Iniciar", "Opciones", "Ayuda", "Acerca de" }, Buttons());
	}

	[Fact]
	public void HelpShowsThePictureOfTheLanguage()
	{
		TestGame game = Menu();
		Assert.DoesNotContain("texture Ayuda", game.ScreenText());
		game.Run(Third, "wait 1");
		Assert.Contains("texture Ayuda: help_eng", game.ScreenText());
		// The help picture follows the current language while the screen is open, and changes
		// within 0.1 s.
		GlobalVars.language = "spanish";
		game.Run("wait 0.1");
		Assert.Contains("texture Ayuda: help_esp", game.ScreenText());
	}

	[Fact]
	public void CreditsScrollUpWrapAndBackClearsThem()
	{
		TestGame game = Menu();
		game.Run(Fourth, "wait 1");
		GUIText credits = GameObject.Find("Credits").guiText;
		Assert.StartsWith("CREDITS", credits.text);
		float y = credits.transform.position.y;
		game.Run("wait 2");
		// The credits rise 0.05 of the screen per second: 0.1 over two seconds.
		Assert.Equal(y + 0.1f, credits.transform.position.y, 2);
		// Placed just under the top edge, the credits wrap to -1.5 on the next step.
		credits.transform.position = new Vector3(0.5f, 0.999f, 0);
		game.Run("wait 0.1");
		Assert.Equal(-1.5f, credits.transform.position.y, 1);
		game.Run(Back, "wait 1");
		// Back empties the credits text. Reopening the screen refills it in the current language.
		Assert.Equal("", credits.text);
		GlobalVars.language = "spanish";
		game.Run(Fourth, "wait 1");
		Assert.StartsWith("CRÉDITOS", credits.text);
	}

	[Fact]
	public void TwitterButtonOpensItsLink()
	{
		TestGame game = Menu();
		// (900, 50) is the social button near the bottom right. Clicking it opens its link.
		game.Run("click 900 50");
		Assert.Equal(new[] { "http://twitter.com/example_games" }, Engine.OpenedURLs);
	}
}
