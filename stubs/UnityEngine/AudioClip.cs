// Stand-in for UnityEngine.AudioClip: a blank placeholder named after its file.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
