/// <summary>
/// A held character: its status in the save with its master values.
/// </summary>
public class CharacterStatusParameter
{
	public CharacterStatus status;
	public CharacterParameter param;

	public CharacterStatusParameter(CharacterStatus status, CharacterParameter param)
	{
		this.status = status;
		this.param = param;
	}
}
