// The host's part of the engine: it registers the scenes and prefabs, starts at scene loader, runs
// frames of 1/30 s and turns typed commands into input, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Game
{
	/// <summary>
	/// Game seconds per Frame call before Time.timeScale is applied; Wait divides by it, so wait 1
	/// runs 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 30;

	public Game(int width = 960, int height = 640)
	{
		// Reset comes first: it empties every registry and sets the screen size that the scene
		// builders read, such as the banner's inset.
		Engine.Reset(width, height);
		Scenes.Register();
		Engine.LoadLevel("loader");
		Frame();
	}

	public bool Quit { get { return Engine.QuitRequested; } }

	/// <summary>Runs one console command and returns what it prints.</summary>
	public string Execute(string line)
	{
		// A null separator with RemoveEmptyEntries splits on any run of whitespace, so a blank or
		// all-space line returns an empty string.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		// Numbers parse with the invariant culture, so 0.5 reads alike in every locale; a missing
		// or malformed argument throws out of Execute.
		Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "wait": Wait(num(1)); break;
			case "click": Click(num(1), num(2)); break;
			case "press": Press(num(1), num(2)); break;
			case "move": Move(num(1), num(2)); break;
			case "release": Release(num(1), num(2)); break;
			case "key": Key(w[1]); break;
			case "hold": Input.keysHeld.Add(w[1]); break;
			case "free": Input.keysHeld.Remove(w[1]); break;
			case "tilt": Input.acceleration = new Vector3(num(1), 0, 0); break;
			case "screen": return ScreenText();
			case "objects": return ObjectsText();
			case "prefs": return string.Concat(PlayerPrefs.All().Select(p => p.Key + " = " + p.Value + "\n"));
			case "quit": Engine.QuitRequested = true; break;
			default: return "unknown command: " + w[0] + "\n";
		}
		return "";
	}

	public void Frame() { Engine.Frame(FrameTime); }

	public void Wait(float seconds)
	{
		// The frame count is rounded and recomputed on each pass, so wait 0.01 (0.3 frames) runs
		// none; the loop also stops early once a frame sets Engine.QuitRequested.
		for (int i = 0; i < Math.Round(seconds / FrameTime) && !Quit; i++) Frame();
	}

	/// <summary>
	/// Each mouse step sets the pointer and its flag, then runs a frame so scripts see them; Click
	/// is a press frame followed by a release frame at one point.
	/// </summary>
	public void Press(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.mouseDown = true; Frame(); }
	public void Move(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Frame(); }
	public void Release(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.mouseUp = true; Frame(); }
	public void Click(float x, float y) { Press(x, y); Release(x, y); }
	public void Key(string name) { Input.keysDown.Add(name); Frame(); }

	/// <summary>
	/// Math.Round rounds half to even and the result prints without decimals: 12.5 gives 12 and
	/// 13.5 gives 14.
	/// </summary>
	static string Round(float f) { return Math.Round(f).ToString(CultureInfo.InvariantCulture); }

	public string ScreenText()
	{
		StringBuilder s = new StringBuilder("level " + Application.loadedLevelName + "\n");
		foreach (GameObject g in Engine.Objects())
		{
			GUIText text = g.guiText;
			if (text != null && text.enabled) s.Append("text " + g.name + ": " + text.text.Replace("\n", "\\n") + "\n");
			GUITexture tex = g.guiTexture;
			if (tex != null && tex.enabled)
			{
				Rect r = tex.GetScreenRect();
				s.Append("texture " + g.name + ": " + (tex.texture == null ? "none" : tex.texture.name) + " at " + r
					+ (tex.color.a < 0.5f ? " alpha " + tex.color.a.ToString("0.00", CultureInfo.InvariantCulture) : "") + "\n");
			}
		}
		// Click point: the rect's centre, with y flipped from GUI rows counted from the top to
		// mouse y counted from the bottom; a rect at y 20, height 60 on a 640 screen gives 640 -
		// 20 - 30 = 590.
		foreach (GUIDraw d in GUI.draws)
			s.Append(d.kind + " " + (d.text != null ? "\"" + d.text + "\"" : d.texture == null ? "" : d.texture.name)
				+ (d.kind == "slider" ? " value " + d.value.ToString("0.00", CultureInfo.InvariantCulture) : "")
				+ " click " + Round(d.rect.x + d.rect.width / 2) + " " + Round(Screen.height - d.rect.y - d.rect.height / 2) + "\n");
		return s.ToString();
	}

	public string ObjectsText()
	{
		StringBuilder s = new StringBuilder();
		foreach (GameObject g in Engine.Objects())
		{
			// GetComponentsInChildren also returns the components of descendants, so the filter
			// keeps only those on g itself.
			s.Append(g.name + " " + g.transform.position + " [" + string.Join(", ", g.GetComponentsInChildren<Component>().Where(c => c.gameObject == g).Select(c => c.GetType().Name)) + "]");
			Animation a = g.animation;
			if (a != null && a.playing != null) s.Append(" playing " + a.playing);
			AudioSource sound = g.audio;
			if (sound != null && sound.isPlaying && sound.clip != null) s.Append(" sound " + sound.clip.name + " pitch " + sound.pitch.ToString("0.00", CultureInfo.InvariantCulture));
			OponentScript o = g.GetComponent<OponentScript>();
			if (o != null) s.Append(" lap " + o.currentLap + " place " + o.finalPosition + (o.opCompleteLaps ? " done" : ""));
			Rigidbody r = g.rigidbody;
			if (r != null) s.Append(" speed " + Round(r.velocity.magnitude));
			s.Append("\n");
		}
		return s.ToString();
	}
}
