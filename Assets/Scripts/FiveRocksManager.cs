/*
 * Wraps the FiveRocksUnity.FiveRocks analytics calls behind a lazily created singleton, so game
 * code reports user attributes, purchases and events through one instance. Most methods forward
 * their arguments unchanged. TrackStageClear first derives an event name from the area type and
 * difficulty, and SetCohortRange first derives a range label from a list of bounds. Two getters
 * read progress values from UserData rather than from FiveRocks, and the instance keeps no state
 * beyond its static reference.
 */
using UnityEngine;

public class FiveRocksManager
{
	#region const enum
	public enum CohortType
	{
		NONE = 0,
		/// <summary>
		/// ユーザー登録日.
		/// </summary>
		REGIST = 1,
		/// <summary>
		/// 確認.
		/// </summary>
		CHECK = 5,
	}
	#endregion

	#region const enum
	/// <summary>
	/// TrackStageClear casts its int areaType to this enum, so the default numbering (NONE 0,
	/// NORMAL 1, SPECIAL 2, RANKING 3) is what callers must pass.
	/// </summary>
	private enum AreaType
	{
		NONE,
		NORMAL,
		SPECIAL,
		RANKING,
	}
	#endregion

	#region singleton
	private static FiveRocksManager _instance;
	
    /// <summary>
    /// Registers itself as the static instance only when none exists yet; GetInstance then assigns
    /// the same object again.
    /// </summary>
    private FiveRocksManager()
	{
		if(_instance != null) return;
		_instance = this;
	}
	
	/// <summary>
	/// インスタンスを返します.
	/// </summary>
	public static FiveRocksManager GetInstance()
	{
		if(_instance == null) _instance = new FiveRocksManager();
		return _instance;
	}
	#endregion
	
	/// <summary>
	/// ユーザーIDを設定します.
	/// </summary>
	public void SetUserId(string str)
	{
		FiveRocksUnity.FiveRocks.SetUserId(str);
	}
	
	/// <summary>
	/// ユーザーレベルを設定します.
	/// </summary>
	public void SetUserLevel(int num)
	{
		FiveRocksUnity.FiveRocks.SetUserLevel(num);
	}
	
	/// <summary>
	/// ユーザーステージ進行度を設定します.
	/// </summary>
	public void SetUserStageProgress(int num)
	{
		FiveRocksUnity.FiveRocks.SetUserFriendCount(num);
	}
	
	/// <summary>
	/// 値が属する範囲をコホート変数に設定します.
	/// </summary>
	private void SetCohortRange(int type, int[] array, int num)
	{
		// Treats array as ascending lower bounds and labels the bucket just below the first bound
		// greater than num. With {0,10,20} and num 5 the label is "0-9", a one-wide bucket such as
		// {3,4} with num 3 gives just "3", and num 25 falls through to "20-".
		for(int i=1; i< array.Length; ++i){
			if(num<array[i]){
				string value = array[i-1]==array[i]-1 ? "" + array[i-1] : "" + array[i-1] + "-" + (array[i]-1);
				FiveRocksUnity.FiveRocks.SetUserCohortVariable(type, value);
				return;
			}
		}
		
		FiveRocksUnity.FiveRocks.SetUserCohortVariable(type, array[array.Length-1]+"-");
	}
		
	/// <summary>
	/// コホート変数を設定します.
	/// </summary>
	public void SetUserCohortVariable(int type, string str)
	{
		FiveRocksUnity.FiveRocks.SetUserCohortVariable(type, str);
	}
	
	/// <summary>
	/// 課金情報を送信します.
	/// </summary>
	public void TrackPurchase(string item, string code, double price)
	{
		Debug.LogError("SendTrackParchase item = " + item + " code = " + code + " price = " + price);
                
		FiveRocksUnity.FiveRocks.TrackPurchase(item, code, price, string.Empty);
	}
	
	/// <summary>
	/// ステージクリアイベントを送信します.
	/// </summary>
    public void TrackStageClear(int areaID, int stageID, int difficulty, int areaType)
    {
		string eventName = string.Empty;
		// For NONE or any int outside the enum, eventName stays empty and the event is still sent
		// with it.
		switch((AreaType)areaType)
		{
			case AreaType.NORMAL:
				eventName = difficulty==2 ? "StageClearHard" : "StageClear";
			break;
			case AreaType.SPECIAL:
				eventName = "StageClearSpecial";
			break;
			case AreaType.RANKING:
				eventName = "StageClearRanking";
			break;
		}
		
		// The derived name is passed as the category, and a label such as "3 - 7" for area 3,
		// stage 7 is passed as the event name.
		TrackEvent(eventName, "" + areaID + " - " + stageID, 0);
	}
	
    /// <summary>
	/// エリアクリアイベントを送信します.
	/// </summary>
    public void TrackAreaClear(string areaName)
    {
		TrackEvent("AreaClear", areaName, 0);
	}
	
	/// <summary>
	/// 最後にプレイしたステージを返します.
	/// </summary>
	public string GetUserLastPlayStage()
	{
		return UserData.GetInstance().GetColumn(UserData.LAST_PLAY_STAGE);
	}

	/// <summary>
	/// クリアしたステージ数を返します.
	/// </summary>
	public string GetStageProgressString()
	{
		return UserData.GetInstance().GetColumn(UserData.CLEARED_STAGE_COUNT);
	}

	/// <summary>
	/// 任意のイベントを送信します.
	/// </summary>
    public void TrackEvent(string category, string eventName, int amount)
    {
        FiveRocksUnity.FiveRocks.TrackEvent(category, eventName, amount);
    }
    
	/// <summary>
	/// 値付きの任意のイベントを送信します.
	/// </summary>
    public void TrackEvent(string category, string eventName, string param1, string param2, string value1Name, long value1, string value2Name, long value2)
    {
        FiveRocksUnity.FiveRocks.TrackEvent(category, eventName, param1, param2, value1Name, value1, value2Name, value2);
    }

	/// <summary>
	/// 任意のイベントを送信します.
	/// </summary>
    public void TrackEvent(string category, string eventName, string param1, string param2)
    {
        FiveRocksUnity.FiveRocks.TrackEvent(category, eventName, param1, param2, 0L);
    }
}
