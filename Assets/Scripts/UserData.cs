/*
 * Reads and writes single columns of the player's save row in the writable usr.db under
 * persistentDataPath, opened through SqliteManager. Every Command call first runs Init, which
 * copies in the bundled database when the file is missing. Column names are joined into the SQL
 * text, while values are bound as parameters. The UPDATE statements carry no WHERE clause, so they
 * apply to every row of user_data, which holds the single save row.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The player's save: the one row of the user_data table in usr.db. The usr.db bundled in StreamingAssets is copied to
/// persistentDataPath on first use.
/// </summary>
public class UserData
{
	/// <summary>
	/// These names go verbatim into SQL as column names through GetColumn, UpdateColumn and Add.
	/// </summary>
	public static string UUID = "uuid";
	public static string INVITE_CODE = "invite_code";
	public static string FIRST_LOGIN_DATE = "first_login_date";
	public static string TUTORIAL_STATUS = "tutorial_status";
	public static string ENERGY = "energy";
	public static string GEM = "gem";
	public static string ACTION_POINT = "action_point";
	public static string ACTION_POINT_UPDATE_DATE = "action_point_update_date";
	public static string CHARACTER_COUNT_LIMIT = "character_count_limit";
	public static string SORT_TYPE = "sort_type";
	public static string LAST_PLAY_STAGE = "last_play_stage";
	public static string CLEARED_STAGE_COUNT = "cleared_stage_count";

	public const string FILE_NAME = "usr.db";

	static UserData _instance;

	public static UserData GetInstance()
	{
		if (_instance == null)
			_instance = new UserData();
		// Init runs on every call, not only at creation, so a save file that has been removed is
		// copied back in on the next access.
		_instance.Init();
		return _instance;
	}

	public static string FilePath
	{
		get { return Application.persistentDataPath + "/" + FILE_NAME; }
	}

	/// <summary>Puts the bundled save in place when there is none.</summary>
	public void Init()
	{
		if (!File.Exists(FilePath))
		{
			// Every SqliteManager connection is closed before the copy, not only those to usr.db.
			SqliteManager.GetInstance().CloseAll();
			File.Copy(Path.Combine(Application.streamingAssetsPath, FILE_NAME), FilePath);
		}
	}

	public SqliteCommand Command(string sql)
	{
		Init();
		SqliteCommand command = SqliteManager.GetInstance().GetConnection(FilePath).CreateCommand();
		command.CommandText = sql;
		return command;
	}

	public string GetColumn(string column)
	{
		// An empty table makes ExecuteScalar return null and Convert.ToString return an empty
		// string, so GetGEM and GetEnergy then throw in int.Parse.
		return System.Convert.ToString(Command("SELECT " + column + " FROM user_data").ExecuteScalar());
	}

	public void UpdateColumn(string column, string value)
	{
		SqliteCommand command = Command("UPDATE user_data SET " + column + " = $value");
		command.Parameters.AddWithValue("$value", value);
		command.ExecuteNonQuery();
	}

	public int GetGEM()
	{
		return int.Parse(GetColumn(GEM));
	}

	public void ReduceGEM(int value)
	{
		// Negates the amount for Add, so ReduceGEM(50) runs gem = gem + -50.
		Add(GEM, -value);
	}

	public int GetEnergy()
	{
		return int.Parse(GetColumn(ENERGY));
	}

	public void AddEnergy(int value)
	{
		Add(ENERGY, value);
	}

	public void Add(string column, int value)
	{
		// The sum is computed inside SQLite in one statement, with no separate read; Add(ENERGY,
		// 5) on an energy of 10 stores 15.
		SqliteCommand command = Command("UPDATE user_data SET " + column + " = " + column + " + $value");
		command.Parameters.AddWithValue("$value", value);
		command.ExecuteNonQuery();
	}
}
