// The scenes and prefabs the scripts name, built as the Unity editor's data would hold them, with
// blank placeholder art (textures, fonts and clips are named placeholders).
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		// Prefabs go first, inside Engine.Build, so the Banner and race prefabs exist before any
		// scene builder loads them; all six track names share the one Track builder.
		Engine.Build(Prefabs);
		Engine.RegisterScene("loader", Loader);
		Engine.RegisterScene("menu", Menu);
		Engine.RegisterScene("ruleta", Ruleta);
		Engine.RegisterScene("tracks", Tracks);
		for (int i = 1; i <= 6; i++) Engine.RegisterScene("track" + i, Track);
	}

	static void Prefabs()
	{
		GameObject music = new GameObject("FondMusic");
		AudioSource source = music.AddComponent<AudioSource>();
		source.loop = true;
		source.clip = new AudioClip { name = "menu_music" };
		music.AddComponent<Volume>();
		Engine.RegisterResource("FondMusic", music);
		Engine.RegisterResource("Knopka", Pic("Knopka", "knopka", 0, 0, new Rect(-60, -60, 120, 120)).gameObject);
		Banner();
		RacePrefabs();
	}

	/// <summary>
	/// Each call makes a new texture, so two calls with the same name give distinct objects.
	/// </summary>
	static Texture2D Tex(string name) { return new Texture2D { name = name }; }

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		// The parent is set before the local position, so x, y and z are offsets from the parent,
		// or world coordinates when there is none.
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GUIText Text(string name, float x, float y, Transform parent = null, string text = "")
	{
		GUIText t = Obj(name, parent, x, y).AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	/// <summary>A GUITexture at viewport (x, y) sized by its pixel inset, or by scale when given.</summary>
	static GUITexture Pic(string name, string texture, float x, float y, Rect inset, Transform parent = null, float sx = 0, float sy = 0)
	{
		GameObject g = Obj(name, parent, x, y);
		// With sx and sy left at 0 the size comes from the inset alone; Menu's backgrounds pass 1,
		// 1 with an empty inset to cover the whole screen.
		g.transform.localScale = new Vector3(sx, sy, 1);
		GUITexture t = g.AddComponent<GUITexture>();
		t.texture = texture == null ? null : Tex(texture);
		t.pixelInset = inset;
		return t;
	}

	static void Menu()
	{
		Pic("Background", null, 0, 0, new Rect(), null, 1, 1);
		// Background2 starts with alpha 0, fully transparent.
		Pic("Background2", null, 0, 0, new Rect(), null, 1, 1).color = new Color(0.5f, 0.5f, 0.5f, 0);
		Pic("Ayuda", "help_eng", 0, 0, new Rect(), null, 1, 1).enabled = false;
		GameObject menu = new GameObject("Menu");
		MenuAction action = menu.AddComponent<MenuAction>();
		// Every style is a blank GUIStyle, so MenuAction gets no fonts or textures through them.
		action.slider = new GUIStyle();
		action.thumb = new GUIStyle();
		action.buttonStyle = new GUIStyle();
		action.buttonSmallStyle = new GUIStyle();
		action.textStyle = new GUIStyle();
		action.textAudioStyle = new GUIStyle();
		action.socialNetStyle = new GUIStyle();
		action.renders = new Texture[] { Tex("render1"), Tex("render2"), Tex("render3") };
		action.helpEsp = Tex("help_esp");
		action.textElements = Tinted(Text("Credits", 0.5f, -0.1f));
		action.marco = Pic("Marco", "marco", 0, 0, new Rect(), null, 1, 1);
		action.twitter = Pic("Twitter", "twitter", 1, 0, new Rect(-100, 10, 90, 90));
		action.twitter.gameObject.AddComponent<ScreenRes>();
		action.gamecenter = Pic("GameCenter", "gamecenter", 1, 0, new Rect(-200, 10, 90, 90));
		action.gamecenter.gameObject.AddComponent<ScreenRes>();
		action.loading = Text("LoadingLabel", 0.5f, 0.1f, null, "Loading...");
		menu.AddComponent<MenuManager>();
		// Resources.Load finds the Banner prefab because Register built the prefabs before any
		// scene; the field holds the prefab, not an instance.
		menu.AddComponent<BannerLoader>().banner = (GameObject)Resources.Load("Banner");
	}

	/// <summary>Adds FontColor, which picks the font for the screen width and tints the text.</summary>
	static GUIText Tinted(GUIText text)
	{
		FontColor color = text.gameObject.AddComponent<FontColor>();
		color.fontColor = new Color(1, 0.4f, 0);
		color.fontSmall = new Font { name = "font_small" };
		color.fontiPad3 = new Font { name = "font_large" };
		return text;
	}

	static void Banner()
	{
		// 600 x 400 pixels centred on the object, at scale 1 so that the buttons keep their places.
		GameObject banner = new GameObject("Banner");
		// Screen.width and Screen.height are read while building, so on a 960 x 640 screen the
		// inset is -360 by -240, which the full-screen scale of 1 brings back to 600 by 400.
		banner.AddComponent<GUITexture>().pixelInset = new Rect(-300, -200, 600 - Screen.width, 400 - Screen.height);
		BannerManager manager = banner.AddComponent<BannerManager>();
		// The buttons' positions are offsets from the banner's own position, since they are its
		// children.
		manager.close = Pic("Close", "close", 0.26f, 0.22f, new Rect(-25, -25, 50, 50), banner.transform);
		manager.download = Pic("Download", "download", -0.15f, -0.2f, new Rect(-80, -25, 160, 50), banner.transform);
		manager.free = Pic("Free", "free", 0, -0.2f, new Rect(-80, -25, 160, 50), banner.transform);
		manager.info = Pic("Info", "info", 0.15f, -0.2f, new Rect(-80, -25, 160, 50), banner.transform);
		manager.sclose = Tex("close_pressed"); manager.sdownload = Tex("download_pressed");
		manager.sfree = Tex("free_pressed"); manager.sinfo = Tex("info_pressed");
		BannerService service = banner.AddComponent<BannerService>();
		service.downloadURL = "http://example.com/kart/full";
		service.freeURL = "http://example.com/kart/free";
		service.infoURL = "http://example.com/kart/info";
		Engine.RegisterResource("Banner", banner);
	}

	/// <summary>
	/// This order is shared by MaxSpeeds, the Ruleta fields and the PlayerCars/, ComputerCars/ and
	/// Nitros/ paths.
	/// </summary>
	static readonly string[] Cars = { "Micro", "Tamalera", "Mustang", "Vocho", "Smart", "Jeep" };

	static void Ruleta()
	{
		GameObject wheel = Obj("Ruleta", null, 0, 0, 10);
		Ruleta ruleta = wheel.AddComponent<Ruleta>();
		Transform[] cars = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			float angle = i * 60 * Mathf.Deg2Rad;
			// The six cars sit on a circle of radius 5 about the wheel, 60 degrees apart: Micro at
			// (0, -5) and Tamalera at about (-4.33, -2.5); the wheel is then turned 120 degrees
			// about z.
			cars[i] = Obj(Cars[i], wheel.transform, -5 * (float)Math.Sin(angle), -5 * (float)Math.Cos(angle)).transform;
			cars[i].gameObject.AddComponent<MeshRenderer>();
		}
		wheel.transform.eulerAngles = new Vector3(0, 0, 120);
		ruleta.micro = cars[0]; ruleta.tamalera = cars[1]; ruleta.mustang = cars[2];
		ruleta.vocho = cars[3]; ruleta.smart = cars[4]; ruleta.jeep = cars[5];
		ruleta.title = Text("Title", 0.5f, 0.95f);
		ruleta.infoText = Text("Info", 0.5f, 0.1f);
		ruleta.back = Pic("Back", "back", 0, 0, new Rect(10, 10, 100, 60));
		ruleta.next = Pic("Next", "next", 1, 0, new Rect(-110, 10, 100, 60));
		Pic("speed", null, 0, 0.5f, new Rect(10, -100, 200, 200));
		ruleta.speedMicroEng = Tex("speed_micro_eng"); ruleta.speedMicroEsp = Tex("speed_micro_esp");
		ruleta.speedTameleraEng = Tex("speed_tamalera_eng"); ruleta.speedTameleraEsp = Tex("speed_tamalera_esp");
		ruleta.speedMustangEng = Tex("speed_mustang_eng"); ruleta.speedMustangEsp = Tex("speed_mustang_esp");
		ruleta.speedVochoEng = Tex("speed_vocho_eng"); ruleta.speedVochoEsp = Tex("speed_vocho_esp");
		ruleta.speedSmartEng = Tex("speed_smart_eng"); ruleta.speedSmartEsp = Tex("speed_smart_esp");
		ruleta.speedJeepEng = Tex("speed_jeep_eng"); ruleta.speedJeepEsp = Tex("speed_jeep_esp");
	}

	static void Tracks()
	{
		TrackSelection selection = new GameObject("TrackSelection").AddComponent<TrackSelection>();
		GUITexture[] tracks = new GUITexture[6];
		for (int i = 0; i < 6; i++)
			tracks[i] = Pic("track" + (i + 1), i == 0 ? "track1" : "locked", 0.1f + 0.3f * (i % 3), i < 3 ? 0.5f : 0.15f, new Rect(), null, 0.2f, 0.3f);
		selection.track1 = tracks[0]; selection.track2 = tracks[1]; selection.track3 = tracks[2];
		selection.track4 = tracks[3]; selection.track5 = tracks[4]; selection.track6 = tracks[5];
		selection.trkTx2 = Tex("track2"); selection.trkTx3 = Tex("track3"); selection.trkTx4 = Tex("track4");
		selection.trkTx5 = Tex("track5"); selection.trkTx6 = Tex("track6");
		selection.back = Pic("Back", "back", 0, 0, new Rect(10, 10, 100, 60));
		selection.next = Pic("Next", "next", 1, 0, new Rect(-110, 10, 100, 60));
		selection.title = Text("Title", 0.5f, 0.95f);
		selection.info = Text("Info", 0.5f, 0.08f);
	}

	static void Loader()
	{
		// The loader scene is a single centred text carrying the Loader script.
		Text("Loading", 0.5f, 0.5f).gameObject.AddComponent<Loader>();
	}
}
