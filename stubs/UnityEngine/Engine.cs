// Stand-in for the Unity engine: the frame, scenes, time, input, screen, raycasts and a GUI that records what it draws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		public static Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		public static string loadedLevelName;
		public static bool quitting;
		internal static List<GameObject> doomed = new List<GameObject> ();
		static string _next;

		public static void LoadLevel (string name)
		{
			_next = name;
		}

		public static void Quit ()
		{
			quitting = true;
		}

		public static void Frame ()
		{
			// Each frame lasts exactly fixedDeltaTime times timeScale and runs FixedUpdate once,
			// or not at all while paused. Unity uses real frame time and may run FixedUpdate
			// several times, or not at all, in one frame.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<Component> all = GameObject.Scene ().SelectMany (g => g.components).ToList ();
			List<Component> fresh = all.FindAll (c => !c.started);
			fresh.ForEach (c => c.started = true);
			Send (fresh, "Start");
			if (Time.timeScale > 0)
				Send (all, "FixedUpdate");
			Send (all, "Update");
			Send (all, "LateUpdate");
			GUI.drawn.Clear ();
			Send (all, "OnGUI");
			Kill (doomed);
			doomed.Clear ();
			GameObject.all.RemoveAll (g => g.destroyed);
			if (_next != null)
			{
				Kill (GameObject.Scene ());
				GameObject.all.Clear ();
				loadedLevelName = _next;
				_next = null;
				levels [loadedLevelName] ();
			}
		}

		static void Kill (List<GameObject> objects)
		{
			List<Component> killed = new List<Component> ();
			objects.ForEach (g => Mark (g.transform, killed));
			Send (killed.FindAll (c => c.started), "OnDestroy");
		}

		static void Mark (Transform t, List<Component> killed)
		{
			if (t.gameObject.destroyed)
				return;
			t.gameObject.destroyed = true;
			foreach (Component c in t.gameObject.components)
			{
				c.destroyed = true;
				killed.Add (c);
			}
			foreach (Transform child in t.children)
				Mark (child, killed);
		}

		static void Send (List<Component> components, string message)
		{
			foreach (Component c in components)
			{
				MethodInfo m = c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
					m.Invoke (c, null);
			}
		}
	}

	public static class Time
	{
		public static float time, deltaTime, fixedDeltaTime = 0.02f, timeScale = 1;
	}

	public static class Random
	{
		static System.Random _random = new System.Random ();

		public static int seed { set { _random = new System.Random (value); } }
		public static float value { get { return (float)_random.NextDouble (); } }

		public static int Range (int min, int max)
		{
			return _random.Next (min, max);
		}
	}

	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static bool mouseButton;
		public static Vector3 mousePosition;

		public static float GetAxis (string axisName)
		{
			float value;
			// An axis that was never set reads as 0 here, whereas Unity throws for an axis not
			// defined in its input settings.
			axes.TryGetValue (axisName, out value);
			return value;
		}

		public static bool GetMouseButton (int button)
		{
			return button == 0 && mouseButton;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width, height;
		public static Resolution currentResolution;
		static bool _lockCursor;

		public static bool lockCursor
		{
			get { return _lockCursor; }
			set
			{
				_lockCursor = value;
				if (value)
					Input.mousePosition = new Vector3 (width / 2f, height / 2f, 0);
			}
		}

		public static void SetResolution (int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Rigidbody rigidbody;
	}

	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit ();
			foreach (GameObject g in GameObject.Scene ())
			{
				Collider c = g.GetComponent<Collider> ();
				if (!c)
					continue;
				Vector3 o = origin - g.transform.position;
				float b = Vector3.Dot (o, direction), d = b * b - Vector3.Dot (o, o) + c.radius * c.radius, t = -b - (float)Math.Sqrt (d);
				if (d >= 0 && t >= 0 && t <= distance)
				{
					distance = t;
					hit.collider = c;
					hit.rigidbody = c.rigidbody;
				}
			}
			return hit.collider;
		}
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle (), button = new GUIStyle ();
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public struct Color
	{
		public static readonly Color white;
	}

	public enum TextAnchor
	{
		MiddleCenter
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent (string text, Texture image)
		{
			this.text = text;
		}
	}

	public static class GUI
	{
		public static List<string> drawn = new List<string> ();
		public static GUISkin skin = new GUISkin ();
		public static string tooltip = "";

		public static void Box (Rect position, string text)
		{
			drawn.Add (text);
		}

		public static void Box (Rect position, GUIContent content)
		{
			drawn.Add (content.text);
		}

		public static void Label (Rect position, string text)
		{
			drawn.Add (text);
		}

		public static bool Button (Rect position, string text)
		{
			drawn.Add ("[" + text + "]");
			Vector3 p = Input.mousePosition;
			// Returns true on every frame the button is held over the rect, and compares mouse and
			// rect coordinates as they are. Unity reports a click once and measures GUI rects from
			// the top left, not from the bottom.
			return Input.GetMouseButton (0) && p.x >= position.x && p.y >= position.y && p.x < position.x + position.width && p.y < position.y + position.height;
		}
	}
}
