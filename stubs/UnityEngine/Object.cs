// Stand-in for UnityEngine.Object: names, destroyed objects that compare equal to null, Destroy, Instantiate.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Gives only the name; Unity adds the type in parentheses.
			return name;
		}

		/// <summary>Destroys at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj) && !Player.toDestroy.Contains(obj))
				Player.toDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			Player.DestroyNow(obj);
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go)
				return Cloner.Clone(go);
			if (original is Component c)
			{
				GameObject clone = Cloner.Clone(c.gameObject);
				return clone.components[c.gameObject.components.IndexOf(c)];
			}
			// Other objects come back unchanged here, whereas Unity's Instantiate returns a new
			// copy.
			return original;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.FirstOrDefault(c => type.IsInstanceOfType(c));
		}
	}
}
