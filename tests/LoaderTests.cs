/*
 * Checks the loader scene: its cycling "Loading" label, its hand-off to the menu or to a chosen
 * level, and its font size at each screen width.
 */
using UnityEngine;
using Xunit;

public class LoaderTests
{
	[Fact]
	public void LoadingTextCyclesThenTheMenuOpens()
	{
		TestGame game = new TestGame();
		GameObject label = GameObject.Find("Loading");
		Assert.Equal(44, label.guiText.fontSize);
		Assert.Contains("text Loading: <color='#666666'>Loading</color>", game.ScreenText());
		game.Wait(0.5f);
		Assert.Contains(">Loading.<", game.ScreenText());
		// The menu opens at one second and would otherwise replace the label. Keeping the label
		// lets its dots be read afterwards.
		Object.DontDestroyOnLoad(label);
		game.Wait(0.5f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal("<color='#666666'>Loading..</color>", label.guiText.text);
		game.Wait(0.5f);
		Assert.Equal("<color='#666666'>Loading...</color>", label.guiText.text);
		game.Wait(1f);
		Assert.Equal("<color='#666666'>Loading</color>", label.guiText.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithATrackChosenTheLoaderOpensThatTrackAtOnce()
	{
		TestGame game = new TestGame();
		// With GlobalVars.track set, the loader opens that level on the next frame instead of
		// after its delay.
		GlobalVars.track = "menu";
		Engine.LoadLevel("loader");
		game.Frame();
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void FontFollowsTheScreenWidth()
	{
		new TestGame(480, 320);
		// The font size grows with width: 22 at 480 and 47 at 1024, against 44 at the default 960.
		Assert.Equal(22, GameObject.Find("Loading").guiText.fontSize);
		new TestGame(1024, 768);
		Assert.Equal(47, GameObject.Find("Loading").guiText.fontSize);
	}
}
