// Stand-in for JoystickBase, a third-party on-screen joystick script: a component on an object
// with a GUITexture. While the pointer pressed on that texture is held, AxisX and AxisY are its
// offset from the texture's centre, each -1..1; otherwise both are 0.
using System;

namespace UnityEngine
{
	public class JoystickBase : MonoBehaviour
	{
		[NonSerialized] bool held;

		/// <summary>The active joystick whose object has this name, or null.</summary>
		public static JoystickBase GetInstance(string name)
		{
			GameObject g = GameObject.Find(name);
			return g == null ? null : g.GetComponent<JoystickBase>();
		}

		public float AxisX { get { Rect r = guiTexture.GetScreenRect(); return Axis(Input.mousePosition.x, r.x, r.width); } }
		public float AxisY { get { Rect r = guiTexture.GetScreenRect(); return Axis(Input.mousePosition.y, r.y, r.height); } }

		float Axis(float pointer, float start, float size)
		{
			return held && Input.GetMouseButton(0) && size > 0 ? Mathf.Clamp((pointer - start - size / 2) / (size / 2), -1, 1) : 0;
		}

		public void Update()
		{
			if (Input.GetMouseButtonDown(0)) held = guiTexture.HitTest(Input.mousePosition);
			if (!Input.GetMouseButton(0)) held = false;
		}
	}
}
