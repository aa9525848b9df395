/*
 * Lazily creates one wrapper around the Java AdcropManager singleton, fetched through its static
 * getInstance on the first GetInstance call; OpenAdcrop forwards to that Java object's openAdcrop.
 */
using UnityEngine;

public class AdcropManagerAndroid
{
	private static AdcropManagerAndroid _instance;
	private AndroidJavaObject _adcropManager;
	
	private AdcropManagerAndroid()
	{
		AndroidJavaClass adcropManagerClass = new AndroidJavaClass("jp.mivabex.adcrop.AdcropManager");
		_adcropManager = adcropManagerClass.CallStatic<AndroidJavaObject>("getInstance");
	}
	
	public static AdcropManagerAndroid GetInstance()
	{
		if(_instance == null)
			_instance = new AdcropManagerAndroid();
		return _instance;
	}
	
	public void OpenAdcrop()
	{
		_adcropManager.Call("openAdcrop");
	}
}
