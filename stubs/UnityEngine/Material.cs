// Stand-in for UnityEngine.Material: holds its texture; nothing is rendered.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;

		public Material(Shader shader)
		{
			name = shader == null ? "Material" : shader.name;
		}
	}
}
