// Stand-in for UnityEngine.Physics: no physics engine; a ray along z hits the nearest active BoxCollider whose box
// holds it, and overlapping boxes send OnTriggerStay each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		static IEnumerable<BoxCollider> Boxes()
		{
			return Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled).ToList();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			BoxCollider hit = Boxes().Where(b => b.Contains(ray.origin.x, ray.origin.y)).OrderBy(b => b.transform.WorldPosition().z).FirstOrDefault();
			hitInfo = new RaycastHit { collider = hit };
			return hit != null;
		}

		internal static void SendTriggerStay()
		{
			List<BoxCollider> boxes = Boxes().ToList();
			foreach (BoxCollider box in boxes.Where(b => b.gameObject.components.OfType<MonoBehaviour>().Any(m => Messages.Has(m, "OnTriggerStay"))))
				foreach (BoxCollider other in boxes.Where(o => o.gameObject != box.gameObject && box.Overlaps(o)))
					box.gameObject.SendMessage("OnTriggerStay", other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
