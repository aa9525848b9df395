// Stand-in for the AdMob Android plugin's banner sizes.
public enum AdMobAndroidAd
{
	phone320x50,
}
