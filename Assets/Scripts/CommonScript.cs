using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Helpers shared by several screens.
/// </summary>
public static class CommonScript
{
	/// <summary>Letters and digits only.</summary>
	public static bool IsValidInput(string s)
	{
		return Regex.IsMatch(s, "^[A-Za-z0-9]*$");
	}

	/// <summary>The device's time to the millisecond, for the logs.</summary>
	public static string GetDate()
	{
		return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
	}

	/// <summary>The digits of s.</summary>
	public static string ExtractNumbers(string s)
	{
		return Regex.Replace(s, "[^0-9]", "");
	}

	/// <summary>Opens the Tapjoy offer wall.</summary>
	public static void FireTapJoy()
	{
		TapjoyPlugin.ShowOffers();
	}

	/// <summary>The URL of the files shipped in StreamingAssets.</summary>
	public static string GetAssetPath()
	{
		return "file://" + Application.streamingAssetsPath + "/";
	}
}
