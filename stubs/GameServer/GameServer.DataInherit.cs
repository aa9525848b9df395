// Part of the game's server stand-in: data-transfer accounts (an e-mail with a password, belonging to a uuid), the saves
// uploaded with their keys, and the password-reset mails. Result codes follow the game's USER_RESULT_CODE table: 1 done,
// 2 e-mail taken, 3 wrong password, 5 unknown account, 6 no uploaded save, 7 the uuid has an account already; an empty
// uuid, or at upload one with no account, gets the server's ERROR_UUID_NOT_EXIST. The fields the game decrypts are sent
// encrypted.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public class Account
	{
		public string email;
		public string password;
		public string uuid;
	}

	public class Save
	{
		public byte[] data;
		public string key;
		public bool transferred;
	}

	public readonly List<Account> accounts = new List<Account>();
	public readonly Dictionary<string, Save> saves = new Dictionary<string, Save>();
	public readonly List<string> mails = new List<string>();

	static Dictionary<string, object> Encrypted(int resultCode, params (string key, string value)[] fields)
	{
		Dictionary<string, object> answer = fields.ToDictionary(f => f.key, f => (object)Pkcs7Encrypter.encrypt(f.value));
		answer["result_code"] = Pkcs7Encrypter.encrypt(resultCode.ToString());
		return answer;
	}

	Account AccountOf(Dictionary<string, string> p)
	{
		return accounts.FirstOrDefault(a => a.email == p["email"]);
	}

	/// <summary>0 when the account exists and the password is right, else its result code.</summary>
	int CheckLogin(Dictionary<string, string> p, out Account account)
	{
		account = AccountOf(p);
		return account == null ? 5 : account.password != p["password"] ? 3 : 0;
	}

	void AddDataInheritRoutes()
	{
		_routes["/data_inherit/status"] = p => Encrypted(1, ("status", accounts.Any(a => a.uuid == p["uuid"]) ? "1" : "0"));
		_routes["/data_inherit/register"] = p =>
		{
			if (p["uuid"] == "")
				return Encrypted(GWXWebAPIErrorCodeConstantValue.ERROR_UUID_NOT_EXIST);
			if (AccountOf(p) != null)
				return Encrypted(2);
			if (accounts.Any(a => a.uuid == p["uuid"]))
				return Encrypted(7);
			accounts.Add(new Account { email = p["email"], password = p["password"], uuid = p["uuid"] });
			return Encrypted(1);
		};
		_routes["/data_inherit/login"] = p =>
		{
			int code = CheckLogin(p, out Account account);
			return Encrypted(code == 0 ? 1 : code);
		};
		_routes["/data_inherit/upload"] = p =>
		{
			if (!accounts.Any(a => a.uuid == p["uuid"]))
				return Encrypted(GWXWebAPIErrorCodeConstantValue.ERROR_UUID_NOT_EXIST);
			saves[p["uuid"]] = new Save { data = Convert.FromBase64String(p["data"]), key = p["key"] };
			return Encrypted(1);
		};
		_routes["/data_inherit/forgot"] = p =>
		{
			if (AccountOf(p) == null)
				return Encrypted(5);
			mails.Add(p["email"] + " " + p["language"]);
			return Encrypted(1);
		};
		_routes["/data_inherit/download"] = p =>
		{
			int code = CheckLogin(p, out Account account);
			if (code == 0 && !saves.ContainsKey(account.uuid))
				code = 6;
			return code == 0 ? saves[account.uuid].data : new Dictionary<string, object> { { "error_code", Pkcs7Encrypter.encrypt(code.ToString()) } };
		};
		_routes["/data_inherit/is_valid"] = p =>
		{
			Account account = AccountOf(p);
			return account == null || !saves.ContainsKey(account.uuid) ? Encrypted(6) : Encrypted(1, ("key", saves[account.uuid].key));
		};
		_routes["/data_inherit/succeeded"] = p =>
		{
			if (!saves.ContainsKey(p["uuid"]))
				return Encrypted(6);
			saves[p["uuid"]].transferred = true;
			return Encrypted(1);
		};
	}
}
