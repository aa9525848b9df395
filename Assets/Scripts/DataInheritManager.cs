using UnityEngine;

/// <summary>
/// Reads the data-transfer answers. Their fields come encrypted. The result codes index USER_RESULT_CODE (the account
/// requests) and DATA_RESULT_CODE (the save download), whose entries are keys of the language table; 0 is a
/// communication failure and 1 success.
/// </summary>
public static class DataInheritManager
{
	public static string[] USER_RESULT_CODE = Codes("USER_RESULT_CODE_");
	public static string[] DATA_RESULT_CODE = Codes("DATA_RESULT_CODE_");

	static string[] Codes(string prefix)
	{
		string[] codes = new string[16];
		codes[0] = "COMMUNICATION_FAILED";
		for (int i = 1; i < codes.Length; i++)
			codes[i] = prefix + i;
		return codes;
	}

	/// <summary>The answer's result code; 0 when the request or the answer failed.</summary>
	public static int CheckReturnValue(WWW www)
	{
		try
		{
			return www.error == null ? int.Parse(Pkcs7Encrypter.decrypt(json.fromString(www.text).getString("result_code"))) : 0;
		}
		catch (System.Exception e)
		{
			DebugLogger.LogError("CheckReturnValue: " + e.Message);
			return 0;
		}
	}

	public static string GetDataKey(WWW www)
	{
		return Pkcs7Encrypter.decrypt(json.fromString(www.text).getString("key"));
	}
}
