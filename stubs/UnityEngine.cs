// Stand-in for the Unity 4 engine (UnityEngine): only the members that the game's scripts and the
// example host call. Nothing is rendered, heard or simulated: no physics, contacts come from the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = ((GameObject)original).Copy(null);
			copy.name += "(Clone)";
			// The copy is always activated, unlike in Unity, where a clone keeps the original's
			// active state; only a GameObject can be copied here, while Unity also accepts a
			// component.
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			float at = Time.time + t;
			if (!Engine.doomed.TryGetValue(obj, out float before) || at < before)
				Engine.doomed[obj] = at;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;

		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A message that no component handles is ignored, unlike in Unity, where SendMessage
			// by default logs an error for a missing receiver.
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				b.Call(methodName, value);
		}

		/// <summary>
		/// Only a plain name matches, unlike in Unity, which also accepts a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// An undefined tag gives an empty array here, unlike in Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

		// The hierarchy under this object, with copies of its components' fields.
		internal GameObject Copy(Transform parent)
		{
			var go = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			go.transform.Attach(parent);
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			foreach (var c in components.Where(c => !(c is Transform)))
			{
				var k = c.Copy();
				k.gameObject = go;
				if (k is MonoBehaviour m)
					m.started = false;
				go.components.Add(k);
			}
			foreach (var child in transform.children)
				child.gameObject.Copy(go.transform);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Animation animation => gameObject.animation;
		public AudioSource audio => gameObject.audio;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		/// <summary>
		/// A shallow copy: fields that point at objects inside the copied hierarchy keep pointing
		/// at the originals, unlike in Unity, which redirects them to the clones.
		/// </summary>
		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
		public void StopAllCoroutines() => Engine.waiting.RemoveAll(w => w.owner == this);
		public static void print(object message) => Debug.Log(message);

		internal void Call(string method, object arg = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		internal void Attach(Transform parent)
		{
			up?.children.Remove(this);
			up = parent;
			parent?.children.Add(this);
		}

		public Transform parent
		{
			get => up;
			set
			{
				var p = position;
				var r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => up == null ? localPosition : up.position + up.rotation * localPosition;
			set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
		}

		public Quaternion rotation
		{
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var n in path.Split('/'))
				t = t?.children.Find(c => c.gameObject.name == n);
			return t;
		}

		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
		public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI),
				(float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			double h = degrees * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(p.x, p.y, p.z);
		}
	}

	public struct RaycastHit { }

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static void LoadLevel(int index) => Engine.nextLevel = index;
		public static void LoadLevel(string name) => LoadLevel(Engine.levels.FindIndex(l => l.name == name));
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

		public static void Quit()
		{
			Engine.quit = true;
			Debug.Log("Quit");
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		/// <summary>
		/// Values live only in memory and Engine.Begin clears them, unlike in Unity, which keeps
		/// them between runs.
		/// </summary>
		public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.output.WriteLine(message);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int seed { set => random = new System.Random(value); }
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AudioClip { }

	public class AudioSource : Behaviour
	{
		bool playing;
		/// <summary>
		/// With no clips, a sound that has been played stays playing until Stop, unlike in Unity,
		/// where it ends with its clip.
		/// </summary>
		public bool isPlaying => playing && enabled;
		public void Play() => playing |= enabled;
		public void PlayOneShot(AudioClip clip) => Play();
		public void Stop() => playing = false;
	}

	public enum WrapMode { Once, Loop, ClampForever }
	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationState
	{
		public WrapMode wrapMode;
		public int layer;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public string playing;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clip] => states.TryGetValue(clip, out var s) ? s : states[clip] = new AnimationState();
		public void Play(string clip, PlayMode mode = PlayMode.StopSameLayer) => playing = clip;
		public void CrossFade(string clip) => playing = clip;

		internal override Component Copy()
		{
			var a = (Animation)base.Copy();
			a.states = new Dictionary<string, AnimationState>();
			return a;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		/// <summary>
		/// Any active object with a collider counts when its position is within the radius,
		/// triggers included; Unity tests the collider's bounds instead.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.objects
			.Where(o => o.activeInHierarchy && Vector3.Distance(o.transform.position, position) <= radius)
			.Select(o => o.collider).Where(c => c != null).ToArray();
	}

	// The host's side of the engine, not engine API: the levels, the frames, the input and the contacts.
	public static class Engine
	{
		public static TextWriter output = Console.Out;
		public static bool quit;
		public static KeyCode? keyDown;
		internal static List<(string name, Action layOut)> levels = new List<(string, Action)>();
		internal static int? nextLevel;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<Object, float> doomed = new Dictionary<Object, float>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> waiting = new List<(MonoBehaviour, IEnumerator, float)>();

		// Starts a new run: all state cleared, the first level laid out.
		public static void Begin(TextWriter writer, params (string name, Action layOut)[] levelList)
		{
			output = writer;
			levels = levelList.ToList();
			quit = false;
			Time.time = 0;
			Time.timeScale = 1;
			PlayerPrefs.values.Clear();
			Application.LoadLevel(0);
			SwitchLevel();
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (var b in live.Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in live.Where(b => b && b.enabled && b.gameObject.activeInHierarchy))
				b.Call("Update");
			foreach (var w in waiting.ToList().Where(w => w.at <= Time.time))
			{
				if (waiting.Remove(w) && w.owner && w.owner.gameObject.activeInHierarchy)
					Step(w.owner, w.routine);
			}
			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
			{
				doomed.Remove(d.Key);
				Kill(d.Key);
			}
			Input.touches = new Touch[0];
			keyDown = null;
			SwitchLevel();
		}

		// Each object gets OnTriggerEnter with the other's collider, or OnCollisionEnter when neither is a trigger.
		public static void Contact(GameObject a, GameObject b)
		{
			if (!a.collider || !b.collider)
				return;
			bool trigger = a.collider.isTrigger || b.collider.isTrigger;
			a.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b.collider : new Collision { gameObject = b });
			b.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a.collider : new Collision { gameObject = a });
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				waiting.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		static void Kill(Object o)
		{
			o.destroyed = true;
			if (o is Component c)
				c.gameObject.components.Remove(c);
			if (o is GameObject go)
			{
				go.transform.Attach(null);
				foreach (var k in go.components)
					k.destroyed = true;
				foreach (var child in go.transform.children.ToList())
					Kill(child.gameObject);
				objects.Remove(go);
			}
		}

		static void SwitchLevel()
		{
			if (!(nextLevel is int i))
				return;
			nextLevel = null;
			foreach (var o in objects.ToList())
				Kill(o);
			doomed.Clear();
			waiting.Clear();
			Application.loadedLevel = i;
			levels[i].layOut();
		}
	}
}
