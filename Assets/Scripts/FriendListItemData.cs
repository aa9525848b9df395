/// <summary>
/// One friend of a friend list: the leader character shown for them and their client version.
/// </summary>
public class FriendListItemData
{
	public string inviteCode;
	public string name;
	public string characterID;
	public int level;
	public string strength;
	public int fortifyMaxLevel;
	public bool isCorrectVersion;
}
