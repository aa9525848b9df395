// Stand-in for UnityEngine.BoxCollider: a box of size around its object, in its object's local units; the UI world is
// seen along z, so only x and y count.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Contains(float x, float y, float marginX = 0, float marginY = 0)
		{
			Vector3 c = transform.WorldPosition();
			Vector3 half = Vector3.Scale(transform.WorldScale(), size) * 0.5f;
			return System.Math.Abs(x - c.x) <= System.Math.Abs(half.x) + marginX && System.Math.Abs(y - c.y) <= System.Math.Abs(half.y) + marginY;
		}

		internal bool Overlaps(BoxCollider other)
		{
			Vector3 c = other.transform.WorldPosition();
			Vector3 half = Vector3.Scale(other.transform.WorldScale(), other.size) * 0.5f;
			return Contains(c.x, c.y, System.Math.Abs(half.x), System.Math.Abs(half.y));
		}
	}
}
