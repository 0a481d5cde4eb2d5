// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): plain C# objects that PlayerLoop runs, with the messages the scripts write.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object compares equal to null and tests false, as in Unity.
		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull(o); }
		public static bool operator == (Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals(o); }
		public override int GetHashCode () { return base.GetHashCode(); }

		/// <summary>
		/// Clones the object tree with its components' field values; references inside the tree point at
		/// the clones.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// Only a GameObject can be passed and the rotation is ignored; Unity also accepts a
			// component, cloning its whole object and returning the copied component.
			GameObject clone = ((GameObject)original).Clone(null, map);
			clone.transform.position = position;
			foreach (Object o in map.Values)
			{
				for (System.Type t = o.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(o) as Object;
						if (!ReferenceEquals(value, null) && map.ContainsKey(value))
							f.SetValue(o, map[value]);
					}
				}
			}
			if (clone.activeInHierarchy)
				PlayerLoop.Toggle(clone, true);
			return clone;
		}

		// Takes effect at the end of the frame.
		public static void Destroy (Object obj)
		{
			// A Component argument fails this cast, whereas Unity's Destroy removes just that
			// component from its object.
			PlayerLoop.doomed.Add((GameObject)obj);
		}

		/// <summary>
		/// Takes only a GameObject; Unity also accepts a component and keeps that component's whole
		/// object.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).kept = true;
		}

		public static Object FindObjectOfType (System.Type type)
		{
			foreach (GameObject go in PlayerLoop.objects)
			{
				Component c = go.GetComponent(type);
				if (c && go.activeInHierarchy)
					return c;
			}
			return null;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;
		public int layer;

		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			PlayerLoop.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (activeInHierarchy != was)
				PlayerLoop.Toggle(this, !was);
		}

		internal T Attach<T> (T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (System.Type type)
		{
			Component c = Attach((Component)System.Activator.CreateInstance(type, true));
			if (activeInHierarchy)
				PlayerLoop.Enable(c);
			return c;
		}

		public Component GetComponent (System.Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T> ()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c)
					return (T)(object)c;
			}
			return default(T);
		}

		// Arrays are made of the asked type, so they cast to it; the Type overloads give Component arrays, as Unity's do.
		internal System.Array Collect (System.Type type, bool children, bool includeInactive, System.Type arrayType = null)
		{
			List<Component> found = new List<Component>();
			Gather(found, type, children, includeInactive);
			System.Array result = System.Array.CreateInstance(arrayType ?? type, found.Count);
			((ICollection)found).CopyTo(result, 0);
			return result;
		}

		void Gather (List<Component> found, System.Type type, bool children, bool includeInactive)
		{
			if (children && !includeInactive && !activeInHierarchy)
				return;
			found.AddRange(components.FindAll(type.IsInstanceOfType));
			if (children)
			{
				foreach (Transform t in transform)
					t.gameObject.Gather(found, type, true, includeInactive);
			}
		}

		public T[] GetComponents<T> () { return (T[])Collect(typeof(T), false, false); }
		public Component[] GetComponents (System.Type type) { return (Component[])Collect(type, false, false, typeof(Component)); }
		public Component[] GetComponentsInChildren (System.Type type) { return (Component[])Collect(type, true, false, typeof(Component)); }

		// Calls the method on each behaviour, with the value where it takes one, without where it takes none.
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			// The options argument goes unused here, whereas Unity reports an error under
			// RequireReceiver when no component has the method.
			foreach (Component c in components.ToArray())
				PlayerLoop.Send(c, methodName, value);
		}

		internal GameObject Clone (Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(name);
			go.activeSelf = activeSelf;
			go.layer = layer;
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			map[this] = go;
			map[transform] = go.transform;
			foreach (Component c in components)
			{
				if (c != transform)
					map[c] = go.Attach(c.Clone());
			}
			foreach (Transform child in transform)
				child.gameObject.Clone(go.transform, map);
			return go;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started, live;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } }

		internal Component Clone ()
		{
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = c.live = false;
			return c;
		}

		public Component GetComponent (System.Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return (T[])gameObject.Collect(typeof(T), true, includeInactive); }

		public void SendMessage (string methodName, SendMessageOptions options)
		{
			foreach (Component c in gameObject.components.ToArray())
				PlayerLoop.Send(c, methodName);
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs to the first yield at once.
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return PlayerLoop.Run(new Coroutine(this, routine, null));
		}

		public Coroutine StartCoroutine (string methodName, object value)
		{
			return PlayerLoop.Run(new Coroutine(this, (IEnumerator)PlayerLoop.Send(this, methodName, value), methodName));
		}

		public void StopCoroutine (string methodName)
		{
			PlayerLoop.Stop(this, methodName);
		}

		public void StopAllCoroutines ()
		{
			PlayerLoop.Stop(this, null);
		}
	}

	/// <summary>
	/// Position and scale only; there is no rotation.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Multiply(_parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + Multiply(_parent.lossyScale, localPosition); }
			set
			{
				Vector3 scale = _parent == null ? Vector3.one : _parent.lossyScale;
				Vector3 offset = _parent == null ? value : value - _parent.position;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		static Vector3 Multiply (Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		// Keeps the world position, as in Unity.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = p;
			}
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
