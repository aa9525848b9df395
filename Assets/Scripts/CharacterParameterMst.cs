/*
 * Reads one character's level-1 row from the bundled master database and copies each returned
 * column into a CharacterParameter. The column-name constants serve as both the SQL select list
 * and the keys for mapping values back. Only the requested columns are read and set; the rest keep
 * their defaults. When a level above 1 is asked for, the row goes through
 * CharacterParameterBuilder before it is returned.
 */
using System;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The characters' master data: the level-1 rows of table character_mst in mst.db, built to a level by
/// CharacterParameterBuilder.
/// </summary>
public class CharacterParameterMst
{
	/// <summary>
	/// Each constant is both a column of character_mst and the name GetParameter's loop compares
	/// reader.GetName against, so a renamed column must change here for both the SELECT and the
	/// mapping.
	/// </summary>
	public static string CHARACTER_ID = "character_id";
	public static string NAME = "name";
	public static string RARITY = "rarity";
	public static string ATTACK = "attack";
	public static string HP = "hp";
	public static string FORTIFY_MAX_LEVEL = "fortify_max_level";
	public static string FORTIFY_ENERGY = "fortify_energy";
	public static string BUILD_RATIO_TYPE = "build_ratio_type";
	public static string SPECIAL_EFFECTIVE_TIME = "special_effective_time";
	public static string EVOLUTION_NEXT_ID = "evolution_next_id";
	public static string EVOLUTION_MATERIALS = "evolution_materials";

	/// <summary>
	/// The default select list; its order sets the reader's column order but not the result, since
	/// mapping goes by name.
	/// </summary>
	static readonly string[] ALL_FIELDS = { CHARACTER_ID, NAME, RARITY, ATTACK, HP, FORTIFY_MAX_LEVEL, FORTIFY_ENERGY, BUILD_RATIO_TYPE, SPECIAL_EFFECTIVE_TIME, EVOLUTION_NEXT_ID, EVOLUTION_MATERIALS };

	static CharacterParameterMst _instance;

	public static CharacterParameterMst GetInstance()
	{
		if (_instance == null)
			_instance = new CharacterParameterMst();
		return _instance;
	}

	/// <summary>The master data, read where the app ships it.</summary>
	public static SqliteCommand Command(string sql)
	{
		SqliteCommand command = SqliteManager.GetInstance().GetConnection(Application.streamingAssetsPath + "/mst.db").CreateCommand();
		command.CommandText = sql;
		return command;
	}

	public CharacterParameter GetParameter(string characterID, int level)
	{
		return GetParameter(characterID, level, ALL_FIELDS);
	}

	/// <summary>Reads only the named fields; throws for an unknown character.</summary>
	public CharacterParameter GetParameter(string characterID, int level, string[] fields)
	{
		// Field names are joined straight into the SQL text, so they must be real column names
		// such as the constants above; only the id is bound as a parameter.
		SqliteCommand command = Command("SELECT " + string.Join(", ", fields) + " FROM character_mst WHERE character_id = $id");
		command.Parameters.AddWithValue("$id", characterID);
		CharacterParameter param = new CharacterParameter();
		using (SqliteDataReader reader = command.ExecuteReader())
		{
			// Only the first matching row is used; no row means the id is unknown.
			if (!reader.Read())
				throw new ArgumentException("No character " + characterID);
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string field = reader.GetName(i);
				// Values pass through their string form, so a NULL column becomes an empty string
				// and int.Parse then throws a FormatException.
				string value = Convert.ToString(reader.GetValue(i));
				// Columns whose names match no constant are skipped. specialEffectiveTime parses
				// with the invariant culture, so a stored 1.5 reads as 1.5 on any device locale.
				// evolutionMaterials splits on commas, trims and drops empties, so "a, b,," gives
				// ["a", "b"].
				if (field == CHARACTER_ID) param.characterID = value;
				else if (field == NAME) param.name = value;
				else if (field == RARITY) param.rarity = int.Parse(value);
				else if (field == ATTACK) param.attack = int.Parse(value);
				else if (field == HP) param.hp = int.Parse(value);
				else if (field == FORTIFY_MAX_LEVEL) param.fortifyMaxLevel = int.Parse(value);
				else if (field == FORTIFY_ENERGY) param.fortifyEnergy = int.Parse(value);
				else if (field == BUILD_RATIO_TYPE) param.buildRatioType = int.Parse(value);
				else if (field == SPECIAL_EFFECTIVE_TIME) param.specialEffectiveTime = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				else if (field == EVOLUTION_NEXT_ID) param.evolutionNextID = value;
				else if (field == EVOLUTION_MATERIALS) param.evolutionMaterials = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(m => m.Trim()).ToArray();
			}
		}
		// Rows hold level-1 values, so level 1 or lower returns the row as read; level 5 returns
		// BuildParameter(param, 5).
		return level > 1 ? CharacterParameterBuilder.GetInstance().BuildParameter(param, level) : param;
	}
}
