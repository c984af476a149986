// Stand-in of the Unity engine (not the engine itself): the life cycle, frames, scenes and messages,
// and the calls a host (the example or a test) makes to play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> scene = new List<GameObject>();
		static List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int pendingLevel = -1;
		static bool loading;
		internal static int frame;
		static float fixedAcc;
		/// <summary>Exceptions the game's methods threw; the engine logs them and goes on, as Unity does.</summary>
		public static List<Exception> Exceptions = new List<Exception>();
		/// <summary>What the GUI showed in the last repaint: kind (Label, Button, Texture, Slider), text and rect.</summary>
		public static List<GuiItem> Shown = new List<GuiItem>();
		internal static List<GuiItem> drawing = new List<GuiItem>();
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static List<string> Log = new List<string>();

		public class GuiItem
		{
			public string Kind, Text; public Rect Rect;
			public override string ToString() { return Kind + " '" + Text + "' " + Rect; }
		}

		// ---- host calls ----

		/// <summary>Forgets every object, scene builder, saved pref, input and clock: a fresh engine.</summary>
		public static void Reset()
		{
			scene.Clear(); toAwake.Clear(); toDestroy.Clear(); builders.Clear();
			pendingLevel = -1; loading = false; frame = 0; fixedAcc = 0;
			Exceptions.Clear(); Shown.Clear(); OpenedUrls.Clear(); QuitRequested = false; Log.Clear();
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Screen.width = 1024; Screen.height = 768;
			Application.loadedLevel = 0; Application.levelCount = 1; Time.timeScale = 1f; Event.current = null;
		}
		/// <summary>Registers the code that builds scene index, as the scene file would hold it.</summary>
		public static void RegisterScene(int index, Action build) { builders[index] = build; }
		/// <summary>Loads scene index now: its objects are built, then all Awake; Start comes with the first frame.</summary>
		public static void LoadScene(int index) { pendingLevel = index; ProcessLoad(); }
		/// <summary>Makes an object outside the scene that Instantiate copies; its components get no calls.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }
		/// <summary>Makes a scene object with the given components.</summary>
		public static GameObject Make(string name, params Type[] components)
		{
			GameObject g = new GameObject(name);
			foreach (Type t in components) g.AddComponent(t);
			return g;
		}
		/// <summary>Runs n frames of dt seconds each.</summary>
		public static void Frames(int n, float dt = 1f / 30f) { for (int i = 0; i < n; i++) Frame(dt); }
		/// <summary>Runs frames until the given seconds of real time have passed.</summary>
		public static void Seconds(float s, float dt = 1f / 30f) { Frames(Mathf.CeilToInt(s / dt), dt); }
		/// <summary>Moves the mouse to a screen point (pixels, y up), presses the left button for a frame, releases it the next.</summary>
		public static void Click(Vector2 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.SetButton(0, true); Frame(1f / 30f);
			Input.SetButton(0, false); Frame(1f / 30f);
		}
		/// <summary>Clicks the GUI button last shown with this text.</summary>
		public static bool ClickButton(string text)
		{
			GuiItem b = Shown.LastOrDefault(g => g.Kind == "Button" && g.Text == text);
			if (b == null) return false;
			Click(new Vector2(b.Rect.center.x, Screen.height - b.Rect.center.y));
			return true;
		}
		/// <summary>Presses a key for a frame and releases it.</summary>
		public static void PressKey(KeyCode k)
		{
			Input.SetKey(k, true); Frame(1f / 30f);
			Input.SetKey(k, false); Frame(1f / 30f);
		}
		/// <summary>True when the last repaint showed a label or button whose text holds s.</summary>
		public static bool Shows(string s) { return Shown.Any(g => g.Text != null && g.Text.Contains(s)); }

		// ---- the frame ----

		public static void Frame(float dt)
		{
			frame++;
			Time.Advance(dt);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start", null); }
			fixedAcc += dt * Time.timeScale;
			// Unity's physics step also resolves collisions, drag and contact messages and caps
			// catch-up steps per frame. This loop only adds gravity to each non-kinematic body's
			// velocity and moves the body by that velocity, as many times as the accumulated time
			// allows.
			while (fixedAcc >= Time.fixedDeltaTime && Time.timeScale > 0)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.inFixed = true;
				foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "FixedUpdate", null);
				foreach (GameObject g in Live())
				{
					foreach (HingeJoint j in g.GetComponents<HingeJoint>()) if (j.breakForce <= 0f) DestroyNow(j);
					Rigidbody r = g.GetComponent<Rigidbody>();
					if (r == null || r.isKinematic || !g.activeInHierarchy) continue;
					if (r.useGravity) r.velocity += Physics.gravity * Time.fixedDeltaTime;
					g.transform.position += r.velocity * Time.fixedDeltaTime;
				}
				Time.inFixed = false;
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "Update", null);
			foreach (MonoBehaviour b in Behaviours())
			{
				// Unity stops a behaviour's coroutines when its object is deactivated. Here they
				// stay in the list, are only skipped while the object is inactive, and resume if
				// it is activated again.
				if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
				foreach (Coroutine c in b.coroutines.ToArray())
				{
					if (c.done || c.resumeAt > Time.time || c.stepFrame == frame) continue;
					if (c.waiting is Coroutine && !((Coroutine)c.waiting).done) continue;
					Step(c);
				}
				b.coroutines.RemoveAll(c => c.done);
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "LateUpdate", null);
			foreach (Event e in Input.GuiEvents())
			{
				Event.current = e;
				if (e.type == EventType.Repaint) drawing = new List<GuiItem>();
				foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "OnGUI", null);
				if (e.type == EventType.Repaint) Shown = drawing;
			}
			Event.current = null;
			Input.EndFrame();
			EndOfFrame();
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
				if (d.Value <= Time.time) { toDestroy.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel >= 0) ProcessLoad();
		}

		static void ProcessLoad()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in Live()) if (g.transform.parent == null) DestroyNow(g);
			scene.RemoveAll(g => g.destroyed);
			toDestroy.Clear();
			Application.loadedLevel = level;
			Time.levelLoadTime = Time.time;
			Action build;
			loading = true;
			if (builders.TryGetValue(level, out build)) build();
			loading = false;
			foreach (MonoBehaviour b in toAwake.ToArray()) if (!b.destroyed && b.gameObject.activeInHierarchy) DoAwake(b);
			toAwake.RemoveAll(b => b.awoken || b.destroyed);
		}

		// ---- objects ----

		internal static void RequestLoad(int index) { pendingLevel = index; }
		internal static void Register(GameObject g) { scene.Add(g); }
		internal static IEnumerable<GameObject> Live() { return scene.Where(g => !g.destroyed).ToArray(); }
		static IEnumerable<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in Live()) foreach (Component c in g.components) if (c is MonoBehaviour && !c.destroyed) r.Add((MonoBehaviour)c);
			return r;
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.gameObject.isPrefab) return;
			if (loading || !c.gameObject.activeInHierarchy) toAwake.Add(b);
			else DoAwake(b);
		}
		internal static void WakeTree(GameObject g)
		{
			if (g.isPrefab || loading || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>()) if (!b.awoken) DoAwake(b);
		}
		/// <summary>
		/// Unity sends OnEnable right after Awake to an enabled component; this method sends only
		/// Awake.
		/// </summary>
		static void DoAwake(MonoBehaviour b) { b.awoken = true; toAwake.Remove(b); Call(b, "Awake", null); }

		internal static void ScheduleDestroy(Object o, float t) { toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (Component c in g.components) if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call(c, "OnDestroy", null);
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				Transform p = g.transform.parent;
				if (p != null) p.children.Remove(g.transform);
				scene.Remove(g);
				return;
			}
			Component comp = o as Component;
			// Unity refuses to destroy a Transform and logs an error; here destroying one destroys
			// its whole object.
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null)
			{
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken) Call(comp, "OnDestroy", null);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		// Copies a whole object tree with its components' field values; references inside the tree point at the clones.
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (!(original is GameObject) && !(original is Component)) return original;
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = loading;
			loading = true;
			GameObject copy = CloneTree(src, null, map);
			foreach (KeyValuePair<Object, Object> p in map.ToArray())
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.rotation = rot.Value;
			loading = wasLoading;
			if (!loading)
				foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>()) if (!b.awoken) DoAwake(b);
			return map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name + (parent == null ? "(Clone)" : ""), false);
			map[src] = g;
			g.tag = src.tag; g.layer = src.layer; g.activeSelfFlag = src.activeSelfFlag;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) { g.transform.SetParentRaw(parent); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
				if (n is MonoBehaviour) toAwake.Add((MonoBehaviour)n);
			}
			foreach (Transform ch in src.transform.children) CloneTree(ch.gameObject, g.transform, map);
			return g;
		}
		/// <summary>
		/// Unity's Instantiate copies only serialized fields. This copies every instance field,
		/// private and non-serialized ones too, except the three bookkeeping fields, and remaps
		/// references into the cloned tree.
		/// </summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "coroutines" || f.Name == "awoken" || f.Name == "started") continue;
					object v = f.GetValue(from);
					f.SetValue(to, Remap(v, map));
				}
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			Array a = v as Array;
			if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			return v;
		}

		// ---- messages and coroutines ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[key] = m;
			return m;
		}
		/// <summary>Calls a message on a component as the engine does; false when it has no such method.</summary>
		public static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object r = m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + c.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}
		internal static void Step(Coroutine c)
		{
			c.stepFrame = frame;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Exceptions.Add(e); Debug.LogError(e.GetType().Name + ": " + e.Message); more = false; }
			if (!more) { c.done = true; return; }
			object w = c.routine.Current;
			c.waiting = w;
			c.resumeAt = w is WaitForSeconds ? Time.time + ((WaitForSeconds)w).seconds : 0f;
		}
	}
}
