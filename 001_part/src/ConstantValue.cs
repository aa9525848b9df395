/// <summary>
/// The game's fixed values.
/// </summary>
public static class ConstantValue
{
	/// <summary>The base URL of the game's web API; the engine's redirect setting points it at a test server.</summary>
	public const string WEB_API_URL = "http://api.game.example";

	/// <summary>PlayerPrefs key of the registered data-transfer e-mail, stored encrypted.</summary>
	public const string DATA_INHERIT_ACCOUNT_ID = "DATA_INHERIT_ACCOUNT_ID";
}
