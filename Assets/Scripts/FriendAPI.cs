/*
 * Builds the web requests for the friend endpoints and one user endpoint. Each static method joins
 * its string arguments into a flat JSON object whose values are all quoted strings. It passes that
 * text through Pkcs7Encrypter.encrypt and posts the result as the single form field "params" to
 * CommonWebAPI.GetWebApiString() plus a fixed path. The methods share no state, and each returns
 * its WWW at once without waiting for the reply.
 */
using System;
using UnityEngine;

[Serializable]
public class FriendAPI
	{
	/// <summary>
	/// Sends only uuid and client_version. The key order is fixed by the concatenation, so uuid "a"
	/// and version "1.0" give {"uuid":"a","client_version":"1.0"} before encryption.
	/// </summary>
	public static WWW GetFriendList(string uuid, string client_version)
	{
		DebugLogger.Log("GetFriendList()");
		string text = "{\"uuid\":\"" + uuid + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("before Pkcs7Encrypter.encrypt");
		// The plain JSON is replaced by the encrypter's output, so only that output is put into
		// the form.
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("after Pkcs7Encrypter.encrypt");
		string url = CommonWebAPI.GetWebApiString() + "/friend/list_friend";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		// The whole payload travels in this one field, and the URL carries no query string.
		form.AddField("params", text);
		// Constructing a WWW with a form starts a POST immediately. The caller must yield on or
		// poll the returned object before reading its text or error.
		return new WWW(url, form);
	}

	/// <summary>
	/// Same shape as GetFriendList, with friend_invite_code placed between uuid and client_version.
	/// RequestFriend, AcceptFriend, RejectFriend and BorrowFriend send this same three-field body
	/// and differ only in the path.
	/// </summary>
	public static WWW DeleteFriend(string uuid, string friend_invite_code, string client_version)
	{
		DebugLogger.Log("DeleteFriend()");
		string text = "{\"uuid\":\"" + uuid + "\",\"friend_invite_code\":\"" + friend_invite_code + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("before Pkcs7Encrypter.encrypt");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("after Pkcs7Encrypter.encrypt");
		string url = CommonWebAPI.GetWebApiString() + "/friend/delete";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	/// <summary>
	/// keyword is inserted into the JSON exactly as passed, between uuid and client_version.
	/// </summary>
	public static WWW FindFriend(string uuid, string keyword, string client_version)
	{
		DebugLogger.Log("FindFriend()");
		string text = "{\"uuid\":\"" + uuid + "\",\"keyword\":\"" + keyword + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("before Pkcs7Encrypter.encrypt");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("after Pkcs7Encrypter.encrypt");
		string url = CommonWebAPI.GetWebApiString() + "/friend/find";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	public static WWW RequestFriend(string uuid, string friend_invite_code, string client_version)
	{
		DebugLogger.Log("RequestFriend()");
		string text = "{\"uuid\":\"" + uuid + "\",\"friend_invite_code\":\"" + friend_invite_code + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("before Pkcs7Encrypter.encrypt");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("after Pkcs7Encrypter.encrypt");
		string url = CommonWebAPI.GetWebApiString() + "/friend/request";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	/// <summary>
	/// From here on, the methods log the encrypted payload itself rather than only before and after
	/// markers.
	/// </summary>
	public static WWW GetRequestFriendList(string uuid, string client_version)
	{
		DebugLogger.Log("GetRequestFriendList()");
		string text = "{\"uuid\":\"" + uuid + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("original jsonString built");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("encrypt jsonString: " + text);
		string url = CommonWebAPI.GetWebApiString() + "/friend/list_request";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	public static WWW AcceptFriend(string uuid, string friend_invite_code, string client_version)
	{
		DebugLogger.Log("AcceptFriend()");
		string text = "{\"uuid\":\"" + uuid + "\",\"friend_invite_code\":\"" + friend_invite_code + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("original jsonString built");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("encrypt jsonString: " + text);
		string url = CommonWebAPI.GetWebApiString() + "/friend/accept";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	public static WWW RejectFriend(string uuid, string friend_invite_code, string client_version)
	{
		DebugLogger.Log("RejectFriend()");
		string text = "{\"uuid\":\"" + uuid + "\",\"friend_invite_code\":\"" + friend_invite_code + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("original jsonString built");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("encrypt jsonString: " + text);
		string url = CommonWebAPI.GetWebApiString() + "/friend/reject";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	public static WWW GetListUserFriend(string uuid, string client_version)
	{
		DebugLogger.Log("GetListUserFriend()");
		string text = "{\"uuid\":\"" + uuid + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("original jsonString built");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("encrypt jsonString: " + text);
		string url = CommonWebAPI.GetWebApiString() + "/friend/list_user";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	public static WWW BorrowFriend(string uuid, string friend_invite_code, string client_version)
	{
		DebugLogger.Log("BorrowFriend()");
		string text = "{\"uuid\":\"" + uuid + "\",\"friend_invite_code\":\"" + friend_invite_code + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("original jsonString built");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("encrypt jsonString: " + text);
		string url = CommonWebAPI.GetWebApiString() + "/friend/borrow";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	/// <summary>
	/// Adds battle_unique_id as a fourth field after friend_invite_code, giving a body with the
	/// keys uuid, friend_invite_code, battle_unique_id and client_version in that order.
	/// </summary>
	public static WWW WinFriend(string uuid, string friend_invite_code, string battle_unique_id, string client_version)
	{
		DebugLogger.Log("WinFriend()");
		string text = "{\"uuid\":\"" + uuid + "\",\"friend_invite_code\":\"" + friend_invite_code + "\",\"battle_unique_id\":\"" + battle_unique_id + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("original jsonString built");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("encrypt jsonString: " + text);
		string url = CommonWebAPI.GetWebApiString() + "/friend/win";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}

	/// <summary>
	/// Posts to /user/update_leader instead of a /friend path. Level and strength are taken as
	/// strings and sent quoted, so callers convert numbers first: a level of 12 arrives as "12",
	/// not 12.
	/// </summary>
	public static WWW UpdateLeader(string uuid, string gw_type, string gw_level, string gw_strength, string client_version)
	{
		DebugLogger.Log("UpdateLeader()");
		string text = "{\"uuid\":\"" + uuid + "\",\"gw_type\":\"" + gw_type + "\",\"gw_level\":\"" + gw_level + "\",\"gw_strength\":\"" + gw_strength + "\",\"client_version\":\"" + client_version + "\"}";
		DebugLogger.Log("original jsonString built");
		text = Pkcs7Encrypter.encrypt(text);
		DebugLogger.Log("encrypt jsonString: " + text);
		string url = CommonWebAPI.GetWebApiString() + "/user/update_leader";
		DebugLogger.Log("urlStr: " + url);
		WWWForm form = new WWWForm();
		form.AddField("params", text);
		return new WWW(url, form);
	}
}
