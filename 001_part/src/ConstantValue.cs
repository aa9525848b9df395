/// <summary>
/// The game's fixed values.
/// </summary>
public static class ConstantValue
{
	/// <summary>The base URL of the game's web API; the engine's redirect setting points it at a test server.</summary>
	public const string WEB_API_URL = "http://api.game.example";
}
