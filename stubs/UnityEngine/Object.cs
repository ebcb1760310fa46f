// Stand-in for the Unity engine: objects, components and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The required type is ignored, whereas Unity adds the required component when this one is
		/// added.
		/// </summary>
		public RequireComponent (Type type)
		{
		}
	}

	public class Object
	{
		internal bool destroyed;

		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (GameObject g in GameObject.Scene ())
				foreach (Component c in g.components)
					if (type.IsInstanceOfType (c))
						return c;
			return null;
		}

		public static void Destroy (Object obj)
		{
			// Only a GameObject can be destroyed here, because the cast fails for a component;
			// Unity's Destroy also removes a single component.
			Application.doomed.Add ((GameObject)obj);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Component component = original as Component;
			Dictionary<object, object> copies = new Dictionary<object, object> ();
			GameObject copy = Copy (component != null ? component.gameObject : (GameObject)original, copies);
			foreach (KeyValuePair<object, object> pair in copies)
				for (Type t = pair.Key.GetType (); pair.Key is Component && t != typeof (Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (pair.Value, Map (f.GetValue (pair.Key), copies));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return component != null ? (Object)copies [component] : copy;
		}

		static GameObject Copy (GameObject original, Dictionary<object, object> copies)
		{
			GameObject copy = new GameObject ();
			copies [original] = copy;
			foreach (Component c in original.components)
				copies [c] = c is Transform ? copy.transform : copy.AddComponent (c.GetType ());
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject, copies);
			return copy;
		}

		static object Map (object value, Dictionary<object, object> copies)
		{
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list)
					copy.Add (Map (item, copies));
				return copy;
			}
			return value != null && copies.ContainsKey (value) ? copies [value] : value;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public bool prefab;

		public GameObject ()
		{
			all.Add (this);
			transform = AddComponent<Transform> ();
		}

		internal static List<GameObject> Scene ()
		{
			return all.FindAll (g => !g.destroyed && !g.transform.root.gameObject.prefab);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		internal Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.Find (c => c is T) as T;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform _parent;
		internal List<Transform> children = new List<Transform> ();

		public Transform parent
		{
			get { return _parent; }
			set
			{
				// The local position stays as it is, and the old parent keeps this child in its
				// list. Unity keeps the world position by default and detaches the child from its
				// old parent.
				_parent = value;
				value.children.Add (this);
			}
		}

		internal Transform root { get { return _parent != null ? _parent.root : this; } }

		public Vector3 position
		{
			get { return _parent != null ? _parent.position + _parent.rotation * localPosition : localPosition; }
			set { localPosition = _parent != null ? Quaternion.Inverse (_parent.rotation) * (value - _parent.position) : value; }
		}

		public Quaternion rotation
		{
			get { return _parent != null ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent != null ? Quaternion.Inverse (_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public void Rotate (float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler (x, y, z);
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler (-Mathf.Atan2 (d.y, new Vector2 (d.x, d.z).magnitude) * Mathf.Rad2Deg, Mathf.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
	}

	public class Collider : Component
	{
		public float radius = 1;
	}

	public class WheelCollider : Component
	{
		public float motorTorque, brakeTorque, rpm;
	}

	public class Camera : Component
	{
		public static Camera mainCamera { get { return FindObjectOfType (typeof (Camera)) as Camera; } }
	}

	public class ParticleSystem : Component
	{
		float _end;

		void Start ()
		{
			// Plays for one second from its first frame whatever its settings, unlike Unity, where
			// duration and looping decide.
			_end = Time.time + 1;
		}

		public bool isPlaying { get { return Time.time < _end; } }
	}

	public class AudioSource : Component
	{
		float _end;

		public void Play ()
		{
			_end = Time.time + 1;
		}

		public bool isPlaying { get { return Time.time < _end; } }
	}

	public class Texture : Object
	{
	}
}
