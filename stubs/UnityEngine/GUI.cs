// Stand-in for UnityEngine.GUI: nothing is drawn; a button returns true once after the host clicks the button with
// that text (Click, the host's API).
namespace UnityEngine
{
	public static class GUI
	{
		static string _clicked;

		public static void Click(string text)
		{
			_clicked = text;
		}

		public static bool Button(Rect position, string text)
		{
			if (_clicked != text)
				return false;
			_clicked = null;
			return true;
		}
	}
}
