// Part of the Unity stand-in: reads prefab text. One object a line, two spaces of indent a level:
// "Name: ComponentType ...". A line "ComponentType.field = value" (or .field.subfield, for a serializable class held in a
// field) under an object sets that field; the value is a number,
// true/false, "text", a path from the prefab root ("." for the root, "A/B" below it) giving the GameObject, Transform
// or component of the field's type there, "Resources/path" for an asset (a prefab, a texture, a material), or "a, b, c"
// for an array, a list or a vector.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	static class Prefab
	{
		static readonly Regex fieldLine = new Regex(@"^(\s*)(\w+)\.([\w.]+)\s*=\s*(.*)$");
		static readonly Regex objectLine = new Regex(@"^(\s*)([^:]+):\s*(.*)$");

		internal static GameObject Parse(string name, string text)
		{
			List<(int indent, GameObject go)> stack = new List<(int, GameObject)>();
			List<(GameObject go, string type, string field, string value)> fields = new List<(GameObject, string, string, string)>();
			GameObject root = null;
			foreach (string line in text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")))
			{
				Match m = fieldLine.Match(line);
				int indent = line.Length - line.TrimStart().Length;
				while (stack.Count > 0 && stack[stack.Count - 1].indent >= indent)
					stack.RemoveAt(stack.Count - 1);
				if (m.Success)
				{
					fields.Add((stack[stack.Count - 1].go, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value.Trim()));
					continue;
				}
				m = objectLine.Match(line);
				GameObject go = new GameObject(m.Groups[2].Value.Trim(), false);
				if (stack.Count > 0)
					go.transform.parent = stack[stack.Count - 1].go.transform;
				else
					root = go;
				foreach (string type in m.Groups[3].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					go.AddComponent(Types.Find(type));
				stack.Add((indent, go));
			}
			root.name = name;
			foreach ((GameObject go, string type, string field, string value) in fields)
			{
				object target = type == "GameObject" ? go : type == "Transform" ? go.transform : go.GetComponent(Types.Find(type));
				if (type == "GameObject" && field == "active")
				{
					go.activeSelf = bool.Parse(value);
					continue;
				}
				string[] path = field.Split('.');
				for (int i = 0; i < path.Length - 1; i++)
				{
					FieldInfo outer = target.GetType().GetField(path[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (outer.GetValue(target) == null)
						outer.SetValue(target, Activator.CreateInstance(outer.FieldType));
					target = outer.GetValue(target);
				}
				MemberInfo member = target.GetType().GetMember(path[path.Length - 1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault();
				if (member == null)
					throw new ArgumentException("No member " + type + "." + field + " in prefab " + name);
				if (member is FieldInfo f)
					f.SetValue(target, Value(value, f.FieldType, root));
				else
					((PropertyInfo)member).SetValue(target, Value(value, ((PropertyInfo)member).PropertyType, root));
			}
			return root;
		}

		static object Value(string text, Type type, GameObject root)
		{
			if (type == typeof(string))
				return JsonSerializer.Deserialize<string>(text);
			if (type.IsEnum)
				return Enum.Parse(type, text);
			if (type.IsPrimitive)
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type) && text.StartsWith("\""))
				return Resources.Load(JsonSerializer.Deserialize<string>(text), type);
			if (typeof(Object).IsAssignableFrom(type))
			{
				Transform t = text == "." ? root.transform : root.transform.Find(text);
				if (t == null)
					throw new ArgumentException("No object " + text + " in prefab " + root.name);
				return type == typeof(GameObject) ? t.gameObject : (object)t.gameObject.GetComponent(type);
			}
			string[] items = Regex.Split(text, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)").Select(s => s.Trim()).ToArray();
			if (type.IsArray || typeof(IList).IsAssignableFrom(type))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Length; i++)
				{
					if (type.IsArray)
						list[i] = Value(items[i], element, root);
					else
						list.Add(Value(items[i], element, root));
				}
				return list;
			}
			object vector = Activator.CreateInstance(type);
			FieldInfo[] parts = type.GetFields();
			for (int i = 0; i < items.Length; i++)
				parts[i].SetValue(vector, float.Parse(items[i], CultureInfo.InvariantCulture));
			return vector;
		}
	}
}
