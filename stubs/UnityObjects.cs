// Stand-in for the Unity engine's object model: objects, components, transforms and the life of a
// MonoBehaviour (Awake, OnEnable, Start, Update, coroutines). Frames are stepped by the host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool keepOnLoad;
		public virtual string name { get; set; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : (!IsNull(b) && ReferenceEquals(a, b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// A plain reference check, so a destroyed object is not Equals(null) here, unlike Unity,
		/// where Equals treats it as null just as == does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// The rotation argument is ignored, unlike Unity, which gives the copy that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			GameObject copy = source.prefab != null ? Prefabs.Build(source.prefab, source.name) : Prefabs.Clone(source);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.Wake();
			if (original is Component) return copy.GetComponent(original.GetType());
			return copy;
		}
		public static Object Instantiate(Object original) { return Instantiate(original, Vector3.zero, Quaternion.identity); }

		/// <summary>
		/// Destroys at once and calls no OnDisable or OnDestroy, unlike Unity, which calls them and
		/// destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject) ((GameObject)obj).DestroyTree();
			else if (obj is Component && !(obj is Transform)) {
				Component c = (Component)obj;
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
			go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool building;
		internal string prefab;
		public readonly RectTransform transform;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform, unlike Unity, where only UI objects have one and
			// the rest have a plain Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}
		internal GameObject(string name, bool asset) : this(name) { if (asset) Engine.objects.Remove(this); }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Wake();
			else {
				foreach (Coroutine co in Engine.coroutines) if (!co.owner.gameObject.activeInHierarchy) co.done = true;
				// Turning off lets OnEnable run again later but calls no OnDisable, unlike Unity.
				foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true)) b.onEnabled = false;
			}
		}

		public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => c is T); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			if (!includeInactive && !activeInHierarchy) return found.ToArray();
			foreach (Component c in components) if (c is T) found.Add((T)(object)c);
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			return found.ToArray();
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!building) {
				Prefabs.FillFields(c, 0);
				Wake();
			}
			return c;
		}

		/// <summary>Awake for each component not yet awake, then OnEnable each time the object becomes active in the scene.</summary>
		internal void Wake()
		{
			if (building || destroyed || !activeInHierarchy || !Engine.objects.Contains(this)) return;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				if (!b.awoken) {
					b.awoken = true;
					Engine.Call(c, "Awake");
				}
				if (!b.onEnabled && b.enabled) {
					b.onEnabled = true;
					Engine.Call(c, "OnEnable");
				}
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Wake();
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(co);
			co.Resume();
			return co;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines) if (co.owner == this) co.done = true;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles = Vector3.zero;

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		/// <summary>
		/// World position and scale are kept as in Unity, but localEulerAngles is left unchanged,
		/// so the world rotation can change, which Unity would keep.
		/// </summary>
		public void SetParent(Transform value)
		{
			Vector3 world = position, scale = lossyScale;
			if (parentT != null) parentT.children.Remove(this);
			parentT = value;
			if (value != null) value.children.Add(this);
			position = world;
			Vector3 ps = value == null ? Vector3.one : value.lossyScale;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			gameObject.Wake();
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 lossyScale
		{
			get {
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				return new Vector3(ps.x * localScale.x, ps.y * localScale.y, ps.z * localScale.z);
			}
		}
		/// <summary>
		/// Parent rotation is not applied here, only parent position and scale, unlike Unity.
		/// </summary>
		public Vector3 position
		{
			get {
				if (parentT == null) return localPosition;
				Vector3 ps = parentT.lossyScale;
				return parentT.position + new Vector3(ps.x * localPosition.x, ps.y * localPosition.y, ps.z * localPosition.z);
			}
			set {
				if (parentT == null) { localPosition = value; return; }
				Vector3 ps = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3(Div(d.x, ps.x), Div(d.y, ps.y), Div(d.z, ps.z));
			}
		}
		/// <summary>
		/// Adds angles axis by axis, while Unity composes rotations; this matches Unity for turns
		/// about a single axis, but not in general.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return parentT == null ? localEulerAngles : parentT.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentT == null ? value : value - parentT.eulerAngles; }
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Matches direct children by name only; Unity's Find also takes paths such as "a/b".
		/// </summary>
		public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A scene load; the stand-in loads at once, so it is always done.</summary>
	public class AsyncOperation : YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;

		internal bool Ready { get { return Time.frameCount >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done); } }

		internal void Resume()
		{
			if (!routine.MoveNext()) { done = true; return; }
			object y = routine.Current;
			resumeFrame = Time.frameCount + 1;
			resumeTime = 0;
			waitFor = null;
			if (y is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)y).seconds - 1e-4f;
			else if (y is Coroutine) waitFor = (Coroutine)y;
			else if (y is IEnumerator) waitFor = owner.StartCoroutine((IEnumerator)y);
		}
	}

	/// <summary>
	/// The host side of the stand-in, beyond Unity's own API: the example and the tests step frames,
	/// hear of scene loads and reset the engine through it.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;

		/// <summary>Called with the scene's name after the old scene's objects are cleared.</summary>
		public static Action<string> LoadScene;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		internal static MethodInfo Find(Type type, string method, int args)
		{
			string key = type.FullName + "." + method + "/" + args;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args);
				methods[key] = m;
			}
			return m;
		}

		internal static void Call(Component c, string method)
		{
			MethodInfo m = Find(c.GetType(), method, 0);
			if (m == null) return;
			object r = m.Invoke(c, null);
			if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
		}

		/// <summary>Sends a message with one string argument to every live object that has the method.</summary>
		public static void SendMessage(string method, string arg)
		{
			foreach (MonoBehaviour b in Behaviours()) {
				MethodInfo m = Find(b.GetType(), method, 1);
				if (m != null) m.Invoke(b, new object[] { arg });
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			// Newer objects first, as Unity tends to run them.
			return objects.ToArray().Reverse().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray());
		}

		/// <summary>Runs one frame: Start, Update, then the coroutines, then a requested scene load.</summary>
		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy || !b.started) continue;
				Call(b, "Update");
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.Ready) co.Resume();
			}
			coroutines.RemoveAll(co => co.done);
			Input.EndFrame();
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject o in objects.ToArray()) if (!o.keepOnLoad && o.transform.parent == null) o.DestroyTree();
				Application.loadedLevelName = scene;
				if (LoadScene != null) LoadScene(scene);
			}
		}

		/// <summary>Steps frames for the given seconds of game time.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 30)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Step(deltaTime);
		}

		internal static void RequestScene(string scene) { pendingScene = scene; }

		/// <summary>Clears all engine state: objects, coroutines, prefs, time, input, scene.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray()) o.DestroyTree();
			objects.Clear();
			coroutines.Clear();
			pendingScene = null;
			LoadScene = null;
			PlayerPrefs.DeleteAll();
			Time.frameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.EndFrame();
			Input.touches.Clear();
			Application.loadedLevelName = "";
			Application.quitCalled = false;
		}
	}
}
