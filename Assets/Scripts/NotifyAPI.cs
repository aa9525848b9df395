using System;
using UnityEngine;

[Serializable]
public class NotifyAPI
	{
	/// <summary>
	/// Notification type values. These are reassignable statics, not const.
	/// </summary>
	[NonSerialized()]
	public static int FRIEND_LIST_INCREACE_TYPE = 1;
	[NonSerialized()]
	public static int FRIEND_APPROVAL_INCREACE_TYPE = 2;

	/// <summary>
	/// Same payload and form layout as FriendAPI.GetFriendList, without any logging, posted to
	/// /notify/get_notify.
	/// </summary>
	public static WWW GetFriendNotify(string uuid, string client_version)
	{
		string text = "{\"uuid\":\"" + uuid + "\",\"client_version\":\"" + client_version + "\"}";
		text = Pkcs7Encrypter.encrypt(text);
		string url = CommonWebAPI.GetWebApiString() + "/notify/get_notify";
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}
}
