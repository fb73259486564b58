// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems), which no registry serves:
// not the engine, only what the game's scripts call and what the start needs to play the host's part. Objects with
// components and a hierarchy, a frame clock stepped by the host, coroutines and Invoke; no renderer and no physics.
// Sounds, particles and URLs are printed as they happen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Component {
			GameObject copy = original.gameObject.Clone();
			copy.transform.localPosition = worldPositionStays ? original.transform.position : original.transform.localPosition;
			copy.transform.SetParent(parent, worldPositionStays);
			return copy.GetComponent<T>();
		}

		/// <summary>
		/// Removes at once and accepts only a GameObject. Unity defers destruction until after the
		/// current Update loop and also destroys components.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.SetParent(null);
			gameObject.Remove();
		}
	}

	public class GameObject : Object {
		List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name, params Type[] types) {
			this.name = name;
			Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			foreach (Type type in types.Where(type => type != typeof(RectTransform))) {
				AddComponent(type);
			}
		}

		GameObject() {
		}

		/// <summary>
		/// No OnEnable or OnDisable is called, and coroutines keep running while the object is
		/// inactive. Unity calls both and stops a deactivated object's coroutines.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = Attach((Component)Activator.CreateInstance(type));
			// Awake runs even on an inactive object, unlike Unity, which waits until the object
			// becomes active.
			component.Call("Awake");
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// A message no component answers is silently ignored; with Unity's default options it logs
		/// an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			if (activeInHierarchy) {
				foreach (Component component in components.ToArray()) {
					component.Call(methodName, value);
				}
			}
		}

		Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour) {
				MonoBehaviour.live.Add(behaviour);
			}
			return component;
		}

		internal GameObject Clone() {
			GameObject copy = new GameObject { name = name, activeSelf = activeSelf };
			foreach (Component component in components) {
				copy.Attach(component.Copy());
			}
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild(i).gameObject.Clone().transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		internal void Remove() {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>()) {
				behaviour.Remove();
			}
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild(i).gameObject.Remove();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}

		internal void Call(string methodName, object value = null) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class MonoBehaviour : Component {
		internal static List<MonoBehaviour> live = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		bool started;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public bool invoke;
			public float wake;
			public int frame;
		}

		public void StartCoroutine(IEnumerator routine) {
			Run(routine, false);
		}

		public void StopAllCoroutines() {
			routines.RemoveAll(routine => routine.owner == this && !routine.invoke);
		}

		public void Invoke(string methodName, float time) {
			Run(Later(methodName, time), true);
		}

		IEnumerator Later(string methodName, float time) {
			yield return new WaitForSeconds(time);
			Call(methodName);
		}

		void Run(IEnumerator steps, bool invoke) {
			Routine routine = new Routine { owner = this, steps = steps, invoke = invoke };
			routines.Add(routine);
			Resume(routine);
		}

		static void Resume(Routine routine) {
			routine.frame = Time.frameCount;
			if (routine.steps.MoveNext()) {
				routine.wake = Time.time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
			} else {
				routines.Remove(routine);
			}
		}

		internal override Component Copy() {
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}

		internal void Remove() {
			live.Remove(this);
			routines.RemoveAll(routine => routine.owner == this);
		}

		internal static void Frame() {
			foreach (MonoBehaviour behaviour in live.Where(behaviour => !behaviour.started && behaviour.gameObject.activeInHierarchy).ToArray()) {
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach (MonoBehaviour behaviour in live.Where(behaviour => behaviour.gameObject.activeInHierarchy).ToArray()) {
				behaviour.Call("Update");
			}
			foreach (Routine routine in routines.ToArray()) {
				if (routines.Contains(routine) && routine.frame < Time.frameCount && routine.wake <= Time.time) {
					Resume(routine);
				}
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float time;
		public static int frameCount;

		/// <summary>
		/// The host's frame: Start, Update, due coroutines and Invokes, then tweens; a key released lasts one frame.
		/// </summary>
		public static void Step(float deltaTime) {
			frameCount++;
			time += deltaTime;
			MonoBehaviour.Frame();
			DG.Tweening.DOTween.Step(deltaTime);
			Input.keyUp = null;
		}
	}

	public class Transform : Component {
		List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public int childCount => children.Count;

		/// <summary>
		/// Parent rotation and scale are ignored, unlike Unity, which applies them to local
		/// positions.
		/// </summary>
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public int GetSiblingIndex() {
			return parent == null ? 0 : parent.children.IndexOf(this);
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
			if (worldPositionStays) {
				position = world;
			}
		}

		internal override Component Copy() {
			Transform copy = (Transform)base.Copy();
			copy.parent = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class RectTransform : Transform {
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) {
			return a * (1 - t) + b * t;
		}

		/// <summary>
		/// Prints only x and y at full precision; Unity's prints z too, rounded.
		/// </summary>
		public override string ToString() {
			return "(" + x + ", " + y + ")";
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static float Distance(Vector2 a, Vector2 b) {
			return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);

		public static Color Lerp(Color from, Color to, float t) {
			return new Color(from.r * (1 - t) + to.r * t, from.g * (1 - t) + to.g * t, from.b * (1 - t) + to.b * t, from.a * (1 - t) + to.a * t);
		}
	}

	/// <summary>
	/// Colours spaced evenly from time 0 to time 1.
	/// </summary>
	public class Gradient {
		public Color[] colors;

		public Color Evaluate(float time) {
			float at = Math.Clamp(time, 0, 1) * (colors.Length - 1);
			int i = Math.Min((int)at, colors.Length - 2);
			return Color.Lerp(colors[i], colors[i + 1], at - i);
		}
	}

	public class Camera {
		public static Camera main = new Camera();

		/// <summary>
		/// Returns the screen point unchanged, unlike Unity, which projects it through the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}
	}

	public enum KeyCode { Escape }

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public static class Input {
		public static bool multiTouchEnabled;
		public static Vector3 mousePosition;
		public static KeyCode? keyUp;

		public static bool GetKeyUp(KeyCode key) {
			return keyUp == key;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static event Action quitting;

		public static void OpenURL(string url) {
			Debug.Log("open url: " + url);
		}

		public static void Quit() {
			Debug.Log("quit");
			quitting?.Invoke();
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live in memory for one run only; Unity saves them to disk.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) {
			return values.GetValueOrDefault(key, defaultValue);
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class Sprite : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		float end;
		public bool isPlaying => Time.time < end;

		public void PlayOneShot(AudioClip clip) {
			Debug.Log("sound: " + clip.name);
		}

		public void Play() {
			end = Time.time + clip.length;
			Debug.Log("sound: " + clip.name);
		}
	}

	public class ParticleSystem : Component {
		public void Play() {
			Debug.Log("particles: " + name);
		}
	}

	public class Rigidbody2D : Component {
		public float drag, angularVelocity;
	}

	public class CanvasGroup : Component {
		public bool blocksRaycasts = true, interactable = true;
	}

	public class Collision2D {
		public GameObject gameObject { get; }

		public Collision2D(GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Component {
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Button : Component {
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler {
	}

	public interface IBeginDragHandler : IEventSystemHandler {
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler {
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler {
		void OnEndDrag(PointerEventData eventData);
	}

	public class PointerEventData {
	}
}
