// Stand-in for UnityEngine.Texture: a blank placeholder named after its file.
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
