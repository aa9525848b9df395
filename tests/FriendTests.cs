using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class FriendTests : ServerTest
{
	const string VERSION = "1.0.0";
	static readonly int NONE = GWXWebAPIErrorCodeConstantValue.ERROR_NONE;

	string Register(string uuid, string gwType)
	{
		return Answer(FriendAPI.UpdateLeader(uuid, gwType, "5", "120", VERSION)).getString("invite_code");
	}

	[Fact]
	public void UsersBecomeFriendsThroughRequestAndAccept()
	{
		string a = Register("uuid-a", "101");
		string b = Register("uuid-b", "202");
		Assert.Equal(NONE, ResultCode(FriendAPI.RequestFriend("uuid-a", b, VERSION)));
		Assert.Equal(a, List(FriendAPI.GetRequestFriendList("uuid-b", VERSION), "requests").EnumerateArray().Single().GetProperty("invite_code").GetString());
		Assert.Equal(NONE, ResultCode(FriendAPI.AcceptFriend("uuid-b", a, VERSION)));

		var friendOfA = List(FriendAPI.GetFriendList("uuid-a", VERSION), "friends").EnumerateArray().Single();
		Assert.Equal(b, friendOfA.GetProperty("invite_code").GetString());
		Assert.Equal("202", friendOfA.GetProperty("gw_type").GetString());
		Assert.Equal(a, List(FriendAPI.GetFriendList("uuid-b", VERSION), "friends").EnumerateArray().Single().GetProperty("invite_code").GetString());
		Assert.Empty(List(FriendAPI.GetRequestFriendList("uuid-b", VERSION), "requests").EnumerateArray());

		Assert.Equal(NONE, ResultCode(FriendAPI.DeleteFriend("uuid-a", b, VERSION)));
		Assert.Empty(List(FriendAPI.GetFriendList("uuid-b", VERSION), "friends").EnumerateArray());
		Assert.Equal(GWXWebAPIErrorCodeConstantValue.ERROR_FRIEND_RECORD_NOT_FOUND, ResultCode(FriendAPI.DeleteFriend("uuid-a", b, VERSION)));
	}

	static int Count(UnityEngine.WWW www, int type)
	{
		return List(www, "notify").EnumerateArray().Single(n => n.GetProperty("type").GetInt32() == type).GetProperty("count").GetInt32();
	}

	[Fact]
	public void NotifyCountsNewRequestsAndNewFriends()
	{
		string a = Register("uuid-a", "101");
		string b = Register("uuid-b", "202");
		Assert.Equal(NONE, ResultCode(FriendAPI.RequestFriend("uuid-a", b, VERSION)));
		Assert.Equal(1, Count(NotifyAPI.GetFriendNotify("uuid-b", VERSION), NotifyAPI.FRIEND_APPROVAL_INCREACE_TYPE));
		Assert.Equal(0, Count(NotifyAPI.GetFriendNotify("uuid-a", VERSION), NotifyAPI.FRIEND_LIST_INCREACE_TYPE));

		Assert.Equal(NONE, ResultCode(FriendAPI.AcceptFriend("uuid-b", a, VERSION)));
		Assert.Equal(1, Count(NotifyAPI.GetFriendNotify("uuid-a", VERSION), NotifyAPI.FRIEND_LIST_INCREACE_TYPE));
		Assert.Equal(0, Count(NotifyAPI.GetFriendNotify("uuid-b", VERSION), NotifyAPI.FRIEND_APPROVAL_INCREACE_TYPE));
	}

	[Fact]
	public void ErrorAnswers()
	{
		string a = Register("uuid-a", "101");
		string b = Register("uuid-b", "202");
		Assert.Equal(GWXWebAPIErrorCodeConstantValue.ERROR_IS_SAME_PERSON, ResultCode(FriendAPI.RequestFriend("uuid-a", a, VERSION)));
		Assert.Equal(GWXWebAPIErrorCodeConstantValue.ERROR_INVITE_CODE_NOT_VALID, ResultCode(FriendAPI.RequestFriend("uuid-a", "no-such-code", VERSION)));
		Assert.Equal(GWXWebAPIErrorCodeConstantValue.ERROR_UUID_NOT_EXIST, ResultCode(FriendAPI.GetFriendList("uuid-unknown", VERSION)));
		Assert.Equal(NONE, ResultCode(FriendAPI.RequestFriend("uuid-a", b, VERSION)));
		Assert.Equal(GWXWebAPIErrorCodeConstantValue.ERROR_ALREADY_SENT_REQUEST, ResultCode(FriendAPI.RequestFriend("uuid-a", b, VERSION)));
		Assert.Equal(NONE, ResultCode(FriendAPI.AcceptFriend("uuid-b", a, VERSION)));
		Assert.Equal(GWXWebAPIErrorCodeConstantValue.ERROR_ALREADY_IS_FRIEND, ResultCode(FriendAPI.RequestFriend("uuid-b", a, VERSION)));
	}

	[Fact]
	public void EncrypterRoundTripsAndAWrongKeyDoesNotDecrypt()
	{
		string text = "{\"uuid\":\"abc\",\"client_version\":\"1.0\"}";
		string encrypted = Pkcs7Encrypter.encrypt(text);
		Assert.NotEqual(text, encrypted);
		Assert.Equal(text, Pkcs7Encrypter.decrypt(encrypted));

		using (Aes other = Aes.Create())
		{
			byte[] plain = Encoding.UTF8.GetBytes(text);
			string foreign = System.Convert.ToBase64String(other.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
			string decrypted = null;
			try
			{
				decrypted = Pkcs7Encrypter.decrypt(foreign);
			}
			catch (CryptographicException)
			{
			}
			Assert.NotEqual(text, decrypted);
		}
	}

	[Fact]
	public void JsonReadsStringsNumbersAndAbsentKeys()
	{
		json data = json.fromString("{\"result_code\":1,\"status\":\"abc\"}");
		Assert.Equal("1", data.getString("result_code"));
		Assert.Equal("abc", data.getString("status"));
		Assert.Null(data.getString("error_code"));
	}
}
