// Stand-in for UnityEngine.Object and GameObject (Unity engine, not rebuilt): live-object registry, components, find, clone and destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns; a destroyed object compares equal to null.</summary>
	public class Object
	{
		internal static int lastId;
		[NonSerialized] internal int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}

		// Only objects of active GameObjects count, as in Unity.
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.live)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	/// <summary>A scene object: name, tag, layer, active flag and its components (the first is its Transform).</summary>
	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeFlag = true, keep, prefab;
		[NonSerialized] Transform t;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			t = new Transform();
			t.go = this;
			components.Add(t);
			// A prefab is kept out of the live list, so finds and FindObjectsOfType skip it. It is
			// registered under its name in Network.prefabs instead, which is what a peer looks up
			// when another peer's Network.Instantiate arrives. A later prefab with the same name
			// replaces the earlier one.
			if (!prefab) Engine.live.Add(this);
			else Network.prefabs[name] = this;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return t; } }
		public bool activeSelf { get { return activeFlag; } }
		// Active up the parent chain; a prefab is never active in a scene.
		internal bool activeChain { get { return activeFlag && (t.parent == null || t.parent.gameObject.activeChain); } }
		public bool activeInHierarchy { get { return !prefab && !destroyed && activeChain; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (value == activeFlag) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			Engine.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			Engine.Created(c, true);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type ty = Engine.FindType(type); return ty == null ? null : GetComponent(ty); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component { return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)c).ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : null; }
		// Components of this object and its children that are active (not counting the prefab state).
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found) where T : Component
		{
			if (!activeChain) return;
			foreach (Component c in components) if (c is T && !c.destroyed) found.Add((T)c);
			foreach (Transform ch in t.children) ch.gameObject.Collect(found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, null) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		// "a/b" walks down from a live active object named a; otherwise any live active object of that name.
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Engine.live)
			{
				if (g.name != path[0] || !g.activeInHierarchy || name.StartsWith("/") && g.t.parent != null) continue;
				if (path.Length == 1) return g;
				Transform c = g.t.Find(path[1]);
				if (c != null && c.gameObject.activeInHierarchy) return c.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for it.
		/// FindGameObjectsWithTag below gives an empty array for it instead of throwing.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.live) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.live.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}
}
