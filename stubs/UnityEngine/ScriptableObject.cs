// Stand-in for UnityEngine.ScriptableObject: an asset of public fields.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}
}
