// Stand-in for UnityEngine.Camera: the UI camera, looking along z at the screen's centre.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, -1000), new Vector3(0, 0, 1));
		}
	}
}
