// Stand-in for UnityScript's UnityRuntimeServices: the enumeration helpers compiled UnityScript code calls.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator EmptyEnumerator { get { return new object[0].GetEnumerator(); } }

		public static IEnumerator GetEnumerator(object obj)
		{
			return ((IEnumerable)obj).GetEnumerator();
		}

		/// <summary>Writes back a value-type loop variable; the game's loops go over references, so there is nothing to write.</summary>
		public static void Update(IEnumerator e, object newValue)
		{
		}
	}
}
