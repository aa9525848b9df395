using UnityEngine;

/// <summary>
/// The web API's base URL and the log requests that several screens send. As in FriendAPI, each log posts its JSON,
/// encrypted, as the single form field "params"; the save's uuid and the app version are always in it.
/// </summary>
public static class CommonWebAPI
{
	/// <summary>Posts the save's uuid, the app version and the other fields (JSON members, each led by a comma).</summary>
	public static WWW Post(string path, string fields)
	{
		string text = "{\"uuid\":\"" + UserData.GetInstance().GetColumn(UserData.UUID) + "\",\"client_version\":\"" + ConstantValue.CLIENT_VERSION + "\"" + fields + "}";
		WWWForm form = new WWWForm();
		form.AddField("params", Pkcs7Encrypter.encrypt(text));
		return new WWW(GetWebApiString() + path, form);
	}

	public static WWW EnhancementWriteLog(int consumeEnergy, string getSoldier)
	{
		return Post("/log/enhancement", ",\"consume_energy\":\"" + consumeEnergy + "\",\"get_soldier\":\"" + getSoldier + "\"");
	}

	public static WWW RecoveryActionPointButtonByGEMWriteLog(int consumeGem)
	{
		return Post("/log/recovery_action_point", ",\"paid_type\":\"gem\",\"consume\":\"" + consumeGem + "\"");
	}

	public static WWW RecoveryActionPointButtonByEnergyWriteLog(int consumeEnergy)
	{
		return Post("/log/recovery_action_point", ",\"paid_type\":\"energy\",\"consume\":\"" + consumeEnergy + "\"");
	}

	public static WWW TutorialWriteLog()
	{
		return Post("/log/tutorial", "");
	}

	public static string GetWebApiString()
	{
		return ConstantValue.WEB_API_URL;
	}
}
