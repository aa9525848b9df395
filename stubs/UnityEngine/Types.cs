// Part of the Unity stand-in: finds a component type by its class name, as AddComponent(string) and prefabs name them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Types
	{
		static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

		internal static Type Find(string name)
		{
			if (cache.TryGetValue(name, out Type type))
				return type;
			try
			{
				Assembly.Load("Game");
			}
			catch (Exception)
			{
			}
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
				.FirstOrDefault(t => t != null);
			if (type == null)
				throw new ArgumentException("No type named " + name);
			return cache[name] = type;
		}
	}
}
