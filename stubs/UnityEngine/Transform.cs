// Stand-in for UnityEngine.Transform: parent, children (enumerable), Find("a/b"), local position and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				Player.Sync(gameObject);
			}
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}

		/// <summary>The position in the scene: the local positions down the hierarchy, each scaled by its parents (the host's
		/// API, as the engine's own position).</summary>
		public Vector3 WorldPosition()
		{
			return parent == null ? localPosition : parent.WorldPosition() + Vector3.Scale(parent.WorldScale(), localPosition);
		}

		internal Vector3 WorldScale()
		{
			return parent == null ? localScale : Vector3.Scale(parent.WorldScale(), localScale);
		}

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform d in c.SelfAndDescendants())
					yield return d;
		}
	}
}
