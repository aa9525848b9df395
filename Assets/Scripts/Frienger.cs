using UnityEngine;

public class Frienger {
	private static Frienger _instance;
	
	private string _app_id;
	private string _app_secret_key;
	private string _userId;
	private string _userName;
	private string _uuid;
	private bool _debugMode;
	private AndroidJavaObject _friengerObj;
	private AndroidJavaObject _currentActivity;
	private AndroidJavaClass _ajc;

	private string jsonUrl = "http://sandbox.example/apps/GW.json";
	
	public Frienger()
	{
		#if UNITY_ANDROID
		_friengerObj = new AndroidJavaObject("jp.oneofthem.frienger.FriengerPlugin");						
		_ajc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		#endif		
	}

	public static Frienger GetInstance()
	{
		if( _instance == null )
		{
			_instance = new Frienger();			
		}		
		return _instance;	
	}
	
	public void init(string app_id, string app_secret_key, string userId, string userName)
	{
		_app_id = app_id;
		_app_secret_key = app_secret_key;
		_userId = userId;	
		_userName = userName;
		#if UNITY_ANDROID
		_friengerObj.Call( "init", app_id, app_secret_key, userId, userName, _debugMode, jsonUrl);
		#endif	
	}
	
	public void init(string app_id, string app_secret_key, string userId, string uuid, string userName)
	{
		_app_id = app_id;
		_app_secret_key = app_secret_key;
		_userId = userId;
		_uuid = uuid;		
		_userName = userName;
		#if UNITY_ANDROID
		_friengerObj.Call( "init", app_id, app_secret_key, userId, uuid, userName, _debugMode, jsonUrl);
		#endif	
	}

	public void startCommunity(string[] parameter)
	{
		#if UNITY_ANDROID
		_currentActivity = _ajc.GetStatic<AndroidJavaObject> ("currentActivity");
		_friengerObj.Call("startCommunity", _currentActivity, parameter );
		#endif	
	}
	
	public bool isCommunityRunning()
	{
		#if UNITY_ANDROID
		return _friengerObj.Call<bool>("isRunningCommunity");
		#else
		return false;
		#endif
	}
	
	
	public int getNotificationNumber()
	{
		#if UNITY_ANDROID
		_currentActivity = _ajc.GetStatic<AndroidJavaObject>( "currentActivity" );
		return _friengerObj.Call<int>("getNotificationNumber", _currentActivity);
		#else
		return 0;
		#endif	
	}
}
