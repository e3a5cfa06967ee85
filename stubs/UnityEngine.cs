// Stand-in for the game engine's API (namespace UnityEngine): not the engine, only the members
// that the scripts in src/ call, doing their work on plain .NET. Engine.Step is the one entry the
// engine itself has no counterpart for: it runs one frame, as the engine's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {

		/// <summary>
		/// One frame of dt real seconds: Start before a behaviour's first Update, Update on active,
		/// enabled behaviours, then the coroutines whose wait is over are resumed.
		/// </summary>
		public static void Step (float dt) {
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			MonoBehaviour[] all = GameObject.all.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToArray ();
			MonoBehaviour[] running = all.Where (b => b.isActiveAndEnabled).ToArray ();
			foreach (MonoBehaviour b in running) {
				if (b && !b.started) {
					b.started = true;
					b.Call ("Start", null);
				}
			}
			foreach (MonoBehaviour b in running) {
				if (b && b.isActiveAndEnabled) {
					b.Call ("Update", null);
				}
			}
			// Coroutines resume here on every behaviour, including those on inactive objects,
			// unlike Unity, which stops a GameObject's coroutines when it is deactivated.
			foreach (MonoBehaviour b in all) {
				if (b) {
					b.ResumeCoroutines ();
				}
			}
		}
	}

	public class Object {

		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object exists) {
			return (object)exists != null && !exists.destroyed;
		}

		/// <summary>
		/// Removal here is immediate, unlike Unity, where Destroy takes effect only after the
		/// current frame's Update loop.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj is GameObject go) {
				go.transform.parent = null;
				go.Remove ();
			} else if (obj is Component c) {
				c.gameObject.components.Remove (c);
			}
			obj.destroyed = true;
		}
	}

	public class GameObject : Object {

		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes and no OnEnable or OnDisable is called, unlike Unity, which sends
		/// those when activity changes.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public bool CompareTag (string tag) {
			return this.tag == tag;
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			// Awake is called even when the object is inactive, unlike Unity, which defers Awake
			// until the object is first activated.
			if (c is MonoBehaviour b) {
				b.Call ("Awake", null);
			}
			return c;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>Calls the named method, private ones too, on each behaviour of this object.</summary>
		public void SendMessage (string methodName, object value = null) {
			// A method name that no behaviour has is skipped silently, unlike Unity's SendMessage,
			// which by default logs an error when there is no receiver.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ()) {
				b.Call (methodName, value);
			}
		}

		public static GameObject Find (string name) {
			return all.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return all.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}

		internal void Remove () {
			foreach (Transform child in transform.children.ToArray ()) {
				child.gameObject.Remove ();
			}
			foreach (Component c in components) {
				c.destroyed = true;
			}
			destroyed = true;
			all.Remove (this);
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		/// <summary>This object's components first, then its children's, in order.</summary>
		public T[] GetComponentsInChildren<T> () {
			return gameObject.components.OfType<T> ()
				.Concat (transform.children.SelectMany (c => c.GetComponentsInChildren<T> ())).ToArray ();
		}
	}

	public class Behaviour : Component {

		public bool enabled = true;

		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {

		class Routine {
			public IEnumerator body;
			public string name;
			public float resumeAt;
		}

		internal bool started;
		List<Routine> routines = new List<Routine> ();

		internal object Call (string methodName, object value) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) {
				return null;
			}
			object[] args = m.GetParameters ().Length == 0 ? null : new object[] { value };
			return m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public void StartCoroutine (IEnumerator routine) {
			Begin (routine, null);
		}

		public void StartCoroutine (string methodName) {
			Begin ((IEnumerator)Call (methodName, null), methodName);
		}

		/// <summary>Stops only the coroutines that were started by this name.</summary>
		public void StopCoroutine (string methodName) {
			routines.RemoveAll (r => r.name == methodName);
		}

		void Begin (IEnumerator body, string name) {
			Routine r = new Routine { body = body, name = name };
			if (Advance (r)) {
				routines.Add (r);
			}
		}

		bool Advance (Routine r) {
			if (!r.body.MoveNext ()) {
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = Time.time + (wait == null ? 0f : wait.seconds);
			return true;
		}

		internal void ResumeCoroutines () {
			foreach (Routine r in routines.ToArray ()) {
				if (routines.Contains (r) && Time.time >= r.resumeAt && !Advance (r)) {
					routines.Remove (r);
				}
			}
		}
	}

	public class Transform : Component {

		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		Vector3 worldPosition;
		/// <summary>
		/// This is a plain field, so setting it turns no children, unlike Unity's rotation
		/// property, which turns the children with their parent.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		/// <summary>The world position; children move along with it.</summary>
		public Vector3 position {
			get { return worldPosition; }
			set {
				Vector3 moved = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children) {
					child.position = child.position + moved;
				}
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children [index];
		}

		public void LookAt (Transform target) {
			rotation = Quaternion.LookRotation (target.position - position);
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance (current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Vector4 {

		public float x, y, z, w;

		public Vector4 (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Vector4 operator * (Vector4 a, float d) { return new Vector4 (a.x * d, a.y * d, a.z * d, a.w * d); }
	}

	public struct Quaternion {

		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		/// <summary>Turns +z toward forward, keeping the world's up: a turn about y, then a tilt about x.</summary>
		public static Quaternion LookRotation (Vector3 forward) {
			if (forward.magnitude == 0f) {
				return identity;
			}
			double yaw = Math.Atan2 (forward.x, forward.z) / 2, pitch = -Math.Asin (forward.y / forward.magnitude) / 2;
			float sy = (float)Math.Sin (yaw), cy = (float)Math.Cos (yaw), sp = (float)Math.Sin (pitch), cp = (float)Math.Cos (pitch);
			return new Quaternion (cy * sp, sy * cp, -sy * sp, cy * cp);
		}
	}

	public struct Color {
		public float r, g, b, a;
	}

	public static class Mathf {

		public static float Repeat (float t, float length) {
			return t - (float)Math.Floor (t / length) * length;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float time;
	}

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class PlayerPrefs {

		/// <summary>
		/// Only ints are kept, and only in memory for the process, unlike Unity's PlayerPrefs,
		/// which are saved between runs.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) {
			return ints.TryGetValue (key, out int value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			ints [key] = value;
		}

		public static void DeleteAll () {
			ints.Clear ();
		}
	}

	public static class Debug {

		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public class AudioListener : Behaviour {
		public static bool pause;
		public static float volume = 1f;
	}

	public class Animator : Behaviour {

		Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bools [name] = value;
		}

		public bool GetBool (string name) {
			return bools.TryGetValue (name, out bool value) && value;
		}
	}

	[Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezeAll = 126
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component {
	}

	public class Collision {

		public Collision (GameObject gameObject) {
			this.gameObject = gameObject;
		}

		public GameObject gameObject { get; }
	}

	public class Renderer : Component {
		public Material sharedMaterial;
	}

	public class Material : Object {

		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4> ();
		Dictionary<string, float> floats = new Dictionary<string, float> ();

		public Vector4 GetVector (string name) {
			return vectors.TryGetValue (name, out Vector4 value) ? value : default;
		}

		public void SetVector (string name, Vector4 value) {
			vectors [name] = value;
		}

		public float GetFloat (string name) {
			return floats.TryGetValue (name, out float value) ? value : 0f;
		}

		public void SetFloat (string name, float value) {
			floats [name] = value;
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditModeAttribute : Attribute {
	}

	/// <summary>The device: a vibration is only logged.</summary>
	public static class Handheld {

		public static void Vibrate () {
			Debug.Log ("Handheld: vibrate");
		}
	}

	/// <summary>The editor's renderer: a line is only logged.</summary>
	public static class Gizmos {

		public static void DrawLine (Vector3 from, Vector3 to) {
			Debug.Log ("Gizmos: line " + from + " to " + to);
		}
	}
}
