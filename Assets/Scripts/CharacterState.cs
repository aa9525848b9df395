/// <summary>
/// What a character in battle is doing.
/// </summary>
public enum CharacterState
{
	IDLE,
	SPECIAL,
}
