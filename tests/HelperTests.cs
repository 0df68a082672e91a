/*
 * Covers the menu banner, the frame-rate label, the scrolling water, width-dependent fonts and
 * scaling, and the skid-mark mesh. Menu builds a game at a given screen size, can mark track6
 * unlocked before the menu opens, and waits 1.5 seconds for the menu. MenuButtons tells whether
 * any button is in GUI.draws. This shows whether the menu is still held back behind the banner.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests
{
	static TestGame Menu(int width, int height, int track6 = 0)
	{
		TestGame game = new TestGame(width, height);
		// The pref is written before the wait, so the menu already sees it when it opens.
		if (track6 != 0) PlayerPrefs.SetInt("track6", track6);
		game.Wait(1.5f);
		return game;
	}

	static bool MenuButtons() { return GUI.draws.Any(d => d.kind == "button"); }

	[Fact]
	public void BannerSlidesInOnTabletsItsButtonsOpenLinksAndTheMenuWaits()
	{
		TestGame game = Menu(1024, 768);
		Assert.Equal(1, PlayerPrefs.GetInt("free"));
		game.Wait(1.1f);
		// At 1024 x 768 the 600 x 400 banner is centred: (1024 - 600) / 2 = 212 and (768 - 400) /
		// 2 = 184.
		Assert.Contains("texture Banner(Clone): banner at (212, 184, 600, 400)", game.ScreenText());
		Assert.False(MenuButtons());
		// A click on the banner opens its link, removes the banner, and lets the menu buttons
		// draw.
		game.Click(512, 230);
		Assert.Equal(new[] { "http://example.com/kart/free" }, Engine.OpenedURLs);
		Assert.DoesNotContain("Banner", game.ScreenText());
		Assert.True(MenuButtons());
		// A reloaded menu in the same game does not show the banner again.
		Engine.LoadLevel("menu");
		game.Wait(1);
		Assert.DoesNotContain("Banner", game.ScreenText());
	}

	[Fact]
	public void BannerCloseAndInfoButtons()
	{
		TestGame game = Menu(1280, 800);
		game.Wait(1.1f);
		Rect close = GameObject.Find("Close").guiTexture.GetScreenRect();
		game.Click(close.x + 25, close.y + 25);
		Assert.Null(GameObject.Find("Banner(Clone)"));
		Assert.Empty(Engine.OpenedURLs);
		// Clearing initBanner makes the reloaded menu show the banner again, so the Info button
		// can be reached.
		BannerSysVars.initBanner = false;
		Engine.LoadLevel("menu");
		game.Wait(1.2f);
		Rect info = GameObject.Find("Info").guiTexture.GetScreenRect();
		game.Click(info.x + 80, info.y + 25);
		Assert.Equal(new[] { "http://example.com/kart/info" }, Engine.OpenedURLs);
	}

	[Fact]
	public void NoBannerOnPhonesOrOnceTheLastTrackIsUnlocked()
	{
		// 960 x 640 gets no banner, and neither does a tablet once track6 is unlocked.
		Menu(960, 640);
		Assert.Null(GameObject.Find("Banner(Clone)"));
		Menu(1024, 768, track6: 1);
		Assert.Null(GameObject.Find("Banner(Clone)"));
	}

	[Fact]
	public void RaceShowsTheFrameRateAndScrollsItsSurface()
	{
		TestGame game = RaceTests.Race();
		game.Wait(0.6f);
		// The label reads 30.00 because the harness steps 30 frames per second.
		Assert.Contains("text FPS: 30.00", game.ScreenText());
		Material water = GameObject.Find("Water").renderer.material;
		game.Wait(1);
		float offset = water.textureOffsets["_MainTex"].y;
		// The water texture offset moves downward over time. The range allows for when scrolling
		// began.
		Assert.True(offset < -0.1f && offset > -0.2f);
		GameObject bare = new GameObject("Bare");
		// Without a GUIText on its object, FramesPerSecond logs a message and switches itself off
		// after one frame.
		FramesPerSecond fps = bare.AddComponent<FramesPerSecond>();
		game.Frame();
		Assert.False(fps.enabled);
		Assert.Contains("FramesPerSecond needs a GUIText component!", TestGame.Log);
	}

	[Fact]
	public void FontsFollowTheWidthTextsAreTintedAndButtonsScaled()
	{
		Menu(480, 320);
		GUIText label = GameObject.Find("Credits").guiText;
		Assert.Equal("font_small", label.font.name);
		Assert.Equal(new Color(1, 0.4f, 0), label.material.color);
		// At 480 x 320 the small font and the orange tint are used, and the button inset is
		// scaled.
		Assert.Equal(new Rect(-100, 10, 45, 45), GameObject.Find("Twitter").guiTexture.pixelInset);
		Menu(1280, 800);
		Assert.Equal("font_large", GameObject.Find("Credits").guiText.font.name);
		Menu(960, 640);
		// At 960 width no font is assigned, so the default is kept.
		Assert.Null(GameObject.Find("Credits").guiText.font);
		GUITexture placed = null;
		// Engine.Build creates an object positioned by ScreenRes. At 960 width its inset stays as
		// set; at 480 every value is halved, e.g. 100 becomes 50.
		System.Action place = () => Engine.Build(() =>
		{
			placed = new GameObject("Placed").AddComponent<GUITexture>();
			placed.pixelInset = new Rect(100, 50, 40, 20);
			placed.gameObject.AddComponent<ScreenRes>().isPos = true;
		});
		place();
		Assert.Equal(new Rect(100, 50, 40, 20), placed.pixelInset);
		Menu(480, 320);
		place();
		Assert.Equal(new Rect(50, 25, 20, 10), placed.pixelInset);
	}

	[Fact]
	public void SkidMarkSectionsLinkIntoTrailsAndUpdateBuildsTheirQuads()
	{
		TestGame game = RaceTests.Race();
		Skidmarks marks = GameObject.Find("Skidmarks").GetComponent<Skidmarks>();
		Mesh mesh = marks.GetComponent<MeshFilter>().mesh;
		// A negative intensity adds no section and returns -1.
		Assert.Equal(-1, marks.AddSkidMark(Vector3.zero, Vector3.up, -0.5f, -1));
		int first = marks.AddSkidMark(Vector3.zero, Vector3.up, 0.5f, -1);
		// Each section passes in the index of the section before it, chaining the three into one
		// trail.
		int second = marks.AddSkidMark(new Vector3(0, 0, 1), Vector3.up, 3, first);
		marks.AddSkidMark(new Vector3(0, 0, 2), Vector3.up, 1, second);
		Assert.Equal(new[] { 0, 1 }, new[] { first, second });
		game.Frame();
		// Three linked sections make two quads. That gives 4 vertices each and 6 triangle indices
		// each.
		Assert.Equal(8, mesh.vertices.Length);
		Assert.Equal(12, mesh.triangles.Length);
		// Vertices sit 0.1375 to each side of the mark and 0.02 above it. Vertex 5 is the right
		// side of the middle section at z = 1.
		Assert.Equal(new Vector3(0.1375f, 0.02f, 1), mesh.vertices[5]);
		Assert.Equal(new Vector3(-0.1375f, 0.02f, 2), mesh.vertices[6]);
		// Alpha follows intensity: 0.5 gives 0.5, and intensity 3 shows as 1, so alpha is capped
		// there.
		Assert.Equal(new[] { 0.5f, 0.5f, 1, 1 }, mesh.colors.Take(4).Select(c => c.a));
		Assert.Equal(new[] { 0, 2, 1, 2, 3, 1 }, mesh.triangles.Take(6));
	}
}
