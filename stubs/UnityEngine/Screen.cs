// Stand-in for UnityEngine.Screen: the device's size in pixels, settable by the host (default portrait 640x960).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}
}
