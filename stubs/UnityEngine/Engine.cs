// Stand-in for the Unity player loop (Unity engine, not rebuilt): script life cycle, frames, coroutines, level loads, cloning and placeholder art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>What Unity's player does around the scripts; the player program drives it.</summary>
	public static class Engine
	{
		public static Action<string> BuildLevel;
		public static bool QuitRequested;
		public static string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d");

		internal static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		class Delayed { public MonoBehaviour b; public string method; public double at; public float repeat; public bool done; }
		static readonly List<Delayed> delayed = new List<Delayed>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, int> levels = new Dictionary<string, int> { { "LogoScreen", 0 }, { "TitleScreen", 1 } };
		static string nextLevel;
		static AsyncOperation nextOp;
		static bool building, inFrame;
		static int frame;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void LoadFirstLevel(string name) { Build(name); }

		// Unity creates the whole scene, then calls Awake/OnEnable in creation order on active objects.
		static void Build(string name)
		{
			Application.loadedLevelName = name;
			// A level's index is given in the order levels are first loaded, after LogoScreen 0
			// and TitleScreen 1. Unity instead takes a scene's index from its place in the build
			// settings list.
			if (!levels.ContainsKey(name)) levels[name] = levels.Count;
			Network.sceneViews = 0;
			building = true;
			try { if (BuildLevel != null) BuildLevel(name); }
			finally { building = false; }
			foreach (MonoBehaviour b in scripts.ToArray()) if (!b.awoken && b.go.activeInHierarchy) Wake(b);
		}

		public static GameObject NewPrefab(string name) { return new GameObject(name, true); }
		internal static bool LevelPending { get { return nextLevel != null; } }

		public static void Frame()
		{
			inFrame = true;
			Network.Frame();
			for (int i = 0; i < scripts.Count; i++)
			{
				MonoBehaviour b = scripts[i];
				if (!b.started && b.awoken && b.on && !b.destroyed && b.go.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			// FixedUpdate and the trigger pass run exactly once per frame whenever timeScale is
			// above zero. Unity instead runs FixedUpdate once for each fixed timestep that has
			// elapsed, which can be zero or several times in one frame.
			if (Time.timeScale > 0f)
			{
				Each("FixedUpdate");
				Physics.Triggers();
			}
			Physics.MouseEvents();
			Each("Update");
			RunCoroutines();
			RunDelayed();
			Each("LateUpdate");
			// Scripts by the GUI.depth each set last time: input goes to the lowest (front) first, Repaint draws it last.
			List<MonoBehaviour> gui = scripts.FindAll(b => b.started && Method(b.GetType(), "OnGUI") != null);
			foreach (Event e in IMGUI.EventsForFrame())
			{
				bool repaint = e.type == EventType.Repaint;
				IMGUI.BeginEvent(e);
				foreach (MonoBehaviour b in gui.OrderBy(b => repaint ? -b.guiDepth : b.guiDepth).ToList())
				{
					if (b.destroyed || !b.on || !b.go.activeInHierarchy) continue;
					GUI.depth = b.guiDepth;
					Call(b, "OnGUI", null);
					b.guiDepth = GUI.depth;
				}
				IMGUI.EndEvent(e);
			}
			while (doomed.Count > 0)
			{
				Object[] batch = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			Purge();
			if (nextLevel != null) LoadLevel();
			Time.now += Time.deltaTime;
			frame++;
			inFrame = false;
			InputState.EndFrame();
		}

		static void Each(string message)
		{
			int n = scripts.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = scripts[i];
				if (b.started && b.on && !b.destroyed && b.go.activeInHierarchy) Call(b, message, null);
			}
		}

		// Messages: the first method of that name (no or one parameter) up the script's class chain.
		static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
		static (MethodInfo, int) Lookup(Type type, string name)
		{
			(MethodInfo, int) m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m.Item1 == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Fields))
					if (mi.Name == name && !mi.IsAbstract && mi.GetParameters().Length <= 1) { m = (mi, mi.GetParameters().Length); break; }
			return methods[(type, name)] = m;
		}
		static MethodInfo Method(Type type, string name) { return Lookup(type, name).Item1; }

		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			(MethodInfo m, int n) = Lookup(b.GetType(), name);
			if (m == null) return false;
			try
			{
				IEnumerator e = m.Invoke(b, n == 0 ? null : new[] { arg }) as IEnumerator;
				if (e != null) StartCoroutine(b, e);
			}
			catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
			catch (ArgumentException x) { Debug.LogException(x); }
			return true;
		}

		internal static bool Send(GameObject g, string name, object arg)
		{
			bool found = false;
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) found |= Call(b, name, arg);
			return found;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		// A new component: serialized defaults, registries (not for prefabs), and Awake/OnEnable at once outside a scene build.
		internal static void Created(Component c, bool added)
		{
			if (added) Defaults(c, 0);
			if (c.go.prefab) return;
			if (c is Collider) Collider.all.Add((Collider)c);
			if (c is Camera) Camera.all.Add((Camera)c);
			if (c is Terrain) Terrain.all.Add((Terrain)c);
			if (c is NetworkView) Network.Placed((NetworkView)c, building);
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			scripts.Add(b);
			if (added && !building && b.go.activeInHierarchy) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b.on && !b.enableSent && !b.destroyed && b.go.activeInHierarchy)
			{
				b.enableSent = true;
				Call(b, "OnEnable", null);
			}
		}

		static void Disable(MonoBehaviour b)
		{
			if (b.enableSent)
			{
				b.enableSent = false;
				Call(b, "OnDisable", null);
			}
			foreach (Coroutine c in routines) if (c.owner == b) c.done = true;
		}

		internal static void EnabledChanged(Behaviour be)
		{
			MonoBehaviour b = be as MonoBehaviour;
			if (b == null || building || !b.awoken || !b.go.activeInHierarchy) return;
			if (b.on && !b.enableSent)
			{
				b.enableSent = true;
				Call(b, "OnEnable", null);
			}
			else if (!b.on && b.enableSent)
			{
				b.enableSent = false;
				Call(b, "OnDisable", null);
			}
		}

		// The scripts of g and of the children below it that are active themselves.
		static List<MonoBehaviour> Subtree(GameObject g, List<MonoBehaviour> into, bool activeOnly)
		{
			into.AddRange(g.GetComponents<MonoBehaviour>());
			foreach (Transform ch in g.transform.children) if (!activeOnly || ch.go.activeFlag) Subtree(ch.go, into, activeOnly);
			return into;
		}

		internal static void ActivationChanged(GameObject g, bool was)
		{
			if (building || g.activeInHierarchy == was) return;
			foreach (MonoBehaviour b in Subtree(g, new List<MonoBehaviour>(), true))
			{
				if (was) Disable(b);
				else Wake(b);
			}
		}

		internal static void Reparented(Transform t, bool was)
		{
			if (t.p != null && t.p.go.prefab && !t.go.prefab) MakePrefab(t.go);
			else ActivationChanged(t.go, was);
		}

		static void MakePrefab(GameObject g)
		{
			g.prefab = true;
			live.Remove(g);
			foreach (Transform ch in g.transform.children) MakePrefab(ch.go);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = b };
			c.stack.Push(routine);
			Step(c);
			if (!c.done) routines.Add(c);
			return c;
		}

		// Runs to the next yield; a yielded IEnumerator runs nested, the rest is waited for.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x)
				{
					Debug.LogException(x);
					c.done = true;
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					c.done = c.stack.Count == 0;
				}
				else if (e.Current is IEnumerator) c.stack.Push((IEnumerator)e.Current);
				else
				{
					c.wait = e.Current;
					c.waitStart = Time.now;
					c.waitFrame = inFrame ? frame : frame - 1;
					return;
				}
			}
		}

		static void RunCoroutines()
		{
			for (int i = 0; i < routines.Count; i++)
			{
				Coroutine c = routines[i];
				if (c.done || c.waitFrame >= frame) continue;
				if (c.owner.destroyed) c.done = true;
				else if (c.wait is WaitForSeconds ? Time.now + 1e-5 >= c.waitStart + ((WaitForSeconds)c.wait).seconds
					: c.wait is Coroutine ? ((Coroutine)c.wait).done : c.wait is AsyncOperation ? ((AsyncOperation)c.wait).isDone : true) Resume(c);
			}
			routines.RemoveAll(c => c.done);
		}

		// A coroutine waiting on one that ends goes on in the same frame.
		static void Resume(Coroutine c)
		{
			Step(c);
			if (c.done) foreach (Coroutine w in routines.FindAll(r => r.wait == c && !r.done)) Resume(w);
		}

		internal static void Invoke(MonoBehaviour b, string method, float time, float repeat)
		{
			delayed.Add(new Delayed { b = b, method = method, at = Time.now + time, repeat = repeat });
		}

		static void RunDelayed()
		{
			for (int i = 0; i < delayed.Count; i++)
			{
				Delayed d = delayed[i];
				if (d.done || d.b.destroyed || d.at > Time.now + 1e-5 || !d.b.go.activeInHierarchy) continue;
				if (d.repeat < 0f) d.done = true;
				else d.at += d.repeat;
				Call(d.b, d.method, null);
			}
			delayed.RemoveAll(d => d.done || d.b.destroyed);
		}

		internal static void QueueDestroy(Object o) { if (Object.Alive(o)) doomed.Add(o); }

		// OnDisable, then OnDestroy, for the scripts that were enabled / awake.
		static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				List<MonoBehaviour> all = Subtree(g, new List<MonoBehaviour>(), false);
				foreach (MonoBehaviour b in all) Disable(b);
				foreach (MonoBehaviour b in all) if (b.awoken && !b.destroyed) Call(b, "OnDestroy", null);
				Kill(g);
				if (g.transform.p != null) g.transform.p.children.Remove(g.transform);
			}
			else if (c != null)
			{
				if (c is Transform) return;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					Disable(b);
					if (b.awoken) Call(b, "OnDestroy", null);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform ch in g.transform.children) Kill(ch.go);
		}

		static void Purge()
		{
			live.RemoveAll(g => g.destroyed);
			scripts.RemoveAll(b => b.destroyed);
			Collider.all.RemoveAll(c => c.destroyed);
			Camera.all.RemoveAll(c => c.destroyed);
			Terrain.all.RemoveAll(c => c.destroyed);
		}

		internal static void RequestLevel(string name, AsyncOperation op)
		{
			nextLevel = name;
			nextOp = op;
		}

		// All but the DontDestroyOnLoad roots go, the player builds the level, then OnLevelWasLoaded.
		static void LoadLevel()
		{
			string name = nextLevel;
			AsyncOperation op = nextOp;
			nextLevel = null;
			nextOp = null;
			foreach (GameObject g in live.ToArray()) if (g.transform.p == null && !g.keep) DestroyNow(g);
			Purge();
			Build(name);
			if (op != null) op.isDone = true;
			// The index passed here comes from the levels table above, so it reflects load order
			// rather than the build settings index that Unity passes to OnLevelWasLoaded.
			foreach (MonoBehaviour b in scripts.ToArray()) if (!b.destroyed && b.go.activeInHierarchy) Call(b, "OnLevelWasLoaded", levels[name]);
		}

		// A copy of the whole hierarchy; fields are copied and references into the source point at the copies.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object a = (Object)typeof(object).GetMethod("MemberwiseClone", Fields).Invoke(original, null);
				a.id = ++Object.lastId;
				a.name = original.name + "(Clone)";
				return a;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject copy = CloneTree(src, map, made);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (KeyValuePair<Object, Object> kv in map)
			{
				if (!(kv.Key is Component) || kv.Key is Transform) continue;
				for (Type t = kv.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					bool engine = t.Namespace == "UnityEngine";
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!NotSerialized(f) && !f.IsInitOnly && (engine || f.IsPublic && Serialized(f.FieldType)))
							f.SetValue(kv.Value, Copy(f.GetValue(kv.Key), map, 0));
				}
			}
			foreach (Component c in made) Created(c, false);
			if (!building) foreach (Component c in made) if (c is MonoBehaviour && c.go.activeInHierarchy) Wake((MonoBehaviour)c);
			return map[original];
		}

		static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject g = new GameObject(s.name, false);
			g.tag = s.tag;
			g.layer = s.layer;
			g.activeFlag = s.activeFlag;
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (Transform ch in s.transform.children)
			{
				Transform t = CloneTree(ch.go, map, made).transform;
				t.p = g.transform;
				g.transform.children.Add(t);
			}
			return g;
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			Object o = v as Object;
			if (o != null) return map.TryGetValue(o, out Object c) ? c : o;
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Copy(e, map, depth));
				return l;
			}
			if (depth >= 7 || !SerializableClass(t)) return v;
			object n = typeof(object).GetMethod("MemberwiseClone", Fields).Invoke(v, null);
			for (Type ty = t; ty != typeof(object); ty = ty.BaseType)
				foreach (FieldInfo f in ty.GetFields(Fields))
					if (f.IsPublic && !NotSerialized(f) && !f.IsInitOnly && Serialized(f.FieldType)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
			return n;
		}

		static bool NotSerialized(FieldInfo f) { return f.IsDefined(typeof(NonSerializedAttribute), false); }

		// Unity's serializable field types: plain values, engine objects and structs, [Serializable] classes, and 1-D arrays/Lists of them.
		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Plain(t.GetGenericArguments()[0]);
			return Plain(t);
		}
		static bool Plain(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine" || SerializableClass(t);
		}
		static bool SerializableClass(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		// What Unity's loader gives a new script: serialized strings, arrays, Lists and [Serializable] objects are never null.
		static void Defaults(object obj, int depth)
		{
			for (Type t = obj.GetType(); t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (NotSerialized(f) || f.IsInitOnly || !Serialized(ft)) continue;
					object v = f.GetValue(obj);
					bool nested = SerializableClass(ft) && depth < 7;
					if (v == null)
					{
						if (ft == typeof(string)) v = "";
						else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
						else if (ft.IsGenericType) v = Activator.CreateInstance(ft);
						else if (nested) v = ft.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(ft, true) : RuntimeHelpers.GetUninitializedObject(ft);
						else continue;
						f.SetValue(obj, v);
					}
					if (nested) Defaults(v, depth + 1);
				}
		}

		public static void AssignPlaceholders(Component c) { Fill(c, null, 0); }

		static bool Art(Type t) { return typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(Font); }

		// Null art fields (also inside [Serializable] objects such as GUIStyles, and a GUISkin's styles) get a blank asset named after the field.
		static void Fill(object obj, string prefix, int depth)
		{
			for (Type t = obj.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
					if (NotSerialized(f) || f.IsInitOnly || !engine && !f.IsPublic || ft == typeof(GUIContent) || et == typeof(GUIContent)) continue;
					string name = prefix ?? f.Name;
					object v = f.GetValue(obj);
					if (v == null && Art(ft)) f.SetValue(obj, Placeholder(ft, name));
					else if (v is GUISkin && depth < 7) Fill(v, null, depth + 1);
					else if (v != null && SerializableClass(ft) && depth < 7) Fill(v, name, depth + 1);
					else if (v is IList && et != null && Serialized(ft))
					{
						IList l = (IList)v;
						for (int i = 0; i < l.Count; i++)
						{
							if (l[i] == null && Art(et)) l[i] = Placeholder(et, name);
							else if (l[i] != null && SerializableClass(et) && depth < 7) Fill(l[i], name, depth + 1);
						}
					}
				}
			}
		}

		static Object Placeholder(Type t, string name)
		{
			if (t == typeof(AudioClip)) return new AudioClip { name = name };
			if (t == typeof(Material)) return new Material { name = name };
			if (t == typeof(Font)) return new Font { name = name };
			if (t == typeof(MovieTexture)) return new MovieTexture { name = name, audioClip = new AudioClip { name = name } };
			return new Texture2D(64, 64) { name = name };
		}
	}
}
