// Stand-in for the Unity engine: the engine's player loop (scenes, messages, coroutines, cloning, destroying),
// driven through Host, the only API here that Unity lacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SocialPlatforms;

// The engine is JIT-optimised even in Debug builds, so that minutes of game time simulate in seconds.
[assembly: System.Diagnostics.Debuggable(System.Diagnostics.DebuggableAttribute.DebuggingModes.IgnoreSymbolStoreSequencePoints)]

namespace UnityEngine
{
	public static class Host
	{
		public static TextWriter Out = Console.Out;
		public static TextWriter Err = Console.Error;
		public static bool Quitting { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly HashSet<Type> scripts = new HashSet<Type>();
		static readonly List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();
		static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
		static List<GameObject> built;
		static string nextLevel;
		static AsyncOperation nextOp;
		static GameObject pressed;
		static int serial;

		internal static double time;
		internal static float deltaTime, timeScale;
		internal static int frame, screenWidth, screenHeight;
		internal static string level;
		internal static Vector3 mouse, pointer;
		internal static bool button, buttonDown, buttonUp, pointerDown;

		internal static bool building { get { return built != null; } }

		static Host() { Reset(); }

		public static void Reset(int screenWidth = 640, int screenHeight = 1136)
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear(); coroutines.Clear(); doomed.Clear(); scenes.Clear();
			built = null; nextLevel = null; nextOp = null; pressed = null;
			time = 0; frame = 0; timeScale = 1; deltaTime = 1 / 60f; level = ""; Quitting = false;
			Host.screenWidth = screenWidth; Host.screenHeight = screenHeight;
			mouse = pointer = Vector3.zero;
			button = buttonDown = buttonUp = pointerDown = false;
			Application.targetFrameRate = -1;
			Application.runInBackground = false;
			Physics2D.Reset();
			Social.Active = new Local();
			PlayerPrefs.Load();
			// A new session starts the scripts afresh, as Unity's domain reload does on entering play mode.
			foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
		}

		/// <summary>The first values of a script's static fields, kept when its first instance is made.</summary>
		internal static void KeepStatics(Type script)
		{
			if (!scripts.Add(script)) return;
			foreach (FieldInfo f in script.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static GameObject MarkPrefab(GameObject root)
		{
			root.prefab = true;
			objects.Remove(root);
			foreach (Transform c in root.transform.children) MarkPrefab(c.go);
			return root;
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Err.WriteLine("error scene " + name + " is not registered"); return; }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && (object)g.transform.parentT == null && !g.kept) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			level = name;
			var list = built = new List<GameObject>();
			try { build(); } finally { built = null; }
			foreach (GameObject g in list)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b) Wake(b);
			Out.WriteLine("scene " + name);
			if (nextOp != null) { nextOp.isDone = true; nextOp = null; }
		}

		public static void SetPointer(Vector3 screenPosition, bool buttonDown) { pointer = screenPosition; pointerDown = buttonDown; }

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.awoken) Send(b, "OnApplicationPause", paused);
		}

		internal static void Quit()
		{
			if (Quitting) return;
			foreach (MonoBehaviour b in Behaviours()) if (b.awoken) Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			Quitting = true;
		}

		internal static void LoadLevel(string name, AsyncOperation op) { nextLevel = name; nextOp = op; }

		public static void Step()
		{
			frame++;
			// Each frame adds exactly timeScale/60 seconds of game time, whatever the frame rate
			// is set to, whereas Unity's Time.deltaTime follows the real length of each frame.
			deltaTime = timeScale / 60f;
			time += deltaTime;
			buttonDown = pointerDown && !button;
			buttonUp = !pointerDown && button;
			button = pointerDown;
			mouse = pointer;

			foreach (MonoBehaviour b in Behaviours())
				if (b.live && !b.started && b.Alive && b.go.activeInHierarchy) { b.started = true; Send(b, "Start"); }

			// Physics advances once per frame by that frame's deltaTime, and no FixedUpdate
			// message is sent, whereas Unity steps physics at its fixed timestep, zero or more
			// times a frame, and sends FixedUpdate before each step.
			Physics2D.Simulate(deltaTime);

			if (buttonDown)
			{
				Collider2D c = Physics2D.Pick(mouse, Physics2D.DefaultRaycastLayers);
				pressed = c?.go;
				if (pressed) Mouse(pressed, "OnMouseDown");
			}
			if (buttonUp)
			{
				if (pressed) Mouse(pressed, "OnMouseUp");
				pressed = null;
			}

			// Update is the last message of the frame here, whereas Unity also sends LateUpdate
			// once every Update has run.
			foreach (MonoBehaviour b in Behaviours())
				if (b.live && b.started && b.Alive && b.go.activeInHierarchy) Send(b, "Update");

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.frame == frame) continue;
				if (!co.owner.Alive || !co.owner.go.activeInHierarchy) co.done = true;
				else if (Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);

			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].Value <= time + 1e-6) { Object o = doomed[i].Key; doomed.RemoveAt(i--); DestroyNow(o); }
			objects.RemoveAll(g => g.destroyed);

			if (nextLevel != null) { string l = nextLevel; nextLevel = null; LoadScene(l); }
		}

		/// <summary>
		/// Only OnMouseDown and OnMouseUp are sent here, whereas Unity also sends OnMouseDrag,
		/// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
		/// </summary>
		static void Mouse(GameObject g, string message)
		{
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b && b.live) Send(b, message);
		}

		// The behaviours of active world objects, in creation order.
		static List<MonoBehaviour> Behaviours()
		{
			var l = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components) if (c is MonoBehaviour b) l.Add(b);
			return l;
		}

		internal static IEnumerable<Object> Find(Type type)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject g = objects[i];
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				else foreach (Component c in g.components) if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Register(GameObject g)
		{
			g.id = ++serial;
			objects.Add(g);
			built?.Add(g);
		}

		internal static Component Create(Type t)
		{
			bool plain = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			return (Component)(plain ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
		}

		// ---- messages ----

		internal static MethodInfo Method(Type type, string name, out int parameters)
		{
			(MethodInfo, int) found;
			if (!methods.TryGetValue((type, name), out found))
			{
				// Only the most derived declaration of the name counts, whatever its access.
				for (Type t = type; found.Item1 == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name) { found = (m, m.GetParameters().Length); break; }
				methods[(type, name)] = found;
			}
			parameters = found.Item2;
			return found.Item1;
		}

		internal static void Send(MonoBehaviour b, string name, object arg = null)
		{
			int n;
			MethodInfo m = Method(b.GetType(), name, out n);
			if (m == null) return;
			if (Call(b, m, n == 0 ? null : new[] { arg }) is IEnumerator e) StartCoroutine(b, e, null);
		}

		static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Report(e, b, m.Name); return null; }
		}

		static void Report(Exception e, object script, string method)
		{
			// Only the exception's type and message are printed, whereas Unity's log also carries
			// the stack trace.
			Err.WriteLine("exception " + e.GetType().Name + " in " + script.GetType().Name + "." + method + ": " + e.Message);
		}

		// ---- activation ----

		internal static void ActiveChanged(GameObject g, bool on)
		{
			if (building) return;
			if (on) Activate(g);
			else Walk(g, x => { foreach (Component c in x.components.ToArray()) if (c is MonoBehaviour b) { Sleep(b); StopCoroutines(b, null); } });
		}

		static void Activate(GameObject root)
		{
			Walk(root, g => { foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b) Wake(b); });
		}

		static void Walk(GameObject g, Action<GameObject> f)
		{
			f(g);
			foreach (Transform c in g.transform.children.ToArray()) if (c.go.active) Walk(c.go, f);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.Alive || !b.go.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (!b.live && !b.disabled && b.Alive && b.go.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
		}

		static void Sleep(MonoBehaviour b)
		{
			if (b.live) { b.live = false; Send(b, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour c)
		{
			if (!(c is MonoBehaviour b) || building || !b.awoken) return;
			if (b.disabled) Sleep(b); else Wake(b);
		}

		// ---- destroying ----

		internal static void Destroy(Object o, float t)
		{
			if (o) doomed.Add(new KeyValuePair<Object, double>(o, time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			// A Transform component passed here is left as it is and nothing is printed, whereas
			// Unity refuses to destroy it and logs an error.
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				AddTree(g, all);
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray()) if (c is MonoBehaviour b) Gone(b);
				g.transform.parentT?.children.Remove(g.transform);
				g.transform.parentT = null;
				foreach (GameObject x in all) { x.destroyed = true; foreach (Component c in x.components) c.destroyed = true; }
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b) Gone(b);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else if (!(o is Component)) o.destroyed = true;
		}

		static void AddTree(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform t in g.transform.children) AddTree(t.go, all);
		}

		static void Gone(MonoBehaviour b)
		{
			Sleep(b);
			if (b.awoken) { b.awoken = false; Send(b, "OnDestroy"); }
			StopCoroutines(b, null);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, string name, bool hasValue, object value)
		{
			int n;
			MethodInfo m = Method(b.GetType(), name, out n);
			if (m == null) { Err.WriteLine("error Coroutine '" + name + "' couldn't be started!"); return null; }
			if (!Runnable(b)) return null;
			object[] args = null;
			if (n > 0)
			{
				ParameterInfo p = m.GetParameters()[0];
				object v = hasValue ? value : p.HasDefaultValue ? p.DefaultValue : null;
				if (v is IConvertible && p.ParameterType.IsPrimitive && v.GetType() != p.ParameterType) v = Convert.ChangeType(v, p.ParameterType);
				args = new[] { v };
			}
			return StartCoroutine(b, Call(b, m, args) as IEnumerator, name);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e, string name)
		{
			if (e == null || !Runnable(b)) return null;
			var co = new Coroutine { owner = b, byName = name };
			co.stack.Push(e);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static bool Runnable(MonoBehaviour b)
		{
			if (b.Alive && b.go.activeInHierarchy) return true;
			Err.WriteLine("error Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
			return false;
		}

		internal static void StopCoroutines(MonoBehaviour b, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)b && (which == null || which(co))) co.done = true;
		}

		static bool Ready(Coroutine co)
		{
			switch (co.wait)
			{
				case WaitForSeconds _: return time >= co.until - 1e-6;
				case WWW w: return w.isDone;
				case Coroutine c: return c.done;
				case AsyncOperation a: return a.isDone;
				default: return true;
			}
		}

		// Runs a coroutine up to its next yield; a yielded IEnumerator runs nested within it.
		static void Advance(Coroutine co)
		{
			co.frame = frame;
			while (!co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x)
				{
					string n = e.GetType().Name;
					int i = n.IndexOf('>');
					Report(x, co.owner, n.StartsWith("<") && i > 0 ? n.Substring(1, i - 1) : n);
					co.done = true;
					return;
				}
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator sub) { co.stack.Push(sub); continue; }
				co.wait = y;
				if (y is WaitForSeconds w) co.until = time + w.seconds;
				return;
			}
		}

		// ---- cloning ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			// Only game objects and components can be cloned here, whereas Unity's Instantiate
			// also copies other objects such as a ScriptableObject.
			if ((object)src == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (KeyValuePair<object, object> kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyState(c, (Component)kv.Value, map);
			if (!building && root.activeInHierarchy) Activate(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.active = src.active;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = Create(c.GetType());
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.go, g.transform, map);
			return g;
		}

		static void CopyState(Component s, Component d, Dictionary<object, object> map)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			if (s.GetType().Assembly == typeof(Object).Assembly)
			{
				// Engine components: all their state, then their own fix-ups (own material, own collider id).
				for (Type t = s.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(all)) f.SetValue(d, f.GetValue(s));
				d.AfterClone();
				return;
			}
			// Scripts: their public (serialised) fields; private ones keep their defaults.
			if (s is Behaviour b) ((Behaviour)d).disabled = b.disabled;
			// Private fields are skipped even when marked [SerializeField], whereas Unity's
			// Instantiate copies those too.
			foreach (FieldInfo f in s.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsInitOnly) f.SetValue(d, CopyValue(f.GetValue(s), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			if (v is Array a && a.Rank == 1)
			{
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(b.GetValue(i), map), i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			// Other reference values, such as an instance of a serialisable class, end up shared
			// by the original and the clone, whereas Unity's serialisation gives the clone its own
			// copy.
			return v;
		}
	}
}
