// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and coroutine handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool Alive { get { return !destroyed; } }

		static bool Dead(Object o) { return (object)o == null || !o.Alive; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o == null ? !Alive : ReferenceEquals(this, o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Host.Clone(original, position, rotation); }
		public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.go;
			if ((object)g != null) g.transform.root.go.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { foreach (Object o in Host.Find(type)) return o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { return new List<T>(System.Linq.Enumerable.Cast<T>(Host.Find(typeof(T)))).ToArray(); }
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Host.Find(type)).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal int id;
		internal bool prefab, kept, active = true;

		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is accepted as a layer here, whereas Unity logs an error for a value outside 0
		/// to 31.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !prefab && !destroyed && ((object)transform.parentT == null || transform.parentT.go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			// Engine components other than colliders and sources are one per object, as in Unity.
			if (t.Assembly == typeof(Object).Assembly && t != typeof(AudioSource) && !typeof(Collider2D).IsAssignableFrom(t))
				foreach (Component x in components) if (x.GetType() == t) return x;
			Component c = Host.Create(t);
			Attach(c);
			if (c is TextMesh) AddComponent(typeof(MeshRenderer));
			if (c is ParticleSystem) AddComponent(typeof(ParticleSystemRenderer));
			if (c is MonoBehaviour b && !Host.building && activeInHierarchy) Host.Wake(b);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T r) return r; return default(T); }
		public Component GetComponent(Type t) { foreach (Component c in components) if (t.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (Component c in components) if (c is T r) l.Add(r);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, l, includeInactive);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> l, bool all)
		{
			foreach (Component c in g.components) if (c is T r) l.Add(r);
			foreach (Transform child in g.transform.children) if (all || child.go.active) Collect(child.go, l, all);
		}

		/// <summary>
		/// The name is compared whole, so a '/' gets no special meaning, whereas Unity treats a
		/// name containing '/' as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.objects) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public override string name { get { return go?.name; } set { if ((object)go != null) go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal override bool Alive { get { return !destroyed && (object)go != null && !go.destroyed; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		// Fix-ups after Instantiate copied this engine component's fields.
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		// Kept as "disabled" so that an object made without its constructor starts enabled.
		internal bool disabled;

		public bool enabled
		{
			get { return !disabled; }
			set { if (disabled != value) return; disabled = !value; Host.EnabledChanged(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// awoken: Awake ran; live: OnEnable ran and OnDisable not since; started: Start ran.
		internal bool awoken, live, started;

		protected MonoBehaviour() { Host.KeepStatics(GetType()); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Host.StartCoroutine(this, methodName, false, null); }
		public Coroutine StartCoroutine(string methodName, object value) { return Host.StartCoroutine(this, methodName, true, value); }
		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, c => c.byName == methodName); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { Host.StopCoroutines(this, null); }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return (object)parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}
		public Quaternion rotation
		{
			get { return (object)parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 wp = position;
			Quaternion wr = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			if (p != null)
			{
				p.children.Add(this);
				if (p.go.prefab && !go.prefab) Host.MarkPrefab(go);
			}
			if (worldPositionStays) { position = wp; rotation = wr; }
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string byName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
