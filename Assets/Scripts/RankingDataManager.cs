using System.Collections;
using UnityEngine;

/// <summary>
/// The ranking battle's settings from the server (how an action-point recovery is paid and its price per point) and
/// what the battle start hands to the battle: whether it is a super battle, the points spent and their bonus ratio.
/// </summary>
public class RankingDataManager
{
	static RankingDataManager _instance;

	public bool isConnectionSuccess;
	public int recoveryPaidType;
	public int recoveryPrice;
	public bool isSuperBattle;
	public float pointBonusRatio = 1f;
	public int consumedActionPoint;

	public static RankingDataManager GetInstance()
	{
		if (_instance == null)
			_instance = new RankingDataManager();
		return _instance;
	}

	public IEnumerator UpdateActionPointDateFromWebAPI()
	{
		WWW www = CommonWebAPI.Post("/ranking/action_point", "");
		yield return www;
		isConnectionSuccess = www.error == null;
		if (!isConnectionSuccess)
		{
			DebugLogger.LogError("UpdateActionPointDateFromWebAPI: " + www.error);
			yield break;
		}
		json answer = json.fromString(www.text);
		recoveryPaidType = int.Parse(answer.getString("recovery_paid_type"));
		recoveryPrice = int.Parse(answer.getString("recovery_price"));
	}

	/// <summary>The battle bonus for the points spent: 1 for one point, and half a point more for each point after it.</summary>
	public static float GetBonusRatio(int points)
	{
		return points <= 1 ? 1f : 1f + 0.5f * (points - 1);
	}
}
