// Stand-in for the Unity engine (UnityEngine), which these machines do not have: objects and
// components, the lifecycle and messages by name, coroutines, frames stepped by the host
// (Engine.Step), a little physics (gravity, velocity, standing on the ground, box raycasts), input,
// screen and PlayerPrefs. Nothing is drawn and contacts are not detected: the host reports them.
// Only what src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	// Not Unity: the host's and the tests' handle on the engine.
	public static class Engine {
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<GameObject, double>> destroying = new List<KeyValuePair<GameObject, double>>();
		internal static double now;
		internal static int frame;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Starts from no objects.
		public static void Reset() {
			roots.Clear(); coroutines.Clear(); destroying.Clear();
			now = 0; frame = 0; Time.timeScale = 1f;
			Input.mouseDown = false; Input.keys.Clear();
		}

		// One frame of the given game time: physics, Start, Update, coroutines, then destruction.
		public static void Step(float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			List<Component> all = Live().SelectMany(g => g.components.ToList()).ToList();
			List<Collider> ground = all.OfType<Collider>().Where(c => c.enabled && !c.isTrigger && c.rigidbody == null).ToList();
			foreach (Rigidbody body in all.OfType<Rigidbody>()) {
				if (body.useGravity) body.velocity += Physics.gravity * Time.deltaTime;
				body.transform.localPosition += body.velocity * Time.deltaTime;
				if (body.velocity.y < 0) Physics.Stand(body, ground);
			}
			foreach (MonoBehaviour m in all.OfType<MonoBehaviour>()) {
				if (!m.started && m.Running()) { m.started = true; Call(m, "Start", null, false); }
			}
			foreach (MonoBehaviour m in all.OfType<MonoBehaviour>()) {
				if (m.started && m.Running()) Call(m, "Update", null, false);
			}
			foreach (Coroutine c in coroutines.ToList()) {
				if (!c.done && c.frame < frame && now >= c.until) c.Next();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var d in destroying.Where(d => d.Value <= now).ToList()) {
				destroying.Remove(d);
				foreach (GameObject g in Tree(d.Key)) g.destroyed = true;
				d.Key.transform.parent = null;
			}
		}

		// The active objects, parents before children.
		public static List<GameObject> Live() {
			return roots.ToList().SelectMany(Tree).Where(g => g.activeInHierarchy).ToList();
		}

		public static string Path(GameObject g) {
			Transform up = g.transform.parent;
			return up == null ? g.name : Path(up.gameObject) + "/" + g.name;
		}

		internal static IEnumerable<GameObject> Tree(GameObject g) {
			yield return g;
			foreach (Transform child in g.transform.children.ToList()) {
				foreach (GameObject d in Tree(child.gameObject)) yield return d;
			}
		}

		// Wakes what has become active (Awake once, OnEnable each time) and stops what has not.
		internal static void Refresh(GameObject g) {
			bool active = g.activeInHierarchy;
			if (active != g.live) {
				g.live = active;
				if (active) {
					foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) m.Wake();
				} else {
					// Going inactive only ends coroutines here; no OnDisable is sent, whereas
					// Unity calls OnDisable on each enabled script of an object that is
					// deactivated.
					foreach (Coroutine c in coroutines.Where(c => c.owner.gameObject == g)) c.done = true;
				}
			}
			foreach (Transform child in g.transform.children.ToList()) Refresh(child.gameObject);
		}

		// Calls a message as Unity does: from the runtime type up, private ones too, by name and count of values.
		internal static bool Call(Component c, string name, object value, bool hasValue) {
			MethodInfo m = Find(c.GetType(), name, hasValue);
			if (m == null) return false;
			try {
				object r = m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
				if (r is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name, bool hasValue) {
			string key = type.FullName + "." + name + hasValue;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				var named = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name);
				found = (hasValue ? named.FirstOrDefault(m => m.GetParameters().Length == 1) : null)
					?? named.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			return methods[key] = found;
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only this conversion treats a destroyed object as gone: the stub has no == overload, so
		/// obj == null stays false after Destroy, unlike Unity, where it turns true.
		/// </summary>
		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		// Copies a GameObject with its children and components (serialized fields, references inside remapped).
		public static Object Instantiate(Object original) {
			// Only GameObjects can be copied here: any other Object fails this cast, whereas
			// Unity's Instantiate also clones a component together with its object, or an asset.
			GameObject source = (GameObject)original;
			var map = new Dictionary<object, object>();
			GameObject copy = Copy(source, null, map);
			foreach (var pair in map.Where(p => p.Key is Component).ToList()) {
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
						object v = f.GetValue(pair.Key);
						f.SetValue(pair.Value, v != null && map.ContainsKey(v) ? map[v] : v);
					}
				}
			}
			copy.name = source.name + "(Clone)";
			copy.self = source.self;
			Engine.Refresh(copy);
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map) {
			var copy = new GameObject(source.name) { tag = source.tag, self = false };
			copy.transform.parent = parent;
			if (parent != null) copy.self = source.self;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1)) {
				var added = (Component)Activator.CreateInstance(c.GetType());
				added.go = copy;
				copy.components.Add(added);
				map[c] = added;
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		// Carried out at the end of the frame in which the time comes.
		public static void Destroy(Object obj, float seconds) {
			// Takes only GameObjects, so passing a component fails the cast, unlike Unity, where
			// Destroy can remove a single component.
			Engine.destroying.Add(new KeyValuePair<GameObject, double>((GameObject)obj, Engine.now + seconds));
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool self = true;
		internal bool live = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// Unity 3: active is this object's own state; it runs only while its parents are active too.
		public bool active {
			get { return self; }
			set { self = value; Engine.Refresh(this); }
		}

		public bool activeInHierarchy {
			get { return !destroyed && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state) {
			foreach (GameObject g in Engine.Tree(this)) g.self = state;
			Engine.Refresh(this);
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { go = this };
			components.Add(c);
			if (live && c is MonoBehaviour m) m.Wake();
			return c;
		}

		internal void Remove(Component c) {
			components.Remove(c);
		}

		public void SendMessage(string methodName) {
			Send(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			Send(methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Send(methodName, value, true, options);
		}

		bool Send(string methodName, object value, bool hasValue, SendMessageOptions options) {
			if (!activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) {
				received |= Engine.Call(m, methodName, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
			return received;
		}

		// This object first, then its children in order.
		public void BroadcastMessage(string methodName) {
			if (!activeInHierarchy) return;
			Send(methodName, null, false, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.children.ToList()) child.gameObject.BroadcastMessage(methodName);
		}

		// Over active objects, by name or by the end of a path ("Play/Player"; "/Root/Play" from the top).
		public static GameObject Find(string name) {
			return Engine.Live().FirstOrDefault(g => name.StartsWith("/") ? "/" + Engine.Path(g) == name : ("/" + Engine.Path(g)).EndsWith("/" + name));
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public void SendMessage(string methodName) {
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			go.SendMessage(methodName, value);
		}

		public void BroadcastMessage(string methodName) {
			go.BroadcastMessage(methodName);
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field: changing it sends neither OnEnable nor OnDisable, unlike Unity; it is
		/// read only when Start, Update and OnEnable are about to run.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake;
		internal bool started;

		internal bool Running() {
			return enabled && go.activeInHierarchy && go.components.Contains(this);
		}

		internal void Wake() {
			if (!awake) { awake = true; Engine.Call(this, "Awake", null, false); }
			if (enabled && go.activeInHierarchy) Engine.Call(this, "OnEnable", null, false);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Run(routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = null;
			for (Type t = GetType(); m == null; t = t.BaseType) {
				m = t.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return Run((IEnumerator)m.Invoke(this, null), methodName);
		}

		Coroutine Run(IEnumerator routine, string methodName) {
			var c = new Coroutine { owner = this, routine = routine, name = methodName };
			Engine.coroutines.Add(c);
			c.Next();
			return c;
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && c.name == methodName)) c.done = true;
		}
	}

	// A running routine: it goes on when game time reaches what it waits for, at the earliest next frame.
	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal double until;
		internal int frame;
		internal bool done;

		internal void Next() {
			try {
				if (!routine.MoveNext()) { done = true; return; }
			} catch (Exception e) {
				done = true;
				Debug.Log(e);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			until = Engine.now + (wait != null ? wait.seconds : 0);
			frame = Engine.frame;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// Positions add up along the parents; rotation and scale do not.
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		internal Transform up;
		internal List<Transform> children = new List<Transform>();

		// Keeps the world position, as Unity does.
		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				if (up != null) up.children.Remove(this); else Engine.roots.Remove(go);
				up = value;
				if (up != null) up.children.Add(this); else if (!destroyed) Engine.roots.Add(go);
				position = world;
				Engine.Refresh(go);
			}
		}

		public Vector3 position {
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		public Transform root { get { return up == null ? this : up.root; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public int GetChildCount() {
			return children.Count;
		}

		/// <summary>
		/// Adds the vector to localPosition as it is, where Unity's Translate by default moves
		/// along the object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) {
			localPosition += translation;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	// Holds Euler angles in degrees, which is all the game reads of it.
	public struct Quaternion {
		public float x, y, z;

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { x = euler.x, y = euler.y, z = euler.z };
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x; this.y = y; this.width = width; this.height = height;
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Resources {
		/// <summary>
		/// Does nothing and returns nothing, where Unity unloads unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() {
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public enum KeyCode { Escape, Home }

	// Set by the host for one frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static List<KeyCode> keys = new List<KeyCode>();

		public static bool GetMouseButtonDown(int button) {
			// Only button 0 can report a press; Unity also reports buttons 1 and 2.
			return button == 0 && mouseDown;
		}

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}
	}

	public static class Screen {
		/// <summary>
		/// Plain fields that the host and the tests set, where Unity's Screen.width and height are
		/// read-only and follow the device.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum RuntimePlatform { Android }

	// This build stands for the phone.
	public static class Application {
		public static bool isEditor = false;
		public static RuntimePlatform platform = RuntimePlatform.Android;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public class AudioClip : Object {
	}

	// Silent.
	public class AudioSource : Behaviour {
		public void Play() {
		}

		public void Stop() {
		}

		public void PlayOneShot(AudioClip clip) {
		}
	}

	// Runs along +z.
	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	// Looks along +z; the screen's centre is at x = y = 0.
	public class Camera : Behaviour {
		public Ray ScreenPointToRay(Vector3 point) {
			Vector3 at = transform.position;
			return new Ray { origin = new Vector3(at.x + point.x - Screen.width / 2f, at.y + point.y - Screen.height / 2f, at.z) };
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// A falling body stops on the top of a solid collider without a body (ground, roof) that it passed
		// this frame. Contacts are not reported here: the host reports them.
		internal static void Stand(Rigidbody body, List<Collider> ground) {
			Transform t = body.transform;
			float foot = t.position.y - t.localScale.y / 2, fell = -body.velocity.y * Time.deltaTime;
			foreach (Collider c in ground) {
				Vector3 p = c.transform.position, s = c.transform.localScale;
				float top = p.y + s.y / 2;
				if (foot < top && foot + fell >= top && Math.Abs(t.position.x - p.x) < (t.localScale.x + s.x) / 2) {
					t.localPosition += new Vector3(0, top - foot, 0);
					body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
					return;
				}
			}
		}

		// The nearest active, enabled collider whose box (position plus or minus half the scale) holds the ray.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject g in Engine.Live()) {
				Collider c = g.collider;
				Vector3 p = g.transform.position, s = g.transform.localScale;
				float d = p.z - ray.origin.z;
				if (c == null || !c.enabled || d < 0 || d > distance || d >= nearest) continue;
				if (Math.Abs(ray.origin.x - p.x) <= s.x / 2 && Math.Abs(ray.origin.y - p.y) <= s.y / 2) {
					nearest = d;
					hit = new RaycastHit { transform = g.transform };
				}
			}
			return hit.transform != null;
		}
	}

	// Kept in a small file in the working folder, so that progress survives a restart.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Load() {
			if (!File.Exists(file)) return new Dictionary<string, int>();
			return File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key, int defaultValue) {
			return Load().TryGetValue(key, out int value) ? value : defaultValue;
		}

		/// <summary>
		/// Rewrites the whole file on every call, where Unity keeps values in memory until
		/// PlayerPrefs.Save or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) {
			Dictionary<string, int> all = Load();
			all[key] = value;
			File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll() {
			File.Delete(file);
		}
	}

	public class SerializeField : Attribute {
	}

	public class ExecuteInEditMode : Attribute {
	}
}
