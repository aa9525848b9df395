/// <summary>
/// A character's master values at one level.
/// </summary>
public class CharacterParameter
{
	/// <summary>
	/// A shallow copy: it shares the evolutionMaterials array with the original, but its numbers
	/// can be changed in place, as BuildParameter does.
	/// </summary>
	public string characterID;
	public string name;
	public int rarity;
	public int level = 1;
	public int attack;
	public int hp;
	public int fortifyMaxLevel;
	public int fortifyEnergy;
	public int buildRatioType;
	public float specialEffectiveTime;
	public string evolutionNextID;
	public string[] evolutionMaterials = new string[0];

	public object Clone()
	{
		return MemberwiseClone();
	}
}
