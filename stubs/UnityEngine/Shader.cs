// Stand-in for UnityEngine.Shader: a name only; nothing is rendered.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}
}
