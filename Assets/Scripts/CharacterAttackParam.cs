/// <summary>
/// How long an attack of a character lasts.
/// </summary>
public class CharacterAttackParam
{
	public float effectiveTime;
}
