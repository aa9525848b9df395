// Part of the Unity stand-in: finds and calls a behaviour's method by name, as the engine and SendMessage do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			if (!cache.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
				cache[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		internal static bool Has(object target, string name)
		{
			return Find(target.GetType(), name).Length > 0;
		}

		/// <summary>Calls the method and returns what it returns; null when there is none.</summary>
		internal static object Call(Behaviour target, string name, object arg)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? methods.FirstOrDefault();
			if (m == null)
				return null;
			object[] args = new object[0];
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new[] { arg == null || p.IsInstanceOfType(arg) ? arg : p.IsEnum ? Enum.Parse(p, arg.ToString(), true) : arg is IConvertible ? Convert.ChangeType(arg, p) : arg };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>Calls the method if the behaviour has it; an IEnumerator result starts as a coroutine.</summary>
		internal static bool Send(Behaviour target, string name, object arg)
		{
			if (!Has(target, name))
				return false;
			object result = Call(target, name, arg);
			if (result is IEnumerator routine && target is MonoBehaviour mb)
				mb.StartCoroutine(routine);
			return true;
		}
	}
}
