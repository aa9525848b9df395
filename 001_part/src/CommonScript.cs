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

	/// <summary>The URL of the files shipped in StreamingAssets.</summary>
	public static string GetAssetPath()
	{
		return "file://" + Application.streamingAssetsPath + "/";
	}
}
