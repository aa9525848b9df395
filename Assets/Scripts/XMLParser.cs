using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// Reads XML into Hashtables: each element's child elements by name in ArrayLists, its attributes under "@name" and its
/// text under "_text". Text and attribute values are kept as written, entities and all.
/// </summary>
public class XMLParser
{
	static readonly Regex TOKEN = new Regex(@"<!--.*?-->|<\?.*?\?>|<(/?)([\w:.-]+)((?:\s+[\w:.-]+\s*=\s*(?:""[^""]*""|'[^']*'))*)\s*(/?)>|([^<]+)", RegexOptions.Singleline);
	static readonly Regex ATTRIBUTE = new Regex(@"([\w:.-]+)\s*=\s*(?:""([^""]*)""|'([^']*)')");

	public Hashtable Parse(string xml)
	{
		Hashtable root = new Hashtable();
		Stack open = new Stack();
		open.Push(root);
		foreach (Match m in TOKEN.Matches(xml))
		{
			Hashtable current = (Hashtable)open.Peek();
			if (m.Groups[5].Success)
			{
				current["_text"] = current["_text"] + m.Groups[5].Value;
			}
			else if (m.Groups[1].Value == "/")
			{
				open.Pop();
			}
			else if (m.Groups[2].Success)
			{
				Hashtable element = new Hashtable();
				foreach (Match a in ATTRIBUTE.Matches(m.Groups[3].Value))
					element["@" + a.Groups[1].Value] = a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Value;
				string name = m.Groups[2].Value;
				if (!(current[name] is ArrayList))
					current[name] = new ArrayList();
				((ArrayList)current[name]).Add(element);
				if (m.Groups[4].Value != "/")
					open.Push(element);
			}
		}
		return root;
	}
}
