/*
 * Wraps a Java push-notification class behind a lazily created singleton. The constructor fetches
 * Unity's current activity, turns debug mode on and calls Init with that activity and an empty
 * string, before either channel method forwards a name to the class's static methods.
 */
using UnityEngine;

public class PushNotificationManager
{
	private static PushNotificationManager _instance;
	private static AndroidJavaClass parseManager;

	public PushNotificationManager ()
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		parseManager = new AndroidJavaClass ("jp.mivabex.pushnotification.ParseManager");
		parseManager.CallStatic ("SetDebug", true);
		parseManager.CallStatic ("Init", currentActivity, string.Empty);
	}

	public static PushNotificationManager GetInstance() {
		if (_instance == null) {
			_instance = new PushNotificationManager();
		}
		return _instance;
	}

	public void RegisterChannel (string channel)
	{
		// The field is static and set only by the constructor, so this check skips the call until
		// an instance exists.
		if (parseManager != null) {
			parseManager.CallStatic ("RegisterChannel", channel);
		}
	}
	
	public void UnRegisterChannel (string channel)
	{
		if (parseManager != null) {
			parseManager.CallStatic ("UnRegisterChannel", channel);
		}
	}
}
