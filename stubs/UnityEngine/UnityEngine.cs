// A plain stand-in for the Unity engine, not the engine: only the members the game's scripts call,
// plus a few marked (host) for the code that plays the engine's part (the example and the tests).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of all scene things; converts to false when null.
	/// </summary>
	public class Object
	{
		public string name;

		public static implicit operator bool(Object o) => !(o is null);

		// every component of that type in the scene, in an array of that exact element type
		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = GameObject.scene.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			found.CopyTo(result, 0);
			return result;
		}
	}

	/// <summary>
	/// A scene object holding components; a new one enters the current scene.
	/// </summary>
	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		// (host)
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		// (host)
		public void SetActive(bool value) => activeSelf = value;

		// (host)
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeSelf && g.name == name);

		// (host) calls the method, public or not, on each component that has it
		public void SendMessage(string method, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				MethodInfo m = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
					m.Invoke(component, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	/// <summary>
	/// A component that can be switched off.
	/// </summary>
	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// Base of the game's scripts.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// Position, facing and children of a GameObject.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 forward;	// (host) reads it
		List<Transform> children = new List<Transform>();

		// (host)
		public void SetParent(Transform parent) => parent.children.Add(this);

		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		public Transform FindChild(string name) => Find(name);

		public void LookAt(Vector3 point) => forward = (point - position).normalized;
	}

	/// <summary>
	/// A UI element's place on screen.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	/// <summary>
	/// A 2D point.
	/// </summary>
	public record struct Vector2(float x, float y)
	{
		public static Vector2 zero => new Vector2(0, 0);
	}

	/// <summary>
	/// A 3D point or direction.
	/// </summary>
	public record struct Vector3(float x, float y, float z)
	{
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => this * (1 / magnitude);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	/// <summary>
	/// An RGBA colour.
	/// </summary>
	public record struct Color(float r, float g, float b, float a)
	{
		public static Color green => new Color(0, 1, 0, 1);

		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}

	/// <summary>
	/// Physics body; the host sets its velocity.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	/// <summary>
	/// A shape the physics messages name.
	/// </summary>
	public class Collider : Component
	{
	}

	/// <summary>
	/// What OnCollisionEnter receives.
	/// </summary>
	public class Collision
	{
	}

	/// <summary>
	/// A sound that plays or is paused.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play() => isPlaying = true;

		public void Pause() => isPlaying = false;
	}

	/// <summary>
	/// Blank placeholder art with a name.
	/// </summary>
	public class Sprite : Object
	{
	}

	/// <summary>
	/// Drives a car to its destination; the host moves it, with no path finding.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed;
		public Vector3 destination;
		public float remainingDistance => (destination - transform.position).magnitude;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}
	}

	/// <summary>
	/// Random numbers.
	/// </summary>
	public static class Random
	{
		static System.Random random = new System.Random();

		// max is exclusive
		public static int Range(int min, int max) => random.Next(min, max);
	}

	/// <summary>
	/// Maths helpers.
	/// </summary>
	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180;

		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);

		public static float Sin(float f) => MathF.Sin(f);

		public static float Cos(float f) => MathF.Cos(f);
	}

	/// <summary>
	/// Game time.
	/// </summary>
	public static class Time
	{
		public static float timeScale = 1;
	}

	/// <summary>
	/// Saved integers, kept in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static bool HasKey(string key) => values.ContainsKey(key);

		public static int GetInt(string key) => values.GetValueOrDefault(key);

		public static void SetInt(string key, int value) => values[key] = value;

		public static void Save()
		{
		}

		public static void DeleteAll() => values.Clear();
	}

	/// <summary>
	/// Writes to the console.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
	}

	/// <summary>
	/// Scene loading and links.
	/// </summary>
	public static class Application
	{
		// (host) sets the first scene and builds whatever scene this names
		public static string loadedLevelName;

		// the scene's objects are forgotten; the host builds the new one
		public static void LoadLevel(string name)
		{
			GameObject.scene.Clear();
			loadedLevelName = name;
		}

		// there is no browser here
		public static void OpenURL(string url) => Console.WriteLine("Open " + url);
	}

	/// <summary>
	/// Editor lines, printed in place of the renderer.
	/// </summary>
	public static class Gizmos
	{
		public static Color color;

		public static void DrawRay(Vector3 from, Vector3 direction) => Console.WriteLine($"Gizmo {color} {from} -> {from + direction}");
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// A UI picture.
	/// </summary>
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	/// <summary>
	/// A UI label.
	/// </summary>
	public class Text : Behaviour
	{
		public string text;
	}
}
