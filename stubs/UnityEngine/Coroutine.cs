// Stand-in for UnityEngine.Coroutine: a routine stepped by the player loop until it ends.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		IEnumerator routine;
		object waitFor;
		int steppedFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (routine == null || !owner.gameObject.activeInHierarchy)
			{
				if (routine != null)
					Debug.LogError("No coroutine on the inactive object " + owner.name);
				c.done = true;
				return c;
			}
			Player.coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>Whether what the routine last yielded is over: a wait, a download (the frame waits for it, so that game
		/// time stays independent of the network), another coroutine, or one frame.</summary>
		internal bool Ready
		{
			get
			{
				if (waitFor is WaitForSeconds w)
					return Time.time >= w.until;
				if (waitFor is WWW www)
					return www.WaitDone();
				if (waitFor is Coroutine other)
					return other.done && Time.frameCount > steppedFrame;
				return Time.frameCount > steppedFrame;
			}
		}

		internal void Step()
		{
			steppedFrame = Time.frameCount;
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogException(e);
				return;
			}
			waitFor = routine.Current;
			if (waitFor is WaitForSeconds w)
				w.until = Time.time + w.seconds;
			else if (waitFor is IEnumerator nested)
				waitFor = Start(owner, nested, null);
		}
	}
}
