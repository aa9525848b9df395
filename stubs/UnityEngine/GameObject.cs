// Stand-in for UnityEngine.GameObject: the hierarchy, activation, components and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool inScene;
		internal bool wasActive;
		/// <summary>
		/// Any string is accepted as a tag, while Unity throws for a tag that is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			if (inScene)
			{
				this.inScene = true;
				wasActive = true;
				Player.objects.Add(this);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>Active itself and all its parents, whether or not it is in the scene.</summary>
		internal bool activeChain
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeChain); }
		}

		public bool activeInHierarchy { get { return inScene && !destroyed && activeChain; } }

		public bool active
		{
			get { return activeSelf; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Player.Sync(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transform.SelfAndDescendants())
				t.gameObject.activeSelf = state;
			Player.Sync(this);
		}

		public static GameObject Find(string name)
		{
			// A leading '/' is only trimmed, so "/A/B" matches an active object named A anywhere
			// in the scene, while Unity's Find takes a leading '/' to mean a root object.
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Player.objects.ToArray())
			{
				if (go.name != parts[0] || !go.activeInHierarchy)
					continue;
				if (parts.Length == 1)
					return go;
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy && c is Behaviour b)
				Player.Activate(b);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			return AddComponent(Types.Find(className));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public Component GetComponentInChildren(Type type)
		{
			return transform.SelfAndDescendants().Where(t => t.gameObject.activeChain)
				.Select(t => t.gameObject.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return transform.SelfAndDescendants().Where(t => t.gameObject.activeChain)
				.SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		/// <summary>Calls the method on every behaviour of this object, public or not; an IEnumerator method starts as a coroutine.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
					received |= Messages.Send(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("Nothing on " + name + " takes " + methodName);
		}
	}
}
