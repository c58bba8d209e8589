// Stand-in for UnityEngine, the engine that hosts the scripts (not rebuilt): the members that they call,
// and the few that the host's part (example/Scene.cs) sets to drive them. Sound and URLs are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool destroyed;
		static Dictionary<Object, float> doomed = new Dictionary<Object, float>();

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// A destroyed object is marked only when DestroyDue runs at or after Time.time + t. A
		/// destroyed Component stays in its GameObject's component list, and a destroyed
		/// GameObject's components are not marked. Unity instead removes the component, and
		/// destroys a GameObject's components along with it.
		/// </summary>
		public static void Destroy(Object o, float t) { doomed[o] = Time.time + t; }

		// the host calls this at the end of each frame
		public static void DestroyDue()
		{
			foreach (Object o in doomed.Keys.Where(key => doomed[key] <= Time.time).ToList())
			{
				doomed.Remove(o);
				o.destroyed = true;
				GameObject.live.Remove(o as GameObject);
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			return GameObject.live.Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public Component[] GetComponentsInChildren(Type type)
		{
			IEnumerable<Component> found = gameObject.components.Where(type.IsInstanceOfType);
			foreach (GameObject child in GameObject.live.Where(go => go.transform.parent == transform))
				found = found.Concat(child.transform.GetComponentsInChildren(type));
			return found.ToArray();
		}
	}

	public class MonoBehaviour : Component
	{
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class GameObject : Object
	{
		public static List<GameObject> live = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			live.Add(this);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field that ignores parent, so a child does not move with its parent, unlike
		/// Unity, where position is the world position worked out through the hierarchy.
		/// </summary>
		public Vector3 position;
		public Vector3 localEulerAngles;
		public Transform parent;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	// game time, advanced by the host frame by frame
	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool fire1Down;

		public static bool GetButtonDown(string button) { return button == "Fire1" && fire1Down; }
	}

	public static class Screen
	{
		public static int width, height;
	}

	// top-down and orthographic: looks down -y, screen x giving world x and screen y world z
	public class Camera : Component
	{
		public static Camera main;
		public float orthographicSize;

		public Ray ScreenPointToRay(Vector3 point)
		{
			float unit = orthographicSize * 2 / Screen.height;
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (point.x - Screen.width / 2f) * unit, p.y, p.z + (point.y - Screen.height / 2f) * unit), new Vector3(0, -1, 0));
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class BoxCollider : Component
	{
		public Vector3 size;
	}

	public static class Physics
	{
		// the nearest BoxCollider that the ray meets within distance
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			// Boxes sit axis-aligned at the transform's position and use only size, with no
			// collider centre, rotation or scale. A ray that starts inside a box hits it, since
			// near starts at 0, and the hit carries only the transform. Unity applies all of these
			// and ignores colliders that contain the ray's origin.
			hit = new RaycastHit();
			foreach (GameObject go in GameObject.live)
			{
				BoxCollider box = (BoxCollider)go.GetComponent(typeof(BoxCollider));
				if (box == null)
					continue;
				Vector3 o = ray.origin, d = ray.direction, c = go.transform.position;
				float near = 0, far = distance;
				if (Slab(o.x, d.x, c.x, box.size.x / 2, ref near, ref far) && Slab(o.y, d.y, c.y, box.size.y / 2, ref near, ref far) && Slab(o.z, d.z, c.z, box.size.z / 2, ref near, ref far))
				{
					distance = near;
					hit.transform = go.transform;
				}
			}
			return hit.transform != null;
		}

		// narrows near..far to where the ray runs within centre ± half on one axis
		static bool Slab(float origin, float direction, float centre, float half, ref float near, ref float far)
		{
			if (direction == 0)
				return Math.Abs(origin - centre) <= half;
			float t1 = (centre - half - origin) / direction, t2 = (centre + half - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	public static class GUI
	{
		// true when this frame's Fire1 press falls inside the rect (GUI y runs down from the top of the screen)
		public static bool Button(Rect r, string text)
		{
			Vector3 p = Input.mousePosition;
			float y = Screen.height - p.y;
			return Input.GetButtonDown("Fire1") && p.x >= r.x && p.x < r.x + r.width && y >= r.y && y < r.y + r.height;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;

		public void Play() { Console.WriteLine("sound: " + clip.name + " plays"); }
		public void Stop() { Console.WriteLine("sound: " + clip.name + " stops"); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// ints kept as key=value lines in the file that the host names (in memory when it names none)
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static void Load(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
				foreach (string[] pair in File.ReadAllLines(path).Select(line => line.Split('=')))
					values[pair[0]] = int.Parse(pair[1]);
		}

		public static int GetInt(string key, int defaultValue) { return values.GetValueOrDefault(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }

		public static void Save()
		{
			if (file != null)
				File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class Application
	{
		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class GUIText : Component {}
	public class GUITexture : Component {}
	public class GUISkin : Object {}
}
