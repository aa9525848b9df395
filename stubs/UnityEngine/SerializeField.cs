// Stand-in for UnityEngine.SerializeField: a private field that Instantiate copies.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SerializeField : System.Attribute
	{
	}
}
