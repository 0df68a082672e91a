// Stand-in for the Unity engine's runtime: the scene, the frame loop (Awake, Start, Update,
// LateUpdate, OnGUI), coroutines, Invoke, SendMessage, Instantiate and level loading. The host
// program registers scenes and assets here and runs frames; nothing of Unity itself is rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double until = -1; public int frame; }
		internal class Invocation { public MonoBehaviour owner; public string method; public double at; public float repeat; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
		static List<Object> destroyQueue = new List<Object>();
		static List<Component> pendingAwake = new List<Component>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static bool building;
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;
		internal static double time;

		/// <summary>Where prints, errors, level loads and opened links go.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static List<string> Errors = new List<string>();
		public static List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested;
		public static int frameCount;

		/// <summary>Empties the scene and every registry, and resets time, input and the screen size.</summary>
		public static void Reset(int width, int height)
		{
			objects.Clear(); routines.Clear(); invokes.Clear(); timedDestroys.Clear(); destroyQueue.Clear();
			pendingAwake.Clear(); scenes.Clear(); resources.Clear(); Errors.Clear(); OpenedURLs.Clear();
			pendingLevel = null; pendingOperation = null; QuitRequested = false; frameCount = 0; time = 0;
			Time.timeScale = 1; Time.deltaTime = 0; Screen.width = width; Screen.height = height;
			Application.loadedLevelName = ""; Input.Reset(); GUI.Reset(); PlayerPrefs.Reload(); Physics.Reset();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Registers an asset for Resources.Load; a GameObject becomes a prefab, outside the scene.</summary>
		public static T RegisterResource<T>(string path, T asset) where T : Object
		{
			if (asset is GameObject) Asset((GameObject)(Object)asset);
			resources[path] = asset;
			return asset;
		}

		/// <summary>Takes an object and its children out of the scene: a prefab, alive only when instantiated.</summary>
		public static GameObject Asset(GameObject root)
		{
			foreach (Transform t in root.transform.Tree())
			{
				t.gameObject.isAsset = true;
				objects.Remove(t.gameObject);
			}
			return root;
		}

		/// <summary>Runs a builder as the editor's data would load: Awake comes once everything exists.</summary>
		public static void Build(Action builder)
		{
			bool was = building;
			building = true;
			try { builder(); }
			finally { building = was; }
			if (!was) FlushAwake();
		}

		public static void LoadLevel(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.transform.root.gameObject.dontDestroy) Kill(g);
			objects.RemoveAll(g => g.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Error("Level '" + name + "' couldn't be loaded"); return; }
			Application.loadedLevelName = scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			Output("[level] " + Application.loadedLevelName);
			Build(build);
		}

		/// <summary>One frame of dt seconds of real time: physics, Start, Update, coroutines, invokes, LateUpdate, OnGUI.</summary>
		public static void Frame(float dt)
		{
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			if (Time.deltaTime > 0) Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.awoken)
				{
					b.started = true;
					object r = Call(b, "Start");
					if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
				}
			foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.body == null || !Runs(r.owner)) continue;
				if (r.until >= 0 ? time >= r.until - 1e-4 : frameCount >= r.frame) Step(r);
			}
			routines.RemoveAll(r => r.body == null || r.owner.destroyed);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed || time < i.at - 1e-4 || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "LateUpdate");
			GUI.BeginPass();
			// Each behaviour's OnGUI runs once per frame here, whereas Unity calls OnGUI once for
			// each GUI event, at least a layout and a repaint pass every frame.
			foreach (MonoBehaviour b in Behaviours()) if (b.started) { GUI.BeginCall(); Call(b, "OnGUI"); }
			EndOfFrame();
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.enabled && g.activeInHierarchy) yield return b;
				}
			}
		}

		/// <summary>The active scene objects in creation order.</summary>
		public static IEnumerable<GameObject> Objects() { return Live().ToArray(); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && g.activeInHierarchy); }

		static void EndOfFrame()
		{
			foreach (var d in timedDestroys.ToArray())
				if (time >= d.Value - 1e-4) { timedDestroys.Remove(d); destroyQueue.Add(d.Key); }
			Object[] queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in queue) Kill(o);
			objects.RemoveAll(g => g.destroyed);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
				if (pendingOperation != null) { pendingOperation.done = true; pendingOperation = null; }
			}
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g == null)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
			foreach (Transform t in g.transform.Tree())
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (Object.IsNull(obj)) return;
			if (t > 0) timedDestroys.Add(new KeyValuePair<Object, double>(obj, time + t));
			else destroyQueue.Add(obj);
		}

		internal static void Added(Component c)
		{
			if (building) pendingAwake.Add(c);
			else if (!c.go.isAsset && c.go.activeInHierarchy) Awake(c);
		}

		internal static void Activated(GameObject g)
		{
			if (building || g.isAsset || !g.activeInHierarchy) return;
			foreach (Transform t in g.transform.Tree())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components.ToArray()) Awake(c);
		}

		static void FlushAwake()
		{
			Component[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component c in list)
				if (!c.go.isAsset && !c.destroyed && c.go.activeInHierarchy) Awake(c);
		}

		static void Awake(Component c)
		{
			AudioSource source = c as AudioSource;
			if (source != null && source.enabled && source.clip != null && source.playOnAwake) source.Play();
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			if (body == null) return null;
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) { r.body = null; return; }
			}
			catch (Exception e) { r.body = null; Error(e); return; }
			WaitForSeconds w = r.body.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds, a Coroutine included, resumes on the
			// next frame here; Unity waits for a yielded Coroutine or AsyncOperation to finish
			// first.
			r.until = w != null ? time + w.seconds : -1;
			r.frame = frameCount + 1;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = time + delay, repeat = repeat });
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a parameterless method by name, as the engine calls its messages; an exception is logged.</summary>
		internal static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name);
			return m == null ? null : Invoke(b, m, null);
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Error(e.InnerException); return null; }
		}

		/// <summary>Calls the method of that name on every script of an active object; one that returns IEnumerator runs as a coroutine.</summary>
		internal static void SendMessage(GameObject g, string name, object value, bool hasValue, bool requireReceiver = true)
		{
			bool received = false;
			foreach (Component c in g.activeInHierarchy ? g.components.ToArray() : new Component[0])
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				MethodInfo[] ms = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == name).ToArray();
				MethodInfo m = hasValue
					? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
					: ms.FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m == null) m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 0 : 1));
				if (m == null) continue;
				received = true;
				object r = Invoke(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
			}
			if (!received && requireReceiver) Error("SendMessage " + name + " has no receiver!");
		}

		internal static void Print(string message) { Output(message); }

		internal static void Error(object e)
		{
			string text = e is Exception ? ((Exception)e).GetType().Name + ": " + ((Exception)e).Message + "\n" + ((Exception)e).StackTrace : e.ToString();
			Errors.Add(text);
			Output("[error] " + text);
		}

		/// <summary>Deep-copies the hierarchy of original; references inside it point at the copy.</summary>
		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(source, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = placed ? position : source.transform.position;
			copy.transform.localRotation = placed ? rotation : source.transform.rotation;
			foreach (Transform t in copy.transform.Tree()) objects.Add(t.gameObject);
			if (building) pendingAwake.AddRange(pairs.Select(p => p.Value));
			else foreach (var p in pairs) if (p.Value.go.activeInHierarchy) Awake(p.Value);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(source.name, false);
			g.tag = source.tag;
			g.activeFlag = source.activeFlag;
			map[source] = g;
			foreach (Component c in source.components)
			{
				// The clone's scripts are created without running constructors or field
				// initializers, and every field not marked NonSerialized is copied, private ones
				// included; Unity constructs each clone and copies only serialized fields, so
				// there a private field without SerializeField starts fresh.
				Component d = c is Transform ? g.transform : (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				if (!(c is Transform))
				{
					foreach (FieldInfo f in Fields(c.GetType()).Where(f => f.IsNotSerialized && f.FieldType.IsClass && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null && f.FieldType != typeof(string)))
						f.SetValue(d, Activator.CreateInstance(f.FieldType));
					d.go = g;
					g.components.Add(d);
				}
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			if (parent != null) { g.transform.parentTransform = parent; parent.children.Add(g.transform); }
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, g.transform, map, pairs);
			return g;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(type))
				if (!f.IsNotSerialized) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			Type t = v.GetType();
			if (v is Object || v is string || t.IsValueType) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (!t.IsSerializable || t.Assembly == typeof(object).Assembly) return v;
			object c = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = c;
			CopyFields(v, c, t, map);
			return c;
		}
	}
}
