using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The characters the player holds, in the sort order kept in the save. Its object also hosts coroutines that
/// outlive the windows.
/// </summary>
public class UserCharacter : MonoBehaviour
{
	/// <summary>The sort orders; each is the name of its button on the sort panel.</summary>
	public enum SortType
	{
		Id,
		Level,
		Rarity,
		Attack,
	}

	static UserCharacter _instance;

	readonly List<CharacterStatusParameter> _characters = new List<CharacterStatusParameter>();

	public static UserCharacter instance
	{
		get
		{
			if (!_instance)
				_instance = new GameObject("UserCharacter").AddComponent<UserCharacter>();
			return _instance;
		}
	}

	public SortType sortType
	{
		get { return (SortType)Enum.Parse(typeof(SortType), UserData.GetInstance().GetColumn(UserData.SORT_TYPE)); }
	}

	/// <summary>The held characters (a count above 0), one entry per character id, sorted; always the same list.</summary>
	public List<CharacterStatusParameter> Characters()
	{
		_characters.Clear();
		using (SqliteDataReader reader = UserData.GetInstance().Command("SELECT character_id FROM user_character WHERE character_count > 0").ExecuteReader())
		{
			while (reader.Read())
				_characters.Add(GetCharacterStatusParameter(reader.GetString(0)));
		}
		Sort();
		return _characters;
	}

	/// <summary>Sorts by the saved sort type: id ascending, the others descending with the id after.</summary>
	public void Sort()
	{
		SortType type = sortType;
		Func<CharacterStatusParameter, int> key = c => type == SortType.Level ? c.status.fortifyLevel : type == SortType.Rarity ? c.param.rarity : type == SortType.Attack ? c.param.attack : 0;
		_characters.Sort((a, b) => key(a) != key(b) ? key(b).CompareTo(key(a)) : string.CompareOrdinal(a.param.characterID, b.param.characterID));
	}

	public void Sort(SortType sortType)
	{
		UserData.GetInstance().UpdateColumn(UserData.SORT_TYPE, sortType.ToString());
		Sort();
	}

	/// <summary>How many characters are held, all counts added.</summary>
	public int GetTotal()
	{
		return Convert.ToInt32(UserData.GetInstance().Command("SELECT TOTAL(character_count) FROM user_character").ExecuteScalar());
	}

	public CharacterStatusParameter GetCharacterStatusParameter(string characterID)
	{
		CharacterStatus status = UserCharacterStatus.GetInstance().GetStatus(characterID);
		return new CharacterStatusParameter(status, CharacterParameterMst.GetInstance().GetParameter(characterID, status.fortifyLevel));
	}

	/// <summary>Another player's character, as a friend list shows it: one at that level.</summary>
	public CharacterStatusParameter GetCharacterStatusParameter(string gwType, int gwLevel)
	{
		CharacterStatus status = new CharacterStatus();
		status.fortifyLevel = gwLevel;
		status.characterCount = 1;
		return new CharacterStatusParameter(status, CharacterParameterMst.GetInstance().GetParameter(gwType, gwLevel));
	}
}
