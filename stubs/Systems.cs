// Stand-in for Unity's Time, Screen, Input, Application, PlayerPrefs, Resources and settings
// classes. The host sets input, screen size and time; PlayerPrefs is kept in a plain text file
// whose path is read from the PLAYERPREFS_FILE environment variable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
		public static int sleepTimeout;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class QualitySettings { public static int antiAliasing; }

	public enum KeyCode { None, Escape, X }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		/// <summary>Set by the host each frame: pointer in pixels (origin bottom-left) and button 0.</summary>
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseHeld, mouseUp;
		public static Vector3 acceleration;
		public static HashSet<string> keysDown = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		public static HashSet<string> keysHeld = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		public static List<Touch> touches = new List<Touch>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// Only button 0 is tracked, so any other button always gives false, unlike Unity, which
		/// reads the right and middle buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetMouseButton(int button) { return button == 0 && (mouseHeld || mouseDown) && !mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString()); }
		public static bool GetKey(string name) { return keysHeld.Contains(name) || keysDown.Contains(name); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }

		internal static void EndFrame()
		{
			if (mouseDown) mouseHeld = true;
			if (mouseUp) mouseHeld = false;
			mouseDown = mouseUp = false;
			keysDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			mouseHeld = false;
			mousePosition = acceleration = Vector3.zero;
			keysHeld.Clear(); touches.Clear(); axes.Clear();
		}
	}

	public enum SystemLanguage { English, Spanish, French, German, Italian, Portuguese, Russian, Unknown }

	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1; Unity reports values in between while a level loads.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		/// <summary>The level is built at the end of the frame; names match without regard to case.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLevel = name;
			return Engine.pendingOperation = Engine.pendingOperation ?? new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			// The URL is only recorded and printed; Unity opens it with the system's handler.
			Engine.OpenedURLs.Add(url);
			Engine.Output("[url] " + url);
		}

		public static void Quit()
		{
			// Only a flag is set and a line printed; Unity closes the player.
			Engine.QuitRequested = true;
			Engine.Output("[quit]");
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				string n = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
				return Enum.TryParse(n, out l) ? l : CultureInfo.CurrentUICulture.Name == "" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get
			{
				return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".kart-playerprefs");
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Each change rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
		}

		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static int GetInt(string key) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static bool HasKey(string key) { return Get(key) != null; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		/// <summary>Every key and value, for the host's prefs command.</summary>
		public static IEnumerable<KeyValuePair<string, string>> All() { return Values.OrderBy(p => p.Key, StringComparer.Ordinal); }
	}

	public class TextAsset : Object
	{
		public string text = "";
	}

	public static class Resources
	{
		/// <summary>An asset the host registered; a TextAsset may also be a Resources/NAME.txt file beside the game.</summary>
		public static Object Load(string path)
		{
			Object o;
			return Engine.resources.TryGetValue(path, out o) ? o : null;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o == null && type == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (File.Exists(file)) o = new TextAsset { name = path, text = File.ReadAllText(file) };
			}
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
	}
}
