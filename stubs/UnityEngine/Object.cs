// Stand-in for the Unity engine's object model (UnityEngine.Object, Component, Behaviour, MonoBehaviour,
// GameObject, Transform): only the members the game calls, written from its callers. Objects live in the
// scene that Engine keeps; a missing or destroyed object tests false, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string name_;

		public virtual string name { get { return name_; } set { name_ = value; } }

		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		/// Copies a GameObject with its components and children; references inside the copy point at the copy.
		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			bool loading = Engine.loading;
			Engine.loading = true;
			GameObject copy = GameObject.Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			Engine.loading = loading;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (GameObject go in copy.Tree())
			{
				if (go.activeInHierarchy)
					Engine.Activated(go, true);
			}
			return original is Component ? map[original] : copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour)
				((Behaviour)to).enabled_ = ((Behaviour)from).enabled_;
			for (Type type = from.GetType(); type != typeof(Component) && type != typeof(Behaviour); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute)) || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null))
						continue;
					// Only arrays are duplicated here. A List, Dictionary or class instance held
					// in a field ends up shared by the original and the copy. Unity instead
					// duplicates serialized lists and serializable class fields, and skips fields
					// whose types it cannot serialize.
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null)
				return map.TryGetValue(obj, out Object copy) ? copy : obj;
			Array array = value as Array;
			if (array == null)
				return value;
			array = (Array)array.Clone();
			for (int i = 0; i < array.Length; i++)
				array.SetValue(Remap(array.GetValue(i), map), i);
			return array;
		}

		/// Removes the object (a GameObject with its children, or one component) from the scene.
		public static void DestroyObject(Object obj)
		{
			// Removal happens at once: OnDisable and OnDestroy are sent now and the object leaves
			// the scene immediately, whereas Unity's Destroy waits until after the current frame's
			// Update loop.
			if (!obj)
				return;
			Component component = obj as Component;
			if (component != null)
			{
				Engine.Destroy(component);
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject go = (GameObject)obj;
			foreach (GameObject each in go.Tree())
			{
				foreach (Component c in each.components.ToList())
					Engine.Destroy(c);
				each.destroyed = true;
				Engine.objects.Remove(each);
			}
			go.transform.parent = null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public AudioSource audio { get { return gameObject.audio; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabled_ = true;
		internal bool awoken;
		internal bool started;

		/// Turning a script on or off on an active object sends it OnEnable or OnDisable.
		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value)
					return;
				enabled_ = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy)
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active_ = true;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool active
		{
			get { return active_; }
			set { SetActive(value, false); }
		}

		public bool activeInHierarchy
		{
			get { return active_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state)
		{
			SetActive(state, true);
		}

		void SetActive(bool state, bool recursive)
		{
			List<GameObject> tree = Tree().ToList();
			var was = tree.ToDictionary(go => go, go => go.activeInHierarchy);
			foreach (GameObject go in recursive ? tree : new List<GameObject> { this })
				go.active_ = state;
			foreach (GameObject go in tree)
			{
				if (was[go] != go.activeInHierarchy)
					Engine.Activated(go, !was[go]);
			}
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
			{
				foreach (GameObject go in child.gameObject.Tree())
					yield return go;
			}
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.active_ = source.active_;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components.Skip(1))
			{
				var made = (Component)Activator.CreateInstance(component.GetType());
				copy.Attach(made);
				map[component] = made;
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			Attach(component);
			MonoBehaviour script = component as MonoBehaviour;
			if (!Engine.loading && activeInHierarchy && script != null)
				Engine.Wake(script);
			return component;
		}

		/// Calls the named method on every script of this object, with the value where it takes one.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null)
					continue;
				received = true;
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 0)
					Engine.Invoke(script, method, new object[0]);
				else if (value == null || parameters[0].ParameterType.IsInstanceOfType(value))
					Engine.Invoke(script, method, new object[] { value });
				else
					Debug.Log("SendMessage " + methodName + " has a wrong argument: " + value);
			}
			if (!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// The name is matched whole, so a '/' is just a character here, whereas Unity reads it
			// as a path through the hierarchy.
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}

	/// Enumerates its children, as in the engine.
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parent_;

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			// World position is the parent's position plus localPosition, ignoring the parent's
			// rotation and scale, both of which Unity applies.
			get { return parent_ ? parent_.position + localPosition : localPosition; }
			set { localPosition = parent_ ? value - parent_.position : value; }
		}

		public Quaternion rotation
		{
			get { return parent_ ? parent_.rotation * localRotation : localRotation; }
			set { localRotation = parent_ ? Quaternion.Inverse(parent_.rotation) * value : value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}

		/// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return parent_; }
			set
			{
				Vector3 world = position;
				if (parent_ != null)
					parent_.children.Remove(this);
				parent_ = value;
				if (value != null)
					value.children.Add(this);
				// Only the world position is kept: localRotation and localScale stay as they were,
				// whereas Unity's parent setter also keeps world rotation and scale.
				position = world;
			}
		}
	}
}
