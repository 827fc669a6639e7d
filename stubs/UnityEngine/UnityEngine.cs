// Stand-in for the Unity engine: only the members that the game calls, so its scripts build and run.
// No renderer, physics or navigation mesh: what those would compute stays a plain field, and the host
// (example/) builds the scenes, runs the frames and sets the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Only a null check here. Unity's operator also gives false for a destroyed object, and
		/// nothing in this stub can be destroyed.
		/// </summary>
		public static implicit operator bool(Object o) => o is not null;

		/// <summary>
		/// Unity copies the original with all its components. This stub makes an empty object that
		/// carries only the clone name, position and rotation.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var clone = new GameObject(original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
	}

	public class GameObject : Object
	{
		// The loaded scene's objects, for the host to run frames over and to unload.
		public static List<GameObject> scene = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => scene.FirstOrDefault(o => o.activeSelf && o.name == name);

		/// <summary>
		/// A component without the method is skipped silently here. With Unity's default options, a
		/// message that no component receives logs an error.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (var component in components)
			{
				if (component is Behaviour behaviour && !behaviour.enabled)
					continue;
				var m = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				m?.Invoke(component, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion
	{
		N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		const float Deg = MathF.PI / 180;
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));

		public Vector3 eulerAngles
		{
			get
			{
				float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
				float y = MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
				float z = MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
				return new Vector3(Angle(x), Angle(y), Angle(z));
			}
			set { this = Euler(value.x, value.y, value.z); }
		}

		static float Angle(float radians)
		{
			float degrees = radians / Deg % 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);

		public static Quaternion LookRotation(Vector3 forward)
		{
			if (forward.magnitude == 0)
				return identity;
			return Euler(MathF.Asin(-forward.y / forward.magnitude) / Deg, MathF.Atan2(forward.x, forward.z) / Deg, 0);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, t));
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, t));
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	// A fixed sixty frames a second.
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => timeScale / 60;
	}

	public enum KeyCode { LeftShift, LeftArrow, RightArrow, DownArrow }

	public struct Touch
	{
		public Vector2 position;
	}

	// The device's input, set by the host each frame.
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static int touchCount => touches.Length;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class GUIStyle { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }

	// Nothing is rendered: what was drawn this frame is listed by name or text for the host to print.
	public static class GUI
	{
		public static List<string> drawn = new List<string>();
		public static void DrawTexture(Rect position, Texture image) => drawn.Add(image.name);
		public static void Label(Rect position, string text) => drawn.Add(text);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Button(position, image.name, style);

		// GUI space starts at the top left, touches at the bottom left.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (text != "")
				drawn.Add(text);
			// This returns true on every frame that a touch lies inside the rectangle. Unity
			// reports a click once, when it is released.
			return Input.touches.Any(t => t.position.x >= position.x && t.position.x < position.x + position.width
				&& Screen.height - t.position.y >= position.y && Screen.height - t.position.y < position.y + position.height);
		}
	}

	// Kept in PlayerPrefs.txt in the working directory, one key=value a line.
	public static class PlayerPrefs
	{
		const string Path = "PlayerPrefs.txt";
		static Dictionary<string, float> values;

		static Dictionary<string, float> Values => values ??= File.Exists(Path)
			? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture))
			: new Dictionary<string, float>();

		public static float GetFloat(string key) => Values.GetValueOrDefault(key);
		/// <summary>
		/// Ints are stored as floats and truncated back here, while Unity keeps int and float
		/// values apart.
		/// </summary>
		public static int GetInt(string key) => (int)GetFloat(key);

		/// <summary>
		/// This stub writes the file on every set. Unity keeps values in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Save() => File.WriteAllLines(Path, Values.Select(p => FormattableString.Invariant($"{p.Key}={p.Value}")));
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static string loadedLevelName;
		public static bool isLoadingLevel;
		public static event Action quitting;
		/// <summary>
		/// Always LinuxPlayer, so code that checks for Android never takes its Android branch here.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		// The host builds the scene after the frame.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			isLoadingLevel = true;
		}

		public static void Quit() => quitting?.Invoke();
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public int oneShots;
		public bool isPlaying => playing && enabled;
		public void Play() => playing = true;
		public void Stop() => playing = false;

		public void PlayOneShot(AudioClip clip)
		{
			if (enabled)
				oneShots++;
		}
	}

	public class Rigidbody : Component
	{
		public float drag;
		public Vector3 velocity, centerOfMass;
	}

	public class PhysicMaterial
	{
		public float staticFriction, dynamicFriction;
	}

	public class Collider : Component
	{
		public PhysicMaterial material = new PhysicMaterial();
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public class WheelCollider : Collider
	{
		public float steerAngle, motorTorque, rpm;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
	}

	// With no navigation mesh, the agent moves straight toward its destination.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 destination;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		void Update()
		{
			var way = destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? destination : transform.position + way * (step / way.magnitude);
		}
	}

	public class HideInInspector : Attribute { }

	// Stand-in for the phone's Java activity and its billing: it never reports a payment.
	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		/// <summary>
		/// The class and field names are ignored, and an empty object is returned.
		/// </summary>
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
	}
}
