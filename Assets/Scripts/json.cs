using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// A JSON object read from the web API's answers.
/// </summary>
public class json
{
	JsonElement _root;

	public static json fromString(string s)
	{
		return new json { _root = JsonDocument.Parse(s).RootElement };
	}

	/// <summary>The objects of the array at key; empty when the key is absent.</summary>
	public List<json> getList(string key)
	{
		List<json> list = new List<json>();
		JsonElement value;
		if (_root.ValueKind == JsonValueKind.Object && _root.TryGetProperty(key, out value))
			foreach (JsonElement item in value.EnumerateArray())
				list.Add(new json { _root = item });
		return list;
	}

	/// <summary>The value of key as text (numbers as written); null when the key is absent.</summary>
	public string getString(string key)
	{
		JsonElement value;
		if (_root.ValueKind != JsonValueKind.Object || !_root.TryGetProperty(key, out value))
			return null;
		return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
	}
}
