/// <summary>
/// What the save holds of one character: its fortify level and how many the player has.
/// </summary>
public class CharacterStatus
{
	public int fortifyLevel = 1;
	public int characterCount;
}
