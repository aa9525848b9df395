using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The regular team: table user_regular of usr.db, a character id per slot.
/// </summary>
public class RegularController : MonoBehaviour
{
	public Dictionary<int, string> GetUnits()
	{
		Dictionary<int, string> units = new Dictionary<int, string>();
		using (SqliteDataReader reader = UserData.GetInstance().Command("SELECT slot, character_id FROM user_regular ORDER BY slot").ExecuteReader())
		{
			while (reader.Read())
				units[reader.GetInt32(0)] = reader.GetString(1);
		}
		return units;
	}
}
