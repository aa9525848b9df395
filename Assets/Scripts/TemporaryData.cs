/// <summary>
/// What one window hands to the next: the selected character, friend, area and stage.
/// </summary>
public class TemporaryData
{
	static TemporaryData _instance;

	public string selectedCharacter;
	public CharacterStatusParameter selectedCharacterStatusParameter;
	public FriendListItemData selectedFriend;
	public int selectedArea;
	public string selectedAreaType;
	public int selectedDifficulty;
	public string selectedStage;

	public static TemporaryData GetInstance()
	{
		if (_instance == null)
			_instance = new TemporaryData();
		return _instance;
	}
}
