// Stand-in for UnityEngine.Resources: loads Assets/Resources/<path>.<ext>. A prefab gives a GameObject kept out of the
// scene, other art a blank placeholder named after the file, text a TextAsset, an .asset (JSON of public fields) a
// ScriptableObject of the type asked; a missing file gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.Name;
			if (!loaded.TryGetValue(key, out Object asset))
			{
				string dir = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
				string file = Directory.Exists(dir)
					? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
				asset = file == null ? null : Read(file, systemTypeInstance);
				if (asset != null && !systemTypeInstance.IsInstanceOfType(asset))
					asset = null;
				loaded[key] = asset;
			}
			return asset;
		}

		internal static Object Read(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".prefab":
					return Prefab.Parse(name, File.ReadAllText(file));
				case ".txt":
				case ".xml":
				case ".bytes":
					return new TextAsset(File.ReadAllText(file)) { name = name };
				case ".asset":
					Object so = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true });
					so.name = name;
					return so;
				case ".wav":
				case ".ogg":
				case ".mp3":
					return new AudioClip { name = name };
				case ".mat":
					return new Material(null) { name = name };
				default:
					return type == typeof(Material) ? new Material(null) { name = name } : new Texture { name = name };
			}
		}

		internal static void Clear()
		{
			loaded.Clear();
		}
	}
}
