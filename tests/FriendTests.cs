/*
 * Runs the friend request flow directly against the fake server's friend and notify APIs, without
 * any window. Two users register leaders to get invite codes; one sends a request and the other
 * accepts it, after which each friend list names the other.
 */
using System.Linq;
using Xunit;

public class FriendTests : ServerTest
{
	const string VERSION = "1.0.0";
	static readonly int NONE = GWXWebAPIErrorCodeConstantValue.ERROR_NONE;

	string Register(string uuid, string gwType)
	{
		return Answer(FriendAPI.UpdateLeader(uuid, gwType, "5", "120", VERSION)).getString("invite_code");
	}

	/// <summary>
	/// Returns the count of the one notify entry with the given type. Single throws if that type is
	/// missing or appears twice.
	/// </summary>
	static int Count(UnityEngine.WWW www, int type)
	{
		return List(www, "notify").EnumerateArray().Single(n => n.GetProperty("type").GetInt32() == type).GetProperty("count").GetInt32();
	}

	[Fact]
	public void UsersBecomeFriendsThroughRequestAndAccept()
	{
		string a = Register("uuid-a", "101");
		string b = Register("uuid-b", "202");
		Assert.Equal(NONE, ResultCode(FriendAPI.RequestFriend("uuid-a", b, VERSION)));
		// The request shows as one pending approval for the receiver and is listed under the
		// requester's invite code.
		Assert.Equal(1, Count(NotifyAPI.GetFriendNotify("uuid-b", VERSION), NotifyAPI.FRIEND_APPROVAL_INCREACE_TYPE));
		Assert.Equal(a, List(FriendAPI.GetRequestFriendList("uuid-b", VERSION), "requests").EnumerateArray().Single().GetProperty("invite_code").GetString());
		Assert.Equal(NONE, ResultCode(FriendAPI.AcceptFriend("uuid-b", a, VERSION)));

		var friendOfA = List(FriendAPI.GetFriendList("uuid-a", VERSION), "friends").EnumerateArray().Single();
		Assert.Equal(b, friendOfA.GetProperty("invite_code").GetString());
		Assert.Equal("202", friendOfA.GetProperty("gw_type").GetString());
		Assert.Equal(a, List(FriendAPI.GetFriendList("uuid-b", VERSION), "friends").EnumerateArray().Single().GetProperty("invite_code").GetString());
	}
}
