// Stand-in for UnityEngine.ScriptableObject: an asset of public fields.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
