// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIUtility) and the GUIText and
// GUITexture elements. Nothing is drawn: every GUI call of the last OnGUI pass is recorded so the
// host can print it, and buttons and sliders answer the host's mouse input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>One recorded GUI call: kind (button, label, slider, texture), rect in GUI pixels (top-left origin), text or texture.</summary>
	public class GUIDraw
	{
		public string kind, text;
		public Rect rect;
		public Texture texture;
		public float value;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static List<GUIDraw> draws = new List<GUIDraw>();
		static GUIDraw pressed;

		internal static void Reset() { draws = new List<GUIDraw>(); pressed = null; }

		internal static void BeginPass()
		{
			draws = new List<GUIDraw>();
			if (Input.mouseDown) pressed = null;
		}

		internal static void BeginCall() { color = Color.white; }

		static Vector2 Mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		static GUIDraw Record(string kind, Rect rect, string text, Texture texture)
		{
			GUIDraw d = new GUIDraw { kind = kind, rect = rect, text = text, texture = texture };
			draws.Add(d);
			return d;
		}

		/// <summary>True in the frame the mouse is released inside a button that was drawn under it when it was pressed.</summary>
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("button", position, text, null)); }
		public static bool Button(Rect position, string text) { return Clicked(Record("button", position, text, null)); }
		public static bool Button(Rect position, Texture image) { return Clicked(Record("button", position, null, image)); }

		static bool Clicked(GUIDraw d)
		{
			if (Input.mouseDown && d.rect.Contains(Mouse)) pressed = d;
			return Input.mouseUp && pressed != null && d.rect.Contains(Mouse) && d.text == pressed.text && d.texture == pressed.texture;
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, null, image); }

		/// <summary>Follows the held mouse while it is inside the rect.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			if (Input.GetMouseButton(0) && position.Contains(Mouse))
				value = leftValue + Mathf.Clamp01((Mouse.x - position.x) / position.width) * (rightValue - leftValue);
			Record("slider", position, null, null).value = value;
			return value;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public class GUIElement : Behaviour
	{
		/// <summary>The element's pixel rect, origin bottom-left.</summary>
		public virtual Rect GetScreenRect() { return new Rect(0, 0, 0, 0); }
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
		public Font font;
		[NonSerialized] Material textMaterial;
		public Material material { get { return textMaterial ?? (textMaterial = new Material()); } set { textMaterial = value; } }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y,
				s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}
	}
}
