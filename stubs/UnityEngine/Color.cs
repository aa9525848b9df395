// Stand-in for UnityEngine.Color.
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

		public static Color black { get { return new Color(0, 0, 0, 1); } }

		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}
}
