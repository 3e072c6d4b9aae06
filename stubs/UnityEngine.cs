// Stand-in for the Unity engine: only the members that src/ and the host call. Engine.Frame plays the
// frame loop; the host builds each scene through Application.BuildScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		// Copies a GameObject with its components and their field values, as a root object.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject (source.name + "(Clone)");
			foreach (Component component in source.components.Where (c => !(c is Transform))) {
				Component clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			return copy;
		}

		public static void DontDestroyOnLoad (Object target) {
			Engine.kept.Add (target is Component component ? component.gameObject : target);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// A Transform added here, such as a RectTransform, takes the place of the one the object had.
		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			if (component is Transform newTransform) {
				components.Remove (transform);
				transform = newTransform;
			}
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => GetComponents<T> ().FirstOrDefault ();

		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();

		public void SetActive (bool value) {
			active = value;
		}

		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour> ())
				behaviour.Call (methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// 0 before Awake, 1 before Start, 2 once started.
		internal int stage;

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add (coroutine);
			coroutine.Step ();
			return coroutine;
		}

		internal void Call (string method, params object[] args) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wait;

		internal void Step () {
			if (routine.MoveNext ())
				wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
			else
				Engine.routines.Remove (this);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly HashSet<Object> kept = new HashSet<Object> ();
		internal static readonly List<Coroutine> routines = new List<Coroutine> ();
		static readonly string[] steps = { "Awake", "Start", "Update" };

		// For the objects active in the hierarchy: Awake once, Start once before the first Update,
		// Update, then coroutines; a level asked for is loaded at the end of the frame.
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			for (int step = 0; step < steps.Length; step++) {
				foreach (MonoBehaviour behaviour in objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToList ()) {
					if (behaviour.stage == step) {
						behaviour.stage = Math.Min (step + 1, 2);
						behaviour.Call (steps[step]);
					}
				}
			}
			// WaitForSeconds counts scaled time; yield return null resumes on the next frame.
			foreach (Coroutine coroutine in routines.ToArray ())
				if (coroutine.owner.gameObject.activeInHierarchy && (coroutine.wait -= Time.deltaTime) <= 0)
					coroutine.Step ();

			string level = Application.loadingLevel;
			if (level != null) {
				Application.loadingLevel = null;
				objects.RemoveAll (g => !kept.Contains (g));
				routines.RemoveAll (c => !kept.Contains (c.owner.gameObject));
				Console.WriteLine ("[scene] " + level);
				Application.BuildScene (level);
			}
		}
	}

	public static class Application {
		// Set by the host, which builds a scene's objects as its scene file would.
		public static Action<string> BuildScene;
		internal static string loadingLevel;

		public static void LoadLevel (string name) {
			loadingLevel = name;
		}
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	public static class Mathf {
		public static int CeilToInt (float f) => (int)Math.Ceiling (f);
	}

	// Kept as key=value lines in playerprefs.txt in the working directory; a missing key reads 0.
	public static class PlayerPrefs {
		const string file = "playerprefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs => prefs ??= File.Exists (file)
			? File.ReadAllLines (file).Select (line => line.Split ('=')).ToDictionary (pair => pair[0], pair => int.Parse (pair[1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key) => Prefs.GetValueOrDefault (key);

		public static void SetInt (string key, int value) {
			Prefs[key] = value;
			File.WriteAllLines (file, Prefs.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;
		public Transform parent;

		public Transform FindChild (string name) => Engine.objects.Find (g => g.transform.parent == this && g.name == name)?.transform;
	}

	public class RectTransform : Transform { }

	// Placeholder art and sound: a name only.
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
	}

	public class Collider2D : Behaviour { }

	public class AudioSource : Behaviour {
		public bool mute;

		public void PlayOneShot (AudioClip clip) {
			if (!mute)
				Console.WriteLine ("[sound] " + clip.name);
		}
	}

	public struct Quaternion { }

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 right => new Vector2 (1, 0);
		public static Vector2 left => new Vector2 (-1, 0);

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0, 1);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement { }
