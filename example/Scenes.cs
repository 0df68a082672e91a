// The scenes and prefabs the scripts name, built as the Unity editor's data would hold them, with
// blank placeholder art (textures, fonts and clips are named placeholders).
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.Build(Prefabs);
		Engine.RegisterScene("loader", Loader);
		Engine.RegisterScene("menu", Menu);
		Engine.RegisterScene("ruleta", () => { });
		Engine.RegisterScene("tracks", () => { });
	}

	static void Prefabs()
	{
		GameObject music = new GameObject("FondMusic");
		music.AddComponent<AudioSource>().loop = true;
		music.AddComponent<Volume>();
		Engine.RegisterResource("FondMusic", music);
		Engine.RegisterResource("Knopka", Pic("Knopka", "knopka", 0, 0, new Rect(-60, -60, 120, 120)).gameObject);
	}

	static Texture2D Tex(string name) { return new Texture2D { name = name }; }

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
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
		g.transform.localScale = new Vector3(sx, sy, 1);
		GUITexture t = g.AddComponent<GUITexture>();
		t.texture = texture == null ? null : Tex(texture);
		t.pixelInset = inset;
		return t;
	}

	static void Menu()
	{
		Pic("Background", null, 0, 0, new Rect(), null, 1, 1);
		Pic("Background2", null, 0, 0, new Rect(), null, 1, 1).color = new Color(0.5f, 0.5f, 0.5f, 0);
		Pic("Ayuda", "help_eng", 0, 0, new Rect(), null, 1, 1);
		GameObject menu = new GameObject("Menu");
		MenuAction action = menu.AddComponent<MenuAction>();
		action.slider = new GUIStyle();
		action.thumb = new GUIStyle();
		action.buttonStyle = new GUIStyle();
		action.buttonSmallStyle = new GUIStyle();
		action.textStyle = new GUIStyle();
		action.textAudioStyle = new GUIStyle();
		action.socialNetStyle = new GUIStyle();
		action.renders = new Texture[] { Tex("render1"), Tex("render2"), Tex("render3") };
		action.helpEsp = Tex("help_esp");
		action.textElements = Text("Credits", 0.5f, -0.1f);
		action.marco = Pic("Marco", "marco", 0, 0, new Rect(), null, 1, 1);
		action.twitter = Pic("Twitter", "twitter", 1, 0, new Rect(-100, 10, 90, 90));
		action.gamecenter = Pic("GameCenter", "gamecenter", 1, 0, new Rect(-200, 10, 90, 90));
		action.loading = Text("LoadingLabel", 0.5f, 0.1f, null, "Loading...");
		menu.AddComponent<MenuManager>();
	}

	static void Loader()
	{
		Text("Loading", 0.5f, 0.5f).gameObject.AddComponent<Loader>();
	}
}
