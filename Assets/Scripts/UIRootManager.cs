/*
 * Reports portrait orientation from the current screen size, counting a square screen as portrait.
 */
using UnityEngine;

/// <summary>
/// The screen's orientation.
/// </summary>
public class UIRootManager
{
	static UIRootManager _instance;

	public static UIRootManager GetInstance()
	{
		if (_instance == null)
			_instance = new UIRootManager();
		return _instance;
	}

	public bool isPortrait
	{
		get { return Screen.height >= Screen.width; }
	}
}
