/*
 * Start logs timestamps around two ways of stripping digits from a sample string. It then waits
 * for a web request and logs the response text, and finally fills and reads two small
 * dictionaries. The GUI button calls CommonScript.FireTapJoy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TapjoyTest : MonoBehaviour
{
	private Dictionary<string, string> _myLocalPresentDict;
	
	public TapjoyTest()
	{
	}

	public virtual WWW GetItemListFromWeb()
	{
		string apiUrl = "http://items.example/";
		WWW request = new WWW(apiUrl);
		
		// The coroutine only yields the request. The caller returns the same WWW and yields it
		// itself, so the waiting happens in Start.
		StartCoroutine(YieldWWW(request));
		
		return request;
	}

	public virtual IEnumerator YieldWWW(WWW www)
	{
		yield return www;
	}

	public virtual IEnumerator Start()
	{
		string abc = "1234567890AIUEO";
		DebugLogger.Log(CommonScript.GetDate());
		for (int j = 0; j < 100; j++)
		{
			for (int i = 0; i < 10; i++)
			{
				// After the first pass no digits remain, leaving "AIUEO", so the other 99 passes
				// replace nothing.
				abc = abc.Replace(i.ToString(), string.Empty);
			}
		}
		DebugLogger.Log(abc);
		
		string bcd = "1234567890AIUEO";
		DebugLogger.Log(CommonScript.GetDate());
		for (int j = 0; j < 100; j++)
		{
			// The result is discarded and strings are immutable, so bcd keeps its digits and the
			// later log prints the original text.
			CommonScript.ExtractNumbers(bcd);
		}
		DebugLogger.Log(CommonScript.GetDate());
		DebugLogger.Log(bcd);
		
		WWW request = GetItemListFromWeb();		
		yield return request;
		DebugLogger.Log(request.text);
		
		_myLocalPresentDict = new Dictionary<string, string>();
		_myLocalPresentDict["8"]= "eight";
		_myLocalPresentDict["15"]= "fifteen";
		_myLocalPresentDict["17"]= "seventeen";
		DebugLogger.Log(_myLocalPresentDict["17"]);
		DebugLogger.Log(_myLocalPresentDict["8"]);
		
		// The dictionary is replaced with a new one holding the same three entries.
		_myLocalPresentDict = new Dictionary<string, string>();
		_myLocalPresentDict["8"]= "eight";
		_myLocalPresentDict["15"]= "fifteen";
		_myLocalPresentDict["17"]= "seventeen";
		DebugLogger.Log(_myLocalPresentDict["8"]);
		DebugLogger.Log(_myLocalPresentDict["8"]);
		DebugLogger.Log(_myLocalPresentDict["17"]);
	}

	public virtual void OnGUI()
	{
		if (GUI.Button(new Rect(15, 100, 450, 100), "test")) CommonScript.FireTapJoy();
	}
}
