using System.Collections;
using UnityEngine;

/// <summary>
/// The texts of the current language, from its LanguageObject table: the one set by LanguageAsset, else the one shipped
/// under Resources/Languages/ScriptableObject.
/// </summary>
public static class Language
{
	static LanguageCode _language = LanguageCode.EN;
	static LanguageObject _languageObject;

	public static LanguageCode CurrentLanguage()
	{
		return _language;
	}

	public static void SetLanguageObject(LanguageObject obj)
	{
		_languageObject = obj;
	}

	/// <summary>Reads the table from the language XML.</summary>
	public static void parserData(string text)
	{
		LanguageObject obj = ScriptableObject.CreateInstance<LanguageObject>();
		obj.SetXML(text);
		SetLanguageObject(obj);
	}

	/// <summary>The text of key; the key itself when the table has none.</summary>
	public static string Get(string key)
	{
		if (_languageObject == null)
			_languageObject = Resources.Load("Languages/ScriptableObject/" + CurrentLanguage() + "_Latest", typeof(LanguageObject)) as LanguageObject;
		Hashtable table = _languageObject == null ? null : _languageObject.GetHashable();
		return table != null && table.ContainsKey(key) ? (string)table[key] : key;
	}
}
