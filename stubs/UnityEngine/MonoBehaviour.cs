// Stand-in for UnityEngine.MonoBehaviour: coroutines and timed invokes run by the player loop.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// An unknown method name gives a finished coroutine silently in this stub; Unity logs an
	/// error.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Coroutine.Start(this, (IEnumerator)Messages.Call(this, methodName, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Player.coroutines.Where(c => c.owner == this && c.methodName == methodName))
				c.done = true;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Player.invokes.Add(new Player.Invoke { owner = this, methodName = methodName, at = Time.time + time, repeatRate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Player.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}
	}
}
