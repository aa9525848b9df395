// Stand-in for the Tapjoy offer-wall plugin: prints each call.
using System;

public static class TapjoyPlugin
{
	public static void ShowOffers()
	{
		Console.WriteLine("TapjoyPlugin.ShowOffers");
	}
}
