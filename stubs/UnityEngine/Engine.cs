// Stand-in for the Unity player loop (not a Unity API): the scene's objects, their messages frame
// after frame, coroutines, Instantiate, Destroy and scene loading. The start (host/) builds the
// scenes through SceneBuilder and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Builds the named scene's objects; false when there is no such scene.
		/// </summary>
		public static Func<string, bool> SceneBuilder;
		public static int frameCount;

		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float until; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<Routine> routines = new List<Routine>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static string pendingLevel, guiPress;
		internal static bool building;
		static Vector3? tap;
		static float fixedTime;
		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>
		/// Objects of the scene, prefabs left out.
		/// </summary>
		public static IEnumerable<GameObject> Scene() { return objects.Where(g => !g.prefab && !g.destroyed); }

		/// <summary>
		/// Keeps an object and its children out of the scene, as a prefab asset: Find never returns
		/// them and they get no messages.
		/// </summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in Tree(go)) g.prefab = true;
			return go;
		}

		public static void Tap(float x, float y) { tap = new Vector3(x, y, 0); }
		public static void Press(KeyCode key) { keysDown.Add(key); }
		public static void PressGUI(string text) { guiPress = text; }

		/// <summary>
		/// Destroys every object, those kept across loads too, and forgets pending work.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			pendingLevel = null;
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			// Time advances by a fixed 1/60 s each frame, unlike Unity, where frame time follows
			// the real clock.
			Time.time += 1 / 60f;
			RunStarts();
			while (fixedTime + 0.02f <= Time.time + 1e-4f)
			{
				fixedTime += 0.02f;
				Time.deltaTime = 0.02f;
				Broadcast("FixedUpdate");
				Physics.Step(0.02f);
			}
			Time.deltaTime = 1 / 60f;
			if (tap.HasValue)
			{
				Input.mousePosition = tap.Value;
				tap = null;
				// A tap sends only OnMouseDown to the picked collider; Unity would also send
				// OnMouseUp and OnMouseUpAsButton on release.
				Collider hit = Physics.Pick(Input.mousePosition);
				if (hit != null) hit.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			Broadcast("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < frameCount && Time.time >= r.until)
				{
					routines.Remove(r);
					Resume(r);
				}
			}
			Broadcast("LateUpdate");
			// OnGUI runs once per frame here; Unity calls it several times a frame, once for each
			// GUI event, with Layout and Repaint at least.
			Broadcast("OnGUI");
			guiPress = null;
			keysDown.Clear();

			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time + 1e-4f).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel != null) Load();
		}

		static void Load()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.kept) DestroyNow(g);
			Application.loadedLevelName = level;
			int first = objects.Count;
			building = true;
			try
			{
				if (!SceneBuilder(level)) Debug.LogError("Level '" + level + "' couldn't be loaded");
			}
			finally { building = false; }
			foreach (GameObject g in objects.Skip(first).ToArray())
				foreach (Component c in g.components.ToArray())
					if (Live(g) && !Awoken(c)) Activate(c);
		}

		static void RunStarts()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (GameObject g in objects.ToArray())
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && !mb.started && mb.enabled && !mb.destroyed && Live(g))
						{
							mb.started = any = true;
							Invoke(mb, "Start", null);
						}
					}
			}
		}

		static void Broadcast(string message)
		{
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.started && mb.enabled && !mb.destroyed && Live(g)) Invoke(mb, message, null);
				}
		}

		static bool Awoken(Component c) { MonoBehaviour mb = c as MonoBehaviour; return mb != null && mb.awoken; }

		internal static bool Live(GameObject g) { return !building && !g.prefab && !g.destroyed && g.activeInHierarchy; }

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToArray())
				foreach (GameObject d in Tree(child.gameObject)) yield return d;
		}

		/// <summary>
		/// Awake the first time, then OnEnable when enabled.
		/// </summary>
		internal static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Invoke(mb, "Awake", null);
			}
			if (mb.enabled && Live(mb.gameObject)) Invoke(mb, "OnEnable", null);
		}

		/// <summary>
		/// Runs the change, then wakes what it made active in the hierarchy.
		/// </summary>
		internal static void ChangeActivation(GameObject go, Action change)
		{
			List<GameObject> tree = Tree(go).ToList();
			HashSet<GameObject> before = new HashSet<GameObject>(tree.Where(g => g.activeInHierarchy));
			change();
			foreach (GameObject g in tree)
				if (!before.Contains(g) && objects.Contains(g))
					foreach (Component c in g.components.ToArray())
						if (Live(g)) Activate(c);
		}

		/// <summary>
		/// Calls the named method, public or private, with or without its argument; false when the
		/// component has none. An exception is logged, as in Unity.
		/// </summary>
		internal static bool Invoke(Component c, string name, object arg)
		{
			Type type = c.GetType();
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal static void Resume(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = frameCount;
			// Any yielded value other than WaitForSeconds resumes on the next frame after Update,
			// while Unity gives WaitForFixedUpdate, WaitForEndOfFrame and a yielded coroutine
			// their own timing.
			r.until = wait != null ? Time.time + wait.seconds - 1e-4f : 0;
			routines.Add(r);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g == null)
			{
				Component c = (Component)o;
				if (Awoken(c)) Invoke(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
			// Destroying an object calls OnDestroy with no OnDisable before it, unlike Unity,
			// which disables an enabled, active behaviour first.
			foreach (Component c in g.components.ToArray())
				if (Awoken(c)) Invoke(c, "OnDestroy", null);
			if (g.transform.parent != null) g.transform.SetParent(null);
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}

		/// <summary>
		/// Copies the object, its children and their components' fields, [NonSerialized] ones left
		/// out. A reference inside the
		/// copied tree points at the copy, one outside is shared; lists and arrays are copied.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			List<GameObject> tree = Tree(copy).ToList();
			objects.AddRange(tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (Live(g) && !Awoken(c)) Activate(c);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf_ = src.activeSelf;
			map[src] = go;
			foreach (Component c in src.components)
			{
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.gameObject = go;
				go.components.Add(d);
				map[c] = d;
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.SetParent(parent);
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, Remap(f.GetValue(src), map));
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			if (v is Object && map.TryGetValue(v, out m)) return m;
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) copy.Add(Remap(e, map));
				return copy;
			}
			return v;
		}

		/// <summary>
		/// As Unity's serializer does, a public List or array field is never null.
		/// </summary>
		internal static void FillSerializedFields(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
		}
	}
}
