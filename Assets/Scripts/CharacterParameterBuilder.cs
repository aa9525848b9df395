/// <summary>
/// Works out a character's values at a level from its level-1 row.
/// </summary>
public class CharacterParameterBuilder
{
	/// <summary>Growth per level above 1, in percent of the level-1 value, by build ratio type.</summary>
	static readonly int[] RATIO_PERCENT = { 0, 5, 10, 20 };

	static CharacterParameterBuilder _instance;

	public static CharacterParameterBuilder GetInstance()
	{
		if (_instance == null)
			_instance = new CharacterParameterBuilder();
		return _instance;
	}

	/// <summary>
	/// The rule: value(level) = value(1) x (100 + ratio x (level - 1)) / 100, for attack, hp and fortify energy, with
	/// the ratio of the row's build ratio type. param holds the level-1 values and is changed in place.
	/// </summary>
	public CharacterParameter BuildParameter(CharacterParameter param, int level)
	{
		int percent = 100 + RATIO_PERCENT[param.buildRatioType] * (level - 1);
		param.level = level;
		param.attack = param.attack * percent / 100;
		param.hp = param.hp * percent / 100;
		param.fortifyEnergy = param.fortifyEnergy * percent / 100;
		return param;
	}
}
