// Stand-in for the i-mobile ad plugin: prints each call; created views get ids 1, 2, 3, ...
using System;

public static class iMobile
{
	static int _lastViewId;

	public static int createIMobileAdView_Android(int publisherId, int spotId, int x, int y)
	{
		_lastViewId++;
		Console.WriteLine("iMobile.createIMobileAdView_Android " + publisherId + " " + spotId + " " + x + " " + y + " -> " + _lastViewId);
		return _lastViewId;
	}

	public static void showIMobileAdView(int viewId)
	{
		Console.WriteLine("iMobile.showIMobileAdView " + viewId);
	}

	public static void hideIMobileAdView(int viewId)
	{
		Console.WriteLine("iMobile.hideIMobileAdView " + viewId);
	}
}
