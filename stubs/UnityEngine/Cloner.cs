// Part of the Unity stand-in: Instantiate's copy of a GameObject tree, its components' serialized fields,
// and references inside the tree pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			foreach (Transform t in clone.transform.SelfAndDescendants())
			{
				t.gameObject.inScene = true;
				Player.objects.Add(t.gameObject);
			}
			Player.Sync(clone);
			return clone;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.activeSelf = src.activeSelf;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			// Local rotation is not copied, while Unity's Instantiate keeps the original's
			// rotation.
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			if (parent != null)
				go.transform.parent = parent;
			foreach (Component c in src.components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
				if (c is Behaviour b)
					((Behaviour)copy)._enabled = b._enabled;
			}
			foreach (Transform child in src.transform.children)
				Copy(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>The fields Unity serializes: public ones and [SerializeField] ones, down to the engine's base classes, whose state is not public.</summary>
		internal static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
						yield return f;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialized(src.GetType()))
				f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a && !a.GetType().GetElementType().IsValueType)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			// Instances of serializable classes stay shared with the original here, while Unity's
			// Instantiate gives the copy its own.
			return value;
		}
	}
}
