// Stand-in for UnityEngine.Component: a part of a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		/// <summary>
		/// Takes any string, while Unity throws for a tag that is not defined in the project.
		/// </summary>
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Animation animation { get { return go.animation; } }

		public Collider collider { get { return go.collider; } }

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public Component GetComponentInChildren(Type t)
		{
			return go.GetComponentInChildren(t);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return go.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessage(methodName, value, options);
		}
	}
}
