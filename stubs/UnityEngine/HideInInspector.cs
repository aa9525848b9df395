// Stand-in for UnityEngine.HideInInspector: an editor hint only.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class HideInInspector : System.Attribute
	{
	}
}
