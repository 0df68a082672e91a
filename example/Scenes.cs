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
		Engine.RegisterScene("menu", () => { });
	}

	static void Prefabs()
	{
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

	static void Loader()
	{
		Text("Loading", 0.5f, 0.5f).gameObject.AddComponent<Loader>();
	}
}
