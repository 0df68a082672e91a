// Stand-in for iTween, the third-party tween script: MoveTo, ScaleTo, CameraFadeAdd and
// CameraFadeFrom, each really moving, scaling or fading over its time (linear easing).
using System;
using System.Collections;

namespace UnityEngine
{
	public class iTween : MonoBehaviour
	{
		const string FadeName = "iTween Camera Fade";
		[NonSerialized] string kind;
		[NonSerialized] Vector3 from, to;
		[NonSerialized] float duration, elapsed;

		public static void MoveTo(GameObject target, Hashtable args)
		{
			Vector3 p = target.transform.position;
			// Only the y and time arguments are read; iTween also uses x, z, easetype and its
			// other keys.
			Vector3 end = new Vector3(p.x, args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : p.y, p.z);
			Add(target, "move", p, end, Convert.ToSingle(args["time"]));
		}

		public static void ScaleTo(GameObject target, Vector3 scale, float time)
		{
			Add(target, "scale", target.transform.localScale, scale, time);
		}

		/// <summary>A full-screen black GUITexture, transparent until a fade sets its alpha.</summary>
		public static GameObject CameraFadeAdd()
		{
			GameObject fade = GameObject.Find(FadeName);
			if (fade != null) return fade;
			fade = new GameObject(FadeName);
			fade.transform.localPosition = new Vector3(0, 0, 1000);
			GUITexture texture = fade.AddComponent<GUITexture>();
			texture.texture = new Texture2D { name = "black" };
			texture.color = new Color(0, 0, 0, 0);
			return fade;
		}

		public static void CameraFadeFrom(float amount, float time)
		{
			GameObject fade = GameObject.Find(FadeName);
			if (fade == null) return;
			Add(fade, "fade", new Vector3(amount, 0, 0), Vector3.zero, time);
			fade.guiTexture.color = new Color(0, 0, 0, amount);
		}

		static void Add(GameObject target, string kind, Vector3 from, Vector3 to, float time)
		{
			iTween tween = target.AddComponent<iTween>();
			tween.kind = kind;
			tween.from = from;
			tween.to = to;
			tween.duration = time;
		}

		public void Update()
		{
			elapsed += Time.deltaTime;
			float k = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
			Vector3 v = Vector3.Lerp(from, to, k);
			if (kind == "move") transform.position = v;
			else if (kind == "scale") transform.localScale = v;
			else { Color c = guiTexture.color; c.a = v.x; guiTexture.color = c; }
			if (k >= 1) { enabled = false; Destroy(this); }
		}
	}
}
