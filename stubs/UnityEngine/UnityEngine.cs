// Stand-in for the Unity engine, which cannot run here: the members that the game's scripts call,
// and the host's own work (scene loading, the frame step, trigger messages, Invoke timers, delayed
// Destroy) done plainly in Engine. No rendering, no sound, no real physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only null tests false here, and only null equals null; in Unity a destroyed object also
		/// tests false and equals null.
		/// </summary>
		public static implicit operator bool (Object o) => o is not null;
		public static bool operator == (Object a, Object b) => ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !ReferenceEquals (a, b);

		/// <summary>
		/// The rotation is ignored; Unity applies it to the copy.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = original.Clone (null);
			copy.transform.position = position;
			return copy;
		}

		public static void Destroy (GameObject obj, float t = 0) => Engine.doomed.Add ((obj, Time.time + t));

		public static T[] FindObjectsOfType<T> () => Engine.Everything ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.roots.Add (transform);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => active = value;

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public static GameObject Find (string name) => Engine.Everything ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);

		internal GameObject Clone (Transform parent)
		{
			var copy = new GameObject (name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copy.transform.localScale = transform.localScale;
			copy.components.AddRange (components.Skip (1).Select (c => c.CopyTo (copy)));
			foreach (var child in transform.children)
				child.gameObject.Clone (copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal Component CopyTo (GameObject owner)
		{
			var c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			if (c is MonoBehaviour script)
				script.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke (string methodName, float time) => InvokeRepeating (methodName, time, 0);

		public void InvokeRepeating (string methodName, float time, float repeatRate) => Engine.timers.Add ((this, methodName, Time.time + time, repeatRate));

		public void CancelInvoke (string methodName) => Engine.timers.RemoveAll (t => t.target == this && t.method == methodName);

		public static void print (object message) => Console.Error.WriteLine (message);
	}

	public class Transform : Component
	{
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3 (1, 1, 1);
		/// <summary>
		/// A plain settable value here, independent of localEulerAngles; in Unity it follows the
		/// rotation.
		/// </summary>
		public Vector3 up { get; set; } = new Vector3 (0, 1, 0);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 position {
			// The world position here is the local position plus the parent's, without the
			// parent's rotation or scale, which Unity applies.
			get => localPosition + (parentTransform?.position ?? Vector3.zero);
			set => localPosition = value - (parentTransform?.position ?? Vector3.zero);
		}

		/// <summary>
		/// Setting it keeps the world position, as Unity does.
		/// </summary>
		public Transform parent {
			get => parentTransform;
			set {
				var world = position;
				Siblings.Remove (this);
				parentTransform = value;
				Siblings.Add (this);
				position = world;
			}
		}

		internal List<Transform> Siblings => parentTransform?.children ?? Engine.roots;
		public int childCount => children.Count;

		public Transform GetChild (int index) => children [index];

		public void SetSiblingIndex (int index)
		{
			Siblings.Remove (this);
			Siblings.Insert (index, this);
		}

		public void SetAsFirstSibling () => SetSiblingIndex (0);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color (1, 1, 1, 1);
	}

	public class TrailRenderer : Renderer
	{
		public Color startColor, endColor;
	}

	public class ParticleSystem : Component
	{
		public Color startColor;
		public bool isPlaying;

		public void Play () => isPlaying = true;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play () => isPlaying = true;
	}

	public class Animator : Behaviour
	{
		/// <summary>The last trigger set: the stand-in plays no animation.</summary>
		public string trigger;

		public void SetTrigger (string name) => trigger = name;
	}

	public class Collider2D : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera> ().FirstOrDefault (c => c.tag == "MainCamera");

		/// <summary>
		/// A portrait screen of 1080 x 1920 pixels and an orthographic size of 5: 192 pixels a unit.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 position) => transform.position + new Vector3 ((position.x - 540) / 192, (position.y - 960) / 192, position.z);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 ();

		public Vector3 normalized {
			get {
				float length = MathF.Sqrt (x * x + y * y + z * z);
				return length > 1e-5f ? this * (1 / length) : zero;
			}
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp (t, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		/// <summary>
		/// Exact comparison here; Unity's Vector3 equality allows a tiny difference.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion ();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static bool operator == (Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator != (Color x, Color y) => !(x == y);
	}

	public static class Mathf
	{
		public static float Sin (float f) => MathF.Sin (f);
		public static float Cos (float f) => MathF.Cos (f);
		public static float Tan (float f) => MathF.Tan (f);
		/// <summary>
		/// Math.Clamp throws when min exceeds max; Unity's Clamp does not.
		/// </summary>
		public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		public static int Range (int min, int max) => generator.Next (min, max);
	}

	public static class Time
	{
		public static float deltaTime, smoothDeltaTime, timeScale = 1, timeSinceLevelLoad, time;
	}

	public static class Input
	{
		/// <summary>Set by the host: the finger is on the screen; it touched down this frame.</summary>
		public static bool held, pressed;
		public static Vector3 mousePosition;

		/// <summary>
		/// The button number is ignored here, unlike Unity, which tells the buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => pressed;
		public static bool GetMouseButton (int button) => held;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process, and only ints exist; Unity keeps them
		/// across runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) => ints.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => ints [key] = value;
	}

	/// <summary>
	/// The host's part: the scene's root objects, loading a scene through the builder the host
	/// registers, and the frame step.
	/// </summary>
	public static class Engine
	{
		public static List<Transform> roots = new List<Transform> ();
		public static string[] sceneNames;
		public static Action<int> buildScene;
		internal static int active, pending = -1;
		internal static List<(MonoBehaviour target, string method, float due, float repeat)> timers = new ();
		internal static List<(GameObject obj, float due)> doomed = new ();
		static HashSet<(Collider2D, Collider2D)> touching = new ();

		internal static List<GameObject> Everything ()
		{
			var all = new List<GameObject> ();
			void Add (Transform t)
			{
				all.Add (t.gameObject);
				t.children.ForEach (Add);
			}
			roots.ForEach (Add);
			return all;
		}

		public static void Load (int index)
		{
			roots.Clear ();
			timers.Clear ();
			doomed.Clear ();
			touching.Clear ();
			active = index;
			pending = -1;
			Time.timeSinceLevelLoad = 0;
			buildScene (index);
		}

		/// <summary>
		/// One frame: a pending scene load, Start once, Update, trigger messages, LateUpdate, due
		/// Invoke timers (also on inactive objects) and due Destroys, all in scaled time.
		/// </summary>
		public static void Frame (float seconds)
		{
			if (pending >= 0)
				Load (pending);
			// smoothDeltaTime is just deltaTime here; Unity smooths it.
			Time.deltaTime = Time.smoothDeltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			var scripts = Object.FindObjectsOfType<MonoBehaviour> ();
			foreach (var s in scripts.Where (s => !s.started && Live (s))) {
				s.started = true;
				Call (s, "Start");
			}
			Send (scripts, "Update");
			var colliders = Object.FindObjectsOfType<Collider2D> ().Where (c => c.enabled).ToArray ();
			var now = new HashSet<(Collider2D, Collider2D)> ();
			foreach (var a in colliders)
				foreach (var b in colliders)
					if (a != b && Overlap (a.transform, b.transform) && now.Add ((a, b)) && !touching.Contains ((a, b)))
						Send (a.gameObject.components.OfType<MonoBehaviour> ().ToArray (), "OnTriggerEnter2D", b);
			touching = now;
			Send (scripts, "LateUpdate");
			foreach (var t in timers.Where (t => t.due <= Time.time).ToList ()) {
				if (!timers.Remove (t))
					continue;
				if (t.repeat > 0)
					timers.Add ((t.target, t.method, t.due + t.repeat, t.repeat));
				Call (t.target, t.method);
			}
			foreach (var d in doomed.Where (d => d.due <= Time.time).ToList ()) {
				doomed.Remove (d);
				d.obj.transform.Siblings.Remove (d.obj.transform);
			}
			Input.pressed = false;
		}

		static bool Live (MonoBehaviour s) => s.enabled && s.gameObject.activeInHierarchy;

		static void Send (MonoBehaviour[] scripts, string message, params object[] args)
		{
			foreach (var s in scripts.Where (s => s.started && Live (s)))
				Call (s, message, args);
		}

		static void Call (MonoBehaviour target, string method, params object[] args) => target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);

		static bool Overlap (Transform a, Transform b)
		{
			var d = a.position - b.position;
			// Boxes sized by each object's own scale, ignoring parents' scale, rotation and
			// collider shape, unlike Unity's physics.
			return Math.Abs (d.x) * 2 < Math.Abs (a.localScale.x) + Math.Abs (b.localScale.x) && Math.Abs (d.y) * 2 < Math.Abs (a.localScale.y) + Math.Abs (b.localScale.y);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Color color = new Color (1, 1, 1, 1);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene () => new Scene { name = Engine.sceneNames [Engine.active], buildIndex = Engine.active };

		public static void LoadScene (int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject;

		public EventSystem () => current = this;
	}
}
