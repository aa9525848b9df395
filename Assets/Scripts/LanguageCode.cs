/// <summary>
/// The game's languages. EN is the default and the one whose table ships.
/// </summary>
public enum LanguageCode
{
	EN,
	JA,
	ZH,
	kr,
	th,
}
