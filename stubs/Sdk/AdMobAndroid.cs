// Stand-in for the AdMob Android plugin: prints each call. The device's screen density is settable by the host.
using System;

public static class AdMobAndroid
{
	public static float screenDensity = 2f;

	public static void init(string publisherId)
	{
		Console.WriteLine("AdMobAndroid.init " + publisherId);
	}

	public static float getScreenDensity()
	{
		return screenDensity;
	}

	public static void createBanner(AdMobAndroidAd type, float xPos, float yPos)
	{
		Console.WriteLine("AdMobAndroid.createBanner " + type + " " + xPos + " " + yPos);
	}

	public static void hideBanner(bool shouldHide)
	{
		Console.WriteLine("AdMobAndroid.hideBanner " + shouldHide);
	}
}
