/*
 * Holds the integer result codes that the web API code compares against. The fields are public
 * static int rather than const, so any code can reassign them at runtime, and they cannot be used
 * as switch case labels. The values cluster by tens: 10s for uuid and invite code, 20 for
 * parameters, 30 for the database, the 40s for friend records and the 50s for battle and keyword.
 * A lone 100 comes last.
 */
using System;
using UnityEngine;

[Serializable]
public class GWXWebAPIErrorCodeConstantValue
	{
	[NonSerialized()]
	public static int FRIEND_LEVEL_ZERO = -3;
	[NonSerialized()]
	public static int NETWORK_ERROR = -2;
	[NonSerialized()]
	public static int ERROR = -1;
	/// <summary>
	/// Success is 1, not 0, so a zero or default int must not be read as success.
	/// </summary>
	[NonSerialized()]
	public static int ERROR_NONE = 1;
	[NonSerialized()]
	public static int ERROR_UUID_NOT_VALID = 10;
	[NonSerialized()]
	public static int ERROR_UUID_NOT_EXIST = 11;
	[NonSerialized()]
	public static int ERROR_INVITE_CODE_NOT_VALID = 12;
	[NonSerialized()]
	public static int ERROR_IS_SAME_PERSON = 13;
	[NonSerialized()]
	public static int ERROR_PARAM_NOT_VALID = 20;
	[NonSerialized()]
	public static int ERROR_UPDATE_DB_FAIL = 30;
	[NonSerialized()]
	public static int ERROR_FRIEND_USER_NOT_FOUND = 40;
	[NonSerialized()]
	public static int ERROR_ALREADY_IS_FRIEND = 41;
	[NonSerialized()]
	public static int ERROR_NOT_READY_FRIEND = 42;
	[NonSerialized()]
	public static int ERROR_ALREADY_SENT_REQUEST = 43;
	[NonSerialized()]
	public static int ERROR_HAVE_WAITING_REQUEST = 44;
	[NonSerialized()]
	public static int ERROR_FRIEND_RECORD_NOT_FOUND = 45;
	[NonSerialized()]
	public static int ERROR_FRIEND_BOX_FULL = 46;
	[NonSerialized()]
	public static int ERROR_OPPONENT_FRIEND_BOX_FULL = 47;
	[NonSerialized()]
	public static int ERROR_FRIEND_USED = 48;
	[NonSerialized()]
	public static int ERROR_OPP_REQUEST_FULL = 49;
	[NonSerialized()]
	public static int ERROR_BATTLE_INVALID = 50;
	[NonSerialized()]
	public static int ERROR_FRIEND_NAME_NOT_FOUND = 51;
	[NonSerialized()]
	public static int ERROR_KEYWORD_NOT_VALID = 52;
	[NonSerialized()]
	public static int ERROR_FRIEND_HAS_UNKWNON_CHARACTER = 100;
	}
