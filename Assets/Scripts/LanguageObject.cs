/*
 * Holds a string table as two parallel serialized lists and serves it as a Hashtable, filled
 * either from those lists or from localization XML.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanguageObject : ScriptableObject
{
	public List<string> Keys;
	public List<string> Values;

	Hashtable _table;
	
	/// <summary>
	/// Builds the table once from Keys and Values by index, with later duplicate keys overwriting
	/// earlier ones; Values needs at least as many items as Keys.
	/// </summary>
	public Hashtable GetHashable()
	{
		if(_table == null)
		{
			_table=new Hashtable();
			for(int i=0; i<Keys.Count; i++)
			{
				_table[Keys[i]] = Values[i];
			}
		}
		return _table;
	}
	
	public void SetXML(string xml)
	{
		Keys = new List<string>();
		Values = new List<string>();
		_table=new Hashtable();
		XMLParser xmlParser = new XMLParser();
		Hashtable res = (Hashtable)xmlParser.Parse(xml);
		// Expects the parsed root to hold an entries element whose entry children each carry a
		// name attribute and text.
		ArrayList entrysArr = (ArrayList)(((ArrayList)res["entries"])[0] as Hashtable)["entry"];
		foreach(Hashtable entry in entrysArr)
		{
			string stringName = (string)entry["@name"];
			// Missing text becomes an empty string through the concatenation, before trimming and
			// unescaping.
			string stringValue = (entry["_text"]+"").Trim();
			stringValue = StringExtensions.UnescapeXML(stringValue);

			Keys.Add(stringName);
			Values.Add(stringValue);
			
			_table[stringName]=stringValue;
		}
	}
}
