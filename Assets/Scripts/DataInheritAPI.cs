using UnityEngine;

/// <summary>
/// The data-transfer requests. As in FriendAPI, each builds a flat JSON object, encrypts it with Pkcs7Encrypter and posts
/// it as the single form field "params" to a path appended to CommonWebAPI.GetWebApiString().
/// </summary>
public static class DataInheritAPI
{
	static WWW Post(string path, params string[] keysAndValues)
	{
		System.Collections.Generic.Dictionary<string, string> fields = new System.Collections.Generic.Dictionary<string, string>();
		for (int i = 0; i < keysAndValues.Length; i += 2)
			fields[keysAndValues[i]] = keysAndValues[i + 1];
		WWWForm form = new WWWForm();
		form.AddField("params", Pkcs7Encrypter.encrypt(System.Text.Json.JsonSerializer.Serialize(fields)));
		return new WWW(CommonWebAPI.GetWebApiString() + "/data_inherit/" + path, form);
	}

	public static WWW GetStatus(string uuid)
	{
		return Post("status", "uuid", uuid);
	}

	public static WWW RegisterUserInfoForDataInherit(string uuid, string email, string password, string language)
	{
		return Post("register", "uuid", uuid, "email", email, "password", password, "language", language);
	}

	public static WWW Login(string uuid, string email, string password)
	{
		return Post("login", "uuid", uuid, "email", email, "password", password);
	}

	/// <summary>The save goes as Base64 text.</summary>
	public static WWW UploadUserData(string uuid, string hashKey, byte[] data)
	{
		return Post("upload", "uuid", uuid, "key", hashKey, "data", System.Convert.ToBase64String(data));
	}

	/// <summary>Answers the uploaded save's bytes, or a JSON object with an encrypted error_code.</summary>
	public static WWW DownloadUserData(string email, string password)
	{
		return Post("download", "email", email, "password", password);
	}

	/// <summary>Answers the key the save was uploaded with.</summary>
	public static WWW IsValidData(string email)
	{
		return Post("is_valid", "email", email);
	}

	public static WWW UpdateUserDataSucceded(string uuid)
	{
		return Post("succeeded", "uuid", uuid);
	}

	public static WWW ForgotUserInfoForDataInherit(string email, string language)
	{
		return Post("forgot", "email", email, "language", language);
	}
}
