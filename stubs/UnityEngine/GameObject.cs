// Stand-in of the Unity engine (not the engine itself): game objects, their components, tags and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, isPrefab;
		Transform tr;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (!prefab) Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public string tag
		{
			get { return tagName; }
			// Unity throws for a tag not defined in its tag list; this setter accepts any string.
			set { tagName = value; }
		}
		public int layer { get; set; }
		public bool CompareTag(string t) { return tagName == t; }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// Unity sends OnDisable and OnEnable when activity changes. This stub sends neither, and
		/// on activation only wakes components not yet awoken.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelfFlag = value;
			if (value) Engine.WakeTree(this);
		}
		public void SetActiveRecursively(bool value)
		{
			activeSelfFlag = value;
			foreach (Transform c in tr.children.ToArray()) c.gameObject.SetActiveRecursively(value);
			if (value) Engine.WakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { rc.m_Type0, rc.m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() { object c = GetComponent(typeof(T)); return c == null ? default(T) : (T)c; }
		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string t)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == t) return c;
			return null;
		}
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in components) if (!c.destroyed && c is T) r.Add((T)(object)c); return r.ToArray(); }
		public T GetComponentInChildren<T>() { object c = GetComponentInChildren(typeof(T)); return c == null ? default(T) : (T)c; }
		public Component GetComponentInChildren(Type t)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(t);
			if (c != null) return c;
			foreach (Transform ch in tr.children) { c = ch.gameObject.GetComponentInChildren(t); if (c != null) return c; }
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			Collect(r, includeInactive);
			return r.ToArray();
		}
		void Collect<T>(List<T> r, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			r.AddRange(GetComponents<T>());
			foreach (Transform ch in tr.children) ch.gameObject.Collect(r, inactive);
		}

		public void SendMessage(string m, object v) { SendMessage(m, v, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string m, object v, SendMessageOptions o)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) any |= Engine.Call(c, m, v);
			if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in Engine.Live())
					if (g.tr.parent == null && g.name == parts[0] && g.activeInHierarchy)
					{
						Transform t = g.tr.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject g in Engine.Live()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.Live()) if (g.tagName == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in Engine.Live()) if (g.tagName == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
