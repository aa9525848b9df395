using UnityEngine;

public class AmoadManagerAndroid
{
	public static string SID = "YOUR_AMOAD_SID";
	
	private static AmoadManagerAndroid _instance;
	private AndroidJavaObject _amoadObject;
	
	private AmoadManagerAndroid()
	{
		AndroidJavaClass amoadWrapper = new AndroidJavaClass("jp.mivabex.amoad.AmoadManager");
		_amoadObject = amoadWrapper.CallStatic<AndroidJavaObject>("GetInstance");
      	// SID is read only here, so changing it after the first GetInstance has no effect.
      	_amoadObject.Call("setSid",SID);
	}
	
	public static AmoadManagerAndroid GetInstance()
	{
		if(_instance == null)
			_instance = new AmoadManagerAndroid();
		return _instance;
	}
	
	/// <summary>
	/// アニメーションをするかしないかを設定
	/// </summary>
	/// <param name='isRotation'>
	/// 回転するのであれば true を
	/// </param>
	private void SetClickAnimationRotation(bool isRotation)
	{
		// The flag is sent to Java as the int 1 or 0.
		if( isRotation ) _amoadObject.Call("setClickAnimationRotation",1);
		else _amoadObject.Call("setClickAnimationRotation",0);
	}
	
	/// <summary>
	/// アニメーションの回転方向を設定
	/// </summary>
	/// <param name='rotationType'>
	/// Number of rotation type.</param>
	private void SetRotationAnimation(int rotationType)
	{
		_amoadObject.Call("setRotationAnimation",rotationType);
    }
	
	/// <summary>
	/// バナーを消す
	/// </summary>
	public void DestroyAd()
	{
		_amoadObject.Call("destroyAd");
	}
	
	/// <summary>
	/// アドを表示する
	/// </summary>
	public void ShowAd()
	{
		_amoadObject.Call("showAd");
	}
	
	/// <summary>
	/// アドを非表示
	/// </summary>
	public void HideAd()
	{
		_amoadObject.Call("hideAd");
	}
	
	/// <summary>
	/// param : posX 広告表示位置X
	/// param : posY 広告表示位置Y
	/// param : width 広告の幅
	/// param : height 広告の高さ
	/// param : orientation 広告の向き
	/// </summary>
	public void CreateAd(int posX, int posY,int width,int height,int orientation)
	{
		Debug.Log("CreateAd");
		object[] parameters = new object[] {posX,posY,width,height,orientation};
		// Arguments go in this order: posX, posY, width, height, orientation.
		_amoadObject.Call("CreateAd",parameters);

        //初期状態では回るアニメーションに設定
      	SetClickAnimationRotation(true);
      	SetRotationAnimation(1);
	}
	
	/// <summary>
	/// アニメーションを開始.
	/// </summary>
	public void StartRotation()
	{
		_amoadObject.Call("startRotation");
	}
	
	/// <summary>
	/// アニメーションを止める.
	/// </summary>
	public void StopRotation()
	{
		_amoadObject.Call("stopRotation");
	}

	public float getScreenDensity()
	{
      	return _amoadObject.Call<float>("getScreenDensity");
	}
}
