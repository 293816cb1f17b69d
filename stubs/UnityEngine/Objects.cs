// Stand-in for the Unity engine (not the engine): objects, components and the transform
// hierarchy. A child keeps its local pose and follows its parent's position and rotation; scale
// is not inherited.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal GameObject owner { get { return this as GameObject ?? ((Component)this).gameObject; } }

		public static Object Instantiate (Object original)
		{
			// The copy keeps the original's name in this stub, where Unity appends "(Clone)" to
			// it, so Find with the original's name can return a copy here.
			GameObject copy = original.owner.Copy();
			return original is GameObject ? copy : copy.components[original.owner.components.IndexOf((Component)original)];
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			copy.owner.transform.position = position;
			copy.owner.transform.rotation = rotation;
			return copy;
		}

		// Done at the end of the frame.
		public static void Destroy (Object obj)
		{
			// Passing a component destroys its whole object in this stub, while Unity removes only
			// that component.
			Host.destroyed.Add(obj.owner);
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool active = true;

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			foreach (Type type in components)
				AddComponent(type);
			scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent (Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponent<T> () where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public static GameObject Find (string name)
		{
			return scene.FirstOrDefault(o => o.active && o.name == name);
		}

		public static GameObject FindWithTag (string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return scene.Where(o => o.active && o.tag == tag).ToArray();
		}

		// Calls the method on each behaviour that has it, private ones too, with the value when
		// the method takes one.
		public void SendMessage (string methodName, object value = null)
		{
			// A message that no behaviour has a method for is ignored in this stub, while Unity by
			// default logs an error that the message has no receiver.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Call(methodName, value);
		}

		internal GameObject Copy ()
		{
			GameObject copy = (GameObject)MemberwiseClone();
			copy.components = components.Select(c => c.CopyTo(copy)).ToList();
			scene.Add(copy);
			foreach (Transform child in transform)
				child.gameObject.Copy().transform.Attach(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public Component GetComponent (Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo (GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public static void print (object message)
		{
			Console.WriteLine(message);
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Host.Run(this, routine);
		}

		public void StartCoroutine_Auto (IEnumerator routine)
		{
			Host.Run(this, routine);
		}

		internal void Call (string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A Start or other method that returns IEnumerator is only created here, so its body
			// never runs, while Unity runs such a Start as a coroutine.
			if (method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		internal override Component CopyTo (GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
			copy.started = false;
			return copy;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 oldPosition = position;
				Quaternion oldRotation = rotation;
				Attach(value);
				position = oldPosition;
				rotation = oldRotation;
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection (Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate (Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void Translate (float x, float y, float z)
		{
			position = position + rotation * new Vector3(x, y, z);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToList().GetEnumerator();
		}

		// Keeps the local pose.
		internal void Attach (Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}

		internal override Component CopyTo (GameObject owner)
		{
			Transform copy = (Transform)base.CopyTo(owner);
			copy.parentTransform = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}
}
