/*
 * Reads and writes one row per character through a single shared instance that is created on first
 * use. Reads and writes all build their commands through Command, which binds the id and a value.
 * Each write runs two statements in order: it inserts a bare row for the id, then applies a SET
 * clause to that row.
 */
using Microsoft.Data.Sqlite;

/// <summary>
/// The characters in the save: table user_character of usr.db, one row per character id. A character without a row
/// is at level 1 with a count of 0.
/// </summary>
public class UserCharacterStatus
{
	static UserCharacterStatus _instance;

	public static UserCharacterStatus GetInstance()
	{
		if (_instance == null)
			_instance = new UserCharacterStatus();
		return _instance;
	}

	public void Init()
	{
		UserData.GetInstance().Init();
	}

	public CharacterStatus GetStatus(string characterID)
	{
		CharacterStatus status = new CharacterStatus();
		using (SqliteDataReader reader = Command("SELECT fortify_level, character_count FROM user_character WHERE character_id = $id", characterID, 0).ExecuteReader())
		{
			// With no matching row, the returned status keeps whatever values a new
			// CharacterStatus holds.
			if (reader.Read())
			{
				status.fortifyLevel = reader.GetInt32(0);
				status.characterCount = reader.GetInt32(1);
			}
		}
		return status;
	}

	public void UpdateEnhanceLevel(string characterID, int delta)
	{
		Update("fortify_level = fortify_level + $value", characterID, delta);
	}

	public void UpdateCharacterFortifyLevel(string characterID, int level)
	{
		Update("fortify_level = $value", characterID, level);
	}

	public void UpdateCharacterCount(string characterID, int count)
	{
		Update("character_count = $value", characterID, count);
	}

	public void AddCharacterCount(string characterID, int count)
	{
		Update("character_count = character_count + $value", characterID, count);
	}

	void Update(string set, string characterID, int value)
	{
		// The insert makes sure a row exists, so the UPDATE always finds a match. Without it,
		// writes to a new id would change nothing.
		Command("INSERT OR IGNORE INTO user_character (character_id) VALUES ($id)", characterID, value).ExecuteNonQuery();
		// set is joined into the SQL text. The four callers pass fixed clauses, and the id and
		// value stay bound parameters.
		Command("UPDATE user_character SET " + set + " WHERE character_id = $id", characterID, value).ExecuteNonQuery();
	}

	static SqliteCommand Command(string sql, string characterID, int value)
	{
		SqliteCommand command = UserData.GetInstance().Command(sql);
		command.Parameters.AddWithValue("$id", characterID);
		command.Parameters.AddWithValue("$value", value);
		return command;
	}
}
