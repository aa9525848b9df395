// Part of the game's server stand-in: users, friend requests and friend links, and the notifications of the requests
// and friends that are new since the user last listed them.
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public class User
	{
		public string uuid;
		public string invite_code;
		public string name;
		public string gw_type = "";
		public string gw_level = "";
		public string gw_strength = "";
		public string client_version = "";
		public readonly HashSet<User> friends = new HashSet<User>();
		public readonly List<User> requests = new List<User>();
		public readonly HashSet<User> newFriends = new HashSet<User>();
		public readonly HashSet<User> newRequests = new HashSet<User>();
	}

	public readonly Dictionary<string, User> users = new Dictionary<string, User>();

	/// <summary>Registers a user, as the game's account creation does; the invite code is the server's.</summary>
	public User AddUser(string uuid, string name)
	{
		lock (_lock)
		{
			if (!users.TryGetValue(uuid, out User user))
				users[uuid] = user = new User { uuid = uuid, invite_code = (10000001 + users.Count).ToString() };
			user.name = name ?? user.name ?? user.invite_code;
			return user;
		}
	}

	/// <summary>Makes n friends for the user, leading with the game's characters in turn, the last on a newer client; the user leads with the first.</summary>
	public void AddFriends(string uuid, int n)
	{
		string[] leaders = { "11000101", "11000301", "11000901", "11001501" };
		User user = AddUser(uuid, null);
		user.gw_type = leaders[0];
		user.gw_level = "1";
		user.gw_strength = "100";
		user.client_version = ConstantValue.CLIENT_VERSION;
		for (int i = 0; i < n; i++)
		{
			User friend = AddUser("friend-" + i, "Friend " + i);
			friend.gw_type = leaders[i % leaders.Length];
			friend.gw_level = (1 + i % 10).ToString();
			friend.gw_strength = (100 * (i + 1)).ToString();
			friend.client_version = i == n - 1 ? "9.0.0" : ConstantValue.CLIENT_VERSION;
			user.friends.Add(friend);
			friend.friends.Add(user);
		}
	}

	static object Entry(User u)
	{
		return new { u.invite_code, u.name, u.gw_type, u.gw_level, u.gw_strength, u.client_version };
	}

	void AddFriendRoutes()
	{
		_routes["/user/update_leader"] = p => WithUser(p, u =>
		{
			u.gw_type = p["gw_type"];
			u.gw_level = p["gw_level"];
			u.gw_strength = p["gw_strength"];
			return Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("invite_code", u.invite_code));
		}, true);
		_routes["/friend/list_friend"] = p => WithUser(p, u =>
		{
			u.newFriends.Clear();
			return Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("friends", u.friends.Select(Entry).ToList()));
		});
		_routes["/friend/list_request"] = p => WithUser(p, u =>
		{
			u.newRequests.Clear();
			return Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("requests", u.requests.Select(Entry).ToList()));
		});
		_routes["/friend/list_user"] = p => WithUser(p, u =>
			Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("users", users.Values.Where(o => o != u).Select(Entry).ToList())));
		_routes["/friend/find"] = p => WithUser(p, u =>
			Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("users", users.Values
				.Where(o => o != u && (o.invite_code.Contains(p["keyword"]) || (o.name ?? "").Contains(p["keyword"]))).Select(Entry).ToList())));
		_routes["/friend/request"] = p => WithFriend(p, (u, f) =>
		{
			if (u.friends.Contains(f))
				return GWXWebAPIErrorCodeConstantValue.ERROR_ALREADY_IS_FRIEND;
			if (f.requests.Contains(u))
				return GWXWebAPIErrorCodeConstantValue.ERROR_ALREADY_SENT_REQUEST;
			f.requests.Add(u);
			f.newRequests.Add(u);
			return GWXWebAPIErrorCodeConstantValue.ERROR_NONE;
		});
		_routes["/friend/accept"] = p => WithFriend(p, (u, f) =>
		{
			if (!u.requests.Remove(f))
				return GWXWebAPIErrorCodeConstantValue.ERROR_FRIEND_RECORD_NOT_FOUND;
			u.newRequests.Remove(f);
			u.friends.Add(f);
			f.friends.Add(u);
			f.newFriends.Add(u);
			return GWXWebAPIErrorCodeConstantValue.ERROR_NONE;
		});
		_routes["/friend/reject"] = p => WithFriend(p, (u, f) =>
		{
			u.newRequests.Remove(f);
			return u.requests.Remove(f) ? GWXWebAPIErrorCodeConstantValue.ERROR_NONE : GWXWebAPIErrorCodeConstantValue.ERROR_FRIEND_RECORD_NOT_FOUND;
		});
		_routes["/friend/delete"] = p => WithFriend(p, (u, f) =>
		{
			if (!u.friends.Remove(f))
				return GWXWebAPIErrorCodeConstantValue.ERROR_FRIEND_RECORD_NOT_FOUND;
			f.friends.Remove(u);
			f.newFriends.Remove(u);
			return GWXWebAPIErrorCodeConstantValue.ERROR_NONE;
		});
		_routes["/friend/borrow"] = p => WithFriend(p, (u, f) => Record("borrow " + u.invite_code + " " + f.invite_code));
		_routes["/friend/win"] = p => WithFriend(p, (u, f) => Record("win " + u.invite_code + " " + f.invite_code + " " + p["battle_unique_id"]));
		_routes["/notify/get_notify"] = p => WithUser(p, u => Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("notify", new[]
		{
			new { type = NotifyAPI.FRIEND_LIST_INCREACE_TYPE, count = u.newFriends.Count },
			new { type = NotifyAPI.FRIEND_APPROVAL_INCREACE_TYPE, count = u.newRequests.Count },
		})));
	}

	int Record(string line)
	{
		log.Add(line);
		return GWXWebAPIErrorCodeConstantValue.ERROR_NONE;
	}

	/// <summary>Runs the handler for the asking user, known by uuid (update_leader registers an unknown one).</summary>
	object WithUser(Dictionary<string, string> p, System.Func<User, object> handler, bool register = false)
	{
		if (!users.TryGetValue(p["uuid"], out User user))
		{
			if (!register)
				return Answer(GWXWebAPIErrorCodeConstantValue.ERROR_UUID_NOT_EXIST);
			user = AddUser(p["uuid"], null);
		}
		user.client_version = p["client_version"];
		return handler(user);
	}

	/// <summary>Runs the handler for the asking user and the other user, known by invite code.</summary>
	object WithFriend(Dictionary<string, string> p, System.Func<User, User, int> handler)
	{
		return WithUser(p, u =>
		{
			User f = users.Values.FirstOrDefault(o => o.invite_code == p["friend_invite_code"]);
			if (f == null)
				return Answer(GWXWebAPIErrorCodeConstantValue.ERROR_INVITE_CODE_NOT_VALID);
			if (f == u)
				return Answer(GWXWebAPIErrorCodeConstantValue.ERROR_IS_SAME_PERSON);
			return Answer(handler(u, f));
		});
	}
}
