using UnityEngine;

/// <summary>
/// A row of a friend list (the prefab WindowItems/FriendList/FriendListItem): the friend's name, leader level and
/// strength, with the leader's face (characterGridItem) as a child.
/// </summary>
public class FriendListItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel strengthLabel;
	public CharacterGridItem characterGridItem;
	public bool isCorrectVersion;
	public string gwType;
	public int gwLevel;

	FriendListItemData _data;

	public void SetFriendInfo(FriendListItemData data)
	{
		_data = data;
		isCorrectVersion = data.isCorrectVersion;
		gwType = data.characterID;
		gwLevel = data.level;
		nameLabel.text = data.name;
		levelLabel.text = "Lv." + data.level + "/" + data.fortifyMaxLevel;
		characterGridItem.levelLabel.text = "Lv." + data.level;
		strengthLabel.text = data.strength;
	}

	/// <summary>A friend on a newer version: the levels are not known to this app.</summary>
	public void HideLevels()
	{
		levelLabel.text = string.Empty;
		characterGridItem.levelLabel.text = string.Empty;
	}

	public UITexture GetFriendTexture()
	{
		return characterGridItem.transform.Find("Face").GetComponent<UITexture>();
	}

	/// <summary>Shows the row, which is transparent until filled.</summary>
	public void ShowAlpha()
	{
		GetComponent<UISprite>().alpha = 1;
	}

	/// <summary>Hands the friend to the next window.</summary>
	public void SaveFriendInfo()
	{
		TemporaryData.GetInstance().selectedFriend = _data;
	}
}
