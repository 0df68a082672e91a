// Stand-in for Unity's rendering, sound and animation classes. They are records, not output:
// textures, fonts and clips are named placeholders, and renderers, audio sources and animations
// keep the state the scripts set so the host and tests can read it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
			textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
		}
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		[NonSerialized] Material[] instances;

		/// <summary>The renderer's own copies of its shared materials, made on first use as the engine does.</summary>
		public Material[] materials { get { return instances ?? (instances = sharedMaterials.Select(m => new Material(m)).ToArray()); } }
		public Material material { get { return materials[0]; } }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	/// <summary>The legacy particle animator: with autodestruct its object goes once its particles are gone (here after a second).</summary>
	public class ParticleAnimator : MonoBehaviour
	{
		public bool autodestruct;
		public void Start() { if (autodestruct) Destroy(gameObject, 1); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0];
			colors = new Color[0]; uv = new Vector2[0]; triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		[NonSerialized] public bool isPlaying;
		[NonSerialized] public AudioClip lastOneShot;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		public string[] clips = new string[0];
		[NonSerialized] public string playing;
		[NonSerialized] Dictionary<string, AnimationState> states;

		/// <summary>The state of a clip the animation holds; null for any other name.</summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!clips.Contains(name)) return null;
				if (states == null) states = new Dictionary<string, AnimationState>();
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public void CrossFade(string name) { playing = name; }
	}
}
