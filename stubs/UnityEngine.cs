// Stand-in for the Unity engine (namespace UnityEngine): objects, components and the values that the
// game's scripts, the example and the tests call. Engine.Step plays the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal virtual bool Gone { get { return false; } }

		public static implicit operator bool(Object o) { return o != null && !o.Gone; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position); }

		public static void Destroy(Object obj, float t = 0f) { Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static void DestroyImmediate(Object obj) { Engine.Remove(obj); }

		public static void DontDestroyOnLoad(Object target) { Owner(target).kept = true; }

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.LiveComponents().OfType<T>().ToArray(); }

		// The object itself, or the GameObject that holds the component.
		static GameObject Owner(Object obj) { return obj as GameObject ?? ((Component)obj).gameObject; }

		static Object Clone(Object original, Vector3? position) {
			GameObject src = Owner(original);
			List<Component> made = new List<Component>();
			GameObject go = Copy(src, null, made);
			go.name = src.name + "(Clone)";
			if(position.HasValue) { go.transform.localPosition = position.Value; }
			foreach(Component c in made) {
				if(c && go.Live) { Engine.Send(c, "Awake", null); }
			}
			return original is GameObject ? go : (Object)go.components[src.components.IndexOf((Component)original)];
		}

		// Copies every component field by field; references to other objects stay shared.
		static GameObject Copy(GameObject src, Transform parent, List<Component> made) {
			GameObject go = new GameObject(src.name) { tag = src.tag };
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.eulerAngles = src.transform.eulerAngles;
			foreach(Component c in src.components.Skip(1)) {
				Component k = (Component)c.MemberwiseClone();
				k.started = false;
				GUIText text = k as GUIText;
				if(text != null) { text.material = new Material { color = text.material.color }; }
				made.Add(go.Attach(k));
			}
			foreach(Transform child in src.transform.children.ToArray()) { Copy(child.gameObject, go.transform, made); }
			return go;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, destroyed, kept;
		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}

		internal bool Live { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.Live); } }
		internal override bool Gone { get { return destroyed; } }

		/// <summary>
		/// Only the flag changes here; unlike Unity, activating sends no Awake or OnEnable to
		/// components added while inactive.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		internal T Attach<T>(T c) where T : Component {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = Attach(new T());
			if(Live) { Engine.Send(c, "Awake", null); }
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		/// <summary>
		/// A message no component takes is dropped silently, while Unity by default logs an error
		/// that it has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach(Component c in components.ToArray()) {
				if(c) { Engine.Send(c, methodName, value); }
			}
		}

		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object {
		internal bool started, removed;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		internal override bool Gone { get { return removed || gameObject.destroyed; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }
	public class Collider : Component { public bool enabled = true; }
	public class SphereCollider : Collider { public float radius = 0.5f; }
	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}
	public class Sprite : Object { }
	public class Material : Object { public Color color = new Color(1, 1, 1); }
	public class GUIText : Behaviour {
		public string text = string.Empty;
		public Material material = new Material();
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent {
			get { return _parent; }
			// Reparenting keeps the local position in this stub, so the world position moves;
			// Unity's parent property keeps the world position.
			set {
				if(_parent != null) { _parent.children.Remove(this); }
				_parent = value;
				if(value != null) { value.children.Add(this); }
			}
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle); }
	}

	public class Camera : Behaviour {
		// One world unit is one screen pixel; the camera's x, y sit at the screen's centre.
		public static Camera main { get { return Engine.LiveComponents().OfType<Camera>().FirstOrDefault(); } }

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / Screen.width + 0.5f, (position.y - c.y) / Screen.height + 0.5f, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3(position.x - Screen.width / 2f + c.x, position.y - Screen.height / 2f + c.y, position.z + c.z);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public void Normalize() {
			float m = magnitude;
			this = m > 1e-5f ? this * (1 / m) : new Vector3(0, 0, 0);
		}

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1136 by 640 in this stub, where Unity reports the real window size.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	// The host sets the input; a pressed button and an axis hold until the end of the next step.
	public static class Input {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<int> pressed = new HashSet<int>();
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetMouseButtonDown(int button) { return pressed.Contains(button); }
		public static void PressMouseButton(int button) { pressed.Add(button); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void Clear() {
			axes.Clear();
			pressed.Clear();
		}
	}

	public static class Resources {
		// A Sprite named path when Resources/<path>.png is in the program's folder.
		public static Object Load(string path, Type systemTypeInstance) {
			// The type argument is ignored and only a Sprite is made; Unity loads an asset of the
			// asked type from the project's Resources folders.
			bool found = File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"));
			return found ? new Sprite { name = path } : null;
		}
	}

	public static class Application {
		public static string loadedLevelName { get; private set; }
		public static Action<string> onLoadLevel;

		public static void LoadLevel(string name) {
			foreach(GameObject go in Engine.objects.ToArray()) {
				Transform root = go.transform;
				while(root.parent != null) { root = root.parent; }
				if(!root.gameObject.kept) { Engine.Remove(go); }
			}
			loadedLevelName = name;
			if(onLoadLevel != null) { onLoadLevel(name); }
		}
	}

	// The engine's frame loop, run by the host.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		public static void Reset() {
			objects.Clear();
			destroys.Clear();
			touching.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Input.Clear();
			Input.mousePosition = new Vector3();
			Application.onLoadLevel = null;
		}

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach(Component c in LiveComponents()) {
				if(!c.started && Runs(c)) {
					c.started = true;
					Send(c, "Start", null);
				}
			}
			foreach(Component c in LiveComponents()) {
				if(c.started && Runs(c)) { Send(c, "Update", null); }
			}
			Triggers();
			foreach(KeyValuePair<Object, float> d in destroys.ToArray()) {
				if(d.Value <= Time.time) {
					destroys.Remove(d);
					Remove(d.Key);
				}
			}
			Input.Clear();
		}

		static bool Runs(Component c) {
			Behaviour b = c as Behaviour;
			return c && c.gameObject.Live && (b == null || b.enabled);
		}

		/// <summary>
		/// Any two enabled sphere colliders within their summed radii get the events. Unity needs a
		/// trigger collider and a Rigidbody on one side, and this stub never sends OnTriggerExit.
		/// </summary>
		static void Triggers() {
			SphereCollider[] all = LiveComponents().OfType<SphereCollider>().Where(s => s.enabled).ToArray();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for(int i = 0; i < all.Length; i++) {
				for(int j = i + 1; j < all.Length; j++) {
					SphereCollider a = all[i], b = all[j];
					if(!a.gameObject.Live || !b.gameObject.Live) { continue; }
					if(Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) { continue; }
					Tuple<Collider, Collider> pair = Tuple.Create<Collider, Collider>(a, b);
					now.Add(pair);
					if(!touching.Contains(pair)) {
						a.SendMessage("OnTriggerEnter", b);
						b.SendMessage("OnTriggerEnter", a);
					}
					a.SendMessage("OnTriggerStay", b);
					b.SendMessage("OnTriggerStay", a);
				}
			}
			touching = now;
		}

		internal static Component[] LiveComponents() { return objects.Where(o => o.Live).SelectMany(o => o.components).ToArray(); }

		// The method of that name nearest to the component's own class, private ones included.
		internal static void Send(Component c, string message, object value) {
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for(Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				MethodInfo m = t.GetMethod(message, flags);
				if(m != null) {
					object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
					m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
					return;
				}
			}
		}

		internal static void Remove(Object obj) {
			Component c = obj as Component;
			if(c != null) {
				c.removed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject go = (GameObject)obj;
			if(go.destroyed) { return; }
			go.transform.parent = null;
			Kill(go);
		}

		static void Kill(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach(Transform child in go.transform.children) { Kill(child.gameObject); }
		}
	}
}
