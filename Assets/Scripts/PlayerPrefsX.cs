using UnityEngine;

/// <summary>
/// PlayerPrefs for more types: a bool is stored as the int 1 or 0.
/// </summary>
public static class PlayerPrefsX
{
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
