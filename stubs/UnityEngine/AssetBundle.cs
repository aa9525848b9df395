// Stand-in for UnityEngine.AssetBundle. A stand-in bundle is a file whose first line names its main asset's kind
// (Texture, TextAsset, GameObject with prefab text, or a ScriptableObject type with JSON) and the rest is its content.
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }

		internal static AssetBundle Read(string name, byte[] bytes)
		{
			string text = Encoding.UTF8.GetString(bytes);
			int end = text.IndexOf('\n');
			string kind = (end < 0 ? text : text.Substring(0, end)).Trim();
			string content = end < 0 ? "" : text.Substring(end + 1);
			Object asset;
			if (kind == "Texture")
				asset = new Texture();
			else if (kind == "TextAsset")
				asset = new TextAsset(content);
			else if (kind == "GameObject")
				asset = Prefab.Parse(name, content);
			else
				asset = (Object)JsonSerializer.Deserialize(content, Types.Find(kind), new JsonSerializerOptions { IncludeFields = true });
			asset.name = name;
			return new AssetBundle { name = name, mainAsset = asset };
		}

		/// <summary>With unloadAllLoadedObjects, the assets taken from the bundle are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && mainAsset != null)
				Player.DestroyNow(mainAsset);
			mainAsset = null;
		}
	}
}
