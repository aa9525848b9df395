/// <summary>
/// Names shared by the windows' items.
/// </summary>
public static class WindowItemManager
{
	/// <summary>The function a window's item buttons send to the window.</summary>
	public static string TARGET_FUNCTION_NAME = "OnTap";
}
