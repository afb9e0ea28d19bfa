// Stand-in for the Unity engine, which is not rebuilt here: only the members the scripts call, enough
// to run them. SceneRunner is the engine's frame loop: Awake, Start, Update, Invoke and OnDestroy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Removes the object at once and leaves its children in the scene; Unity destroys at the
		/// end of the frame and takes the children with it. A component passed in is ignored here,
		/// but Unity would remove it.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj is GameObject go) {
				SceneRunner.objects.Remove (go);
				SceneRunner.behaviours.Where (b => b.gameObject == go && b.started).ToList ().ForEach (b => SceneRunner.Call (b, "OnDestroy"));
				SceneRunner.behaviours.RemoveAll (b => b.gameObject == go);
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;
		List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			SceneRunner.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag: no OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		/// <summary>
		/// Awake is put off to the next SceneRunner.Frame, whereas Unity calls it inside
		/// AddComponent when the object is active.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour behaviour) {
				SceneRunner.behaviours.Add (behaviour);
			}
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInParent<T> () where T : Component {
			return GetComponent<T> () ?? transform.parent?.gameObject.GetComponentInParent<T> ();
		}

		public T GetComponentInChildren<T> () where T : Component {
			return GetComponent<T> () ?? transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		/// <summary>
		/// A tag that no object has gives null, as in Unity, but a tag that is not defined also
		/// gives null here, whereas Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return SceneRunner.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke (string methodName, float time) {
			SceneRunner.invokes.Add ((SceneRunner.now + time, this, methodName));
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		/// <summary>The way the transform faces, set by LookAt.</summary>
		public Vector3 forward = new Vector3 (0, 0, 1);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public void LookAt (Transform target) {
			// Only forward changes, not a full rotation as in Unity: an arrow at the origin that
			// looks at (-20, 0, 0) faces (-1, 0, 0).
			Vector3 way = target.position - position;
			if (way.magnitude > 0) {
				forward = way * (1 / way.magnitude);
			}
		}
	}

	/// <summary>
	/// The generated == compares exactly, while Unity's Vector3 == also counts nearly equal vectors
	/// as equal. MyWayPoint still arrives because MoveTowards returns the target itself on the last
	/// step.
	/// </summary>
	public record struct Vector3 (float x, float y, float z) {
		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 way = target - current;
			float distance = way.magnitude;
			return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Collider : Component {
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Animator : Component {
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool (string name) {
			return bools.GetValueOrDefault (name);
		}
	}

	public class AudioSource : Component {
		/// <summary>
		/// Plays nothing.
		/// </summary>
		public void Play () {
		}
	}

	public class Sprite : Object {
	}

	public static class Time {
		/// <summary>Kept across scene loads, as in the engine.</summary>
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("Error: " + message);
		}
	}

	public static class Application {
		/// <summary>The scene is loaded at the start of the next frame, as the engine does.</summary>
		public static void LoadLevel (string name) {
			Services.Say ("Application.LoadLevel " + name);
			SceneRunner.pendingScene = name;
		}

		public static void OpenURL (string url) {
			Services.Say ("Application.OpenURL " + url);
		}
	}

	/// <summary>
	/// Kept in a small file so progress outlives a run; PLAYERPREFS_FILE names another file.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> values;

		static string file {
			get {
				return Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE")
					?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".garbage-truck-playerprefs");
			}
		}

		static Dictionary<string, int> all {
			get {
				return values ??= File.Exists (file)
					? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1]))
					: new Dictionary<string, int> ();
			}
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return all.GetValueOrDefault (key, defaultValue);
		}

		public static void SetInt (string key, int value) {
			all[key] = value;
		}

		public static void Save () {
			File.WriteAllLines (file, all.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll () {
			values = new Dictionary<string, int> ();
			File.Delete (file);
		}
	}

	/// <summary>
	/// The engine's frame loop. Each frame: Awake, then Start, for every behaviour on an active
	/// object that has not started; Update for the started ones on active objects; then every
	/// Invoke that has come due. Invoke counts scaled time and fires even on a switched-off object.
	/// </summary>
	public static class SceneRunner {
		public const float frame = 0.02f;
		public static List<GameObject> objects = new List<GameObject> ();
		public static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<(double due, MonoBehaviour behaviour, string method)> invokes = new List<(double, MonoBehaviour, string)> ();
		internal static double now;
		internal static string pendingScene;
		/// <summary>Lays out the scene that Application.LoadLevel asked for.</summary>
		public static Action<string> loadScene;

		/// <summary>Unloads the scene: destroys each object, then drops the pending invokes.</summary>
		public static void Reset () {
			objects.ToList ().ForEach (Object.Destroy);
			invokes.Clear ();
			pendingScene = null;
		}

		public static void Frame () {
			if (pendingScene != null) {
				string scene = pendingScene;
				Reset ();
				loadScene?.Invoke (scene);
			}
			Time.deltaTime = frame * Time.timeScale;
			now += Time.deltaTime;
			List<MonoBehaviour> starting = behaviours.Where (b => !b.started && b.gameObject.activeInHierarchy).ToList ();
			starting.ForEach (b => Call (b, "Awake"));
			foreach (MonoBehaviour b in starting) {
				b.started = true;
				Call (b, "Start");
			}
			behaviours.Where (b => b.started && b.gameObject.activeInHierarchy).ToList ().ForEach (b => Call (b, "Update"));
			for (;;) {
				var due = invokes.Where (i => i.due <= now + 1e-6).OrderBy (i => i.due).FirstOrDefault ();
				if (due.method == null) {
					break;
				}
				invokes.Remove (due);
				Call (due.behaviour, due.method);
			}
		}

		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round (seconds / frame); i++) {
				Frame ();
			}
		}

		internal static void Call (MonoBehaviour behaviour, string method) {
			behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (behaviour, null);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}
}
