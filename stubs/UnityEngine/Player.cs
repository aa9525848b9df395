// Part of the Unity stand-in: the player loop, the host's own API (Frame, Run, Reset, Broadcast).
// Each frame advances time by a fixed step, calls Start once, then Update, OnTriggerStay, coroutines, invokes, OnGUI and
// deferred destroys.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>
		/// Each frame advances time by this fixed step, unlike Unity, where the frame time follows
		/// real time.
		/// </summary>
		public const float Step = 1f / 30f;

		internal class Invoke
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal float at;
			internal float repeatRate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		internal static readonly List<Object> toDestroy = new List<Object>();

		static IEnumerable<Behaviour> Running()
		{
			return objects.ToArray().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Behaviour>().ToArray()).Where(b => b.enabled && b.gameObject.activeInHierarchy);
		}

		public static void Frame()
		{
			Time.Advance(Step);
			foreach (Behaviour b in Running().Where(b => !b.started).ToArray())
			{
				b.started = true;
				Messages.Send(b, "Start", null);
			}
			foreach (Behaviour b in Running())
				Messages.Call(b, "Update", null);
			// OnTriggerStay comes after Update here, but Unity runs physics and its trigger
			// messages before Update in each frame.
			Physics.SendTriggerStay();
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready)
					c.Step();
			coroutines.RemoveAll(c => c.done);
			foreach (Invoke i in invokes.ToArray())
			{
				while (invokes.Contains(i) && i.owner.gameObject != null && Time.time >= i.at)
				{
					i.at += i.repeatRate;
					Messages.Call(i.owner, i.methodName, null);
				}
			}
			foreach (Behaviour b in Running())
				Messages.Call(b, "OnGUI", null);
			foreach (Object o in toDestroy.ToArray())
				DestroyNow(o);
			toDestroy.Clear();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f; t += Step)
				Frame();
		}

		/// <summary>Empties the scene and sets time, screen and the quit flag back to their start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			Time.Reset();
			Screen.width = 640;
			Screen.height = 960;
			Application.quitRequested = false;
			Resources.Clear();
		}

		/// <summary>The objects at the top of the scene.</summary>
		public static GameObject[] Roots()
		{
			return objects.Where(g => g.transform.parent == null).ToArray();
		}

		/// <summary>Sends a message to every active object, as the engine sends OnApplicationPause.</summary>
		public static void Broadcast(string methodName, object value)
		{
			foreach (GameObject go in objects.ToArray())
				go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Calls Awake, OnEnable or OnDisable where an object's activity in the scene has changed.</summary>
		internal static void Sync(GameObject root)
		{
			foreach (Transform t in root.transform.SelfAndDescendants())
			{
				GameObject go = t.gameObject;
				bool now = go.activeInHierarchy;
				if (now == go.wasActive)
					continue;
				go.wasActive = now;
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
				{
					if (now)
						Activate(b);
					else
					{
						coroutines.Where(c => c.owner == b).ToList().ForEach(c => c.done = true);
						if (b.enabled && b.awoken)
							Messages.Send(b, "OnDisable", null);
					}
				}
			}
		}

		internal static void Activate(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Messages.Send(b, "Awake", null);
			}
			if (b.enabled && b.gameObject.activeInHierarchy)
				Messages.Send(b, "OnEnable", null);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null)
				return;
			GameObject root = o as GameObject;
			if (root == null)
			{
				Component c = o as Component;
				if (c != null)
				{
					// Destroying a single component sends it no OnDisable or OnDestroy in this
					// stub, but Unity calls both on a MonoBehaviour that is destroyed.
					c.gameObject.components.Remove(c);
					coroutines.Where(x => x.owner == c).ToList().ForEach(x => x.done = true);
				}
				o.destroyed = true;
				return;
			}
			if (root.inScene)
			{
				root.SetActive(false);
				foreach (Transform t in root.transform.SelfAndDescendants())
					foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().Where(b => b.awoken).ToArray())
						Messages.Send(b, "OnDestroy", null);
			}
			if (root.transform.parent != null)
				root.transform.parent.children.Remove(root.transform);
			foreach (Transform t in root.transform.SelfAndDescendants())
			{
				objects.Remove(t.gameObject);
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(c => c.destroyed = true);
			}
		}
	}
}
