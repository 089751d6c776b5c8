// Stand-in for the Unity engine's services as the game's scripts use them: time, screen, camera,
// input, 2D raycasts, prefs, scene loading, Resources (prefab text files and blank art), audio,
// particles and animations (no rendering), and the Android activity with its billing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed in this stub; Unity reports the actual screen or window size.
		/// </summary>
		public static int width = 1136;
		public static int height = 640;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>
		/// This stub takes the camera of the first active object that has one and ignores tags;
		/// Unity's Camera.main returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		/// <summary>The stand-in maps a screen point to the same world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape, Home, Space, Return }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
		public float deltaTime;
	}

	/// <summary>Input as set by the host for the next frame; cleared after each frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		internal static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static void Click(Vector3 position) { mousePosition = position; buttonsDown.Add(0); }
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void AddTouch(Touch touch) { touches.Add(touch); }
		internal static void EndFrame() { buttonsDown.Clear(); keysDown.Clear(); touches.Clear(); }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		/// <summary>Hits the active collider whose box holds the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			// This stub ignores direction, distance and layerMask and only tests whether origin
			// lies inside an axis-aligned box scaled by lossyScale; Unity casts a ray along
			// direction, limited by distance and filtered by layerMask.
			foreach (GameObject o in Engine.Objects.Reverse()) {
				BoxCollider2D box = o.GetComponent<BoxCollider2D>();
				if (box == null || !box.enabled || !o.activeInHierarchy) continue;
				Vector3 p = o.transform.position, s = o.transform.lossyScale;
				if (Math.Abs(origin.x - p.x) <= Math.Abs(box.size.x * s.x) / 2 && Math.Abs(origin.y - p.y) <= Math.Abs(box.size.y * s.y) / 2)
					return new RaycastHit2D { collider = box };
			}
			return new RaycastHit2D();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Prefs kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Save does nothing here; Unity writes the prefs to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static bool quitCalled;
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestScene(name); return new AsyncOperation(); }
		/// <summary>
		/// Unity's Quit closes the application; this stub only sets quitCalled and logs the call.
		/// </summary>
		public static void Quit() { quitCalled = true; Debug.Log("Application.Quit"); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// PlayOneShot has an empty body here; Unity plays the given clip once.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public static class Resources
	{
		/// <summary>The Resources folder beside the built assemblies.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static Object Load(string path, Type type)
		{
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(TextAsset)) {
				string dir = Path.Combine(root, Path.GetDirectoryName(path));
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, last + ".*").FirstOrDefault(f => !f.EndsWith(".prefab")) : null;
				return file == null ? null : new TextAsset { name = last, text = File.ReadAllText(file) };
			}
			if (type == typeof(Sprite) || type == typeof(Texture) || type == typeof(AudioClip)) {
				// Sprite, Texture and AudioClip loads give a new blank object named after the
				// path's last part, even when no such asset exists; Unity returns null for a
				// missing asset.
				Object art = (Object)Activator.CreateInstance(type);
				art.name = last;
				return art;
			}
			if (type == typeof(SpriteRenderer) && !File.Exists(Path.Combine(root, path + ".prefab"))) {
				GameObject blank = new GameObject(last, true);
				blank.AddComponent<SpriteRenderer>().sprite = new Sprite { name = last };
				return blank.GetComponent<SpriteRenderer>();
			}
			GameObject prefab;
			if (!prefabs.TryGetValue(path, out prefab)) {
				string file = Path.Combine(root, path + ".prefab");
				if (!File.Exists(file)) return null;
				prefab = new GameObject(last, true) { prefab = File.ReadAllText(file) };
				prefabs[path] = prefab;
			}
			// Asking for a component type builds a fresh object from the prefab text on each call,
			// whereas Unity returns the component on the loaded prefab asset itself.
			return type == typeof(GameObject) || type == typeof(Object) ? prefab : Prefabs.Build(prefab.prefab, last, true).GetComponent(type);
		}
	}

	/// <summary>
	/// Builds objects from a prefab file: line 1 names the root's components, each next line a child
	/// "name: Comp Comp" (a name may be a path a/b). Public fields still null get blank placeholders.
	/// </summary>
	internal static class Prefabs
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static Type Resolve(string typeName)
		{
			Type t;
			if (!types.TryGetValue(typeName, out t)) {
				t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
					.FirstOrDefault(x => x.Name == typeName && typeof(Component).IsAssignableFrom(x));
				if (t == null) throw new InvalidOperationException("prefab names unknown component " + typeName);
				types[typeName] = t;
			}
			return t;
		}

		internal static GameObject Build(string description, string name, bool asset = false)
		{
			string[] lines = description.Replace("\r", "").Split('\n').Where(l => l.Trim().Length > 0).ToArray();
			GameObject root = new GameObject(name, asset);
			root.building = true;
			List<GameObject> made = new List<GameObject> { root };
			foreach (string c in lines.Length > 0 ? lines[0].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0]) root.AddComponent(Resolve(c));
			foreach (string line in lines.Skip(1)) {
				int colon = line.IndexOf(':');
				Transform parent = root.transform;
				GameObject child = null;
				foreach (string part in line.Substring(0, colon).Trim().Split('/')) {
					Transform existing = parent.Find(part);
					child = existing != null ? existing.gameObject : new GameObject(part, asset);
					child.building = true;
					if (existing == null) { child.transform.SetParent(parent); made.Add(child); }
					parent = child.transform;
				}
				foreach (string c in line.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
					if (c == "inactive") child.active = false;
					else child.AddComponent(Resolve(c));
				}
			}
			foreach (GameObject o in made) foreach (Component c in o.components.ToArray()) FillFields(c, 0);
			foreach (GameObject o in made) o.building = false;
			return root;
		}

		internal static GameObject Clone(GameObject source)
		{
			GameObject copy = new GameObject(source.name);
			copy.building = true;
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(x => !(x is Transform))) {
				Component n = copy.AddComponent(c.GetType());
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.DeclaringType != typeof(Object) && f.DeclaringType != typeof(Component)))
					f.SetValue(n, f.GetValue(c));
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject).transform.SetParent(copy.transform);
			copy.building = false;
			return copy;
		}

		static bool Fillable(Type t) { return t == typeof(GameObject) || t == typeof(Sprite) || typeof(Component).IsAssignableFrom(t); }

		internal static void FillFields(Component c, int depth)
		{
			if (depth > 2) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.IsDefined(typeof(HideInInspector)) || f.IsInitOnly || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray && Fillable(t.GetElementType())) {
					Array items = Array.CreateInstance(t.GetElementType(), 10);
					for (int i = 0; i < 10; i++) items.SetValue(Placeholder(c, f.Name + "_" + i, t.GetElementType(), depth), i);
					f.SetValue(c, items);
				} else if (Fillable(t)) {
					f.SetValue(c, Placeholder(c, f.Name, t, depth));
				}
			}
		}

		static object Placeholder(Component owner, string name, Type type, int depth)
		{
			if (type == typeof(Sprite)) return new Sprite { name = name };
			Transform existing = owner.transform.Find(name);
			GameObject child = existing != null ? existing.gameObject : new GameObject(name, !Engine.objects.Contains(owner.gameObject));
			if (existing == null) {
				child.building = owner.gameObject.building;
				child.transform.SetParent(owner.transform);
			}
			if (type == typeof(GameObject)) return child;
			Component found = child.GetComponent(type);
			if (found != null) return found;
			bool wasBuilding = child.building;
			child.building = true;
			Component added = child.AddComponent(type);
			FillFields(added, depth + 1);
			child.building = wasBuilding;
			return added;
		}
	}

	public class AndroidJavaObject
	{
		/// <summary>The game's Android activity: prints each call; billing answers unpaid.</summary>
		public void Call(string method, params object[] args)
		{
			Debug.Log("activity." + method + "(" + string.Join(", ", args) + ")");
			if (method == "pay") Engine.SendMessage("payFail", (string)args[0]);
			else if (method == "quitGameRequest") Engine.SendMessage("QuitGame", "true");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		/// <summary>
		/// Gives a new object whatever fieldName is; Unity reads the named static Java field.
		/// </summary>
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
	}
}
