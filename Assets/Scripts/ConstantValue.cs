/// <summary>
/// The game's fixed values.
/// </summary>
public static class ConstantValue
{
	/// <summary>The base URL of the game's web API; the engine's redirect setting points it at a test server.</summary>
	public const string WEB_API_URL = "http://api.game.example";

	/// <summary>The base URL of the CDN that serves the asset bundles.</summary>
	public const string SERVER_ASSETS_URL = "http://cdn.game.example/";

	/// <summary>How a limited area's open time is given: by open weekdays, or by a start and end date.</summary>
	public const int LIMITED_TIME_TYPE_WEEK = 1;
	public const int LIMITED_TIME_TYPE_DATE = 2;

	/// <summary>The CDN path of the characters' thumbnail bundles, followed by the character id.</summary>
	public const string URL_CHARACTER_THUMBNAIL = "Character/Thumbnail/";

	/// <summary>The Resources path of the battle's projectile prefabs, and the CDN path of the enemies' animation bundles
	/// followed by the enemy id.</summary>
	public const string PROJECTILE_PATH = "GameMain/Projectile/";
	public const string URL_ENEMY_ANIMATION = "Enemy/Animation/";

	/// <summary>This app's version, sent with every web API request, and its major part.</summary>
	public const string CLIENT_VERSION = "1.0.0";
	public const string MAJOR_VERSION = "1";

	/// <summary>The popup window styles: the tutorial one and the system one.</summary>
	public const string TUTORIAL_WINDOW = "TutorialWindow";
	public const string SYSTEM_WINDOW = "SystemWindow";
	public static readonly UnityEngine.Vector3 TUTORIAL_WINDOW_SCALE = new UnityEngine.Vector3(560, 360, 1);
	public static readonly UnityEngine.Vector3 SYSTEM_WINDOW_SCALE = new UnityEngine.Vector3(600, 300, 1);

	/// <summary>PlayerPrefs key set once a save has been retrieved from the server.</summary>
	public const string DATA_INHERIT_SUCCEEDED = "DATA_INHERIT_SUCCEEDED";

	public const string ADMOB_PUBLISHED_ID = "a1b2c3d4e5f6a7b";

	public const int PARTY_TRACK_APP_ID_AND = 1234;
	public const string PARTY_TRACK_APP_KEY_AND = "0123456789abcdef0123456789abcdef";
	public const int EVENT_TUTORIAL_AND = 5678;

	/// <summary>Action points: the hearts shown, the most that can be held and the seconds one heart takes to recover;
	/// an absence longer than MAX_RECOVER_ACTION_POINT x 60 hearts' time is not taken at face value.</summary>
	public const int MAX_SHOWED_ACTION_POINT = 5;
	public const int MAX_ACTION_POINT = 10;
	public const int ONE_AP_RECOVERY_SECONDS = 600;
	public const int MAX_RECOVER_ACTION_POINT = 5;

	/// <summary>PlayerPrefs key of the registered data-transfer e-mail, stored encrypted.</summary>
	public const string DATA_INHERIT_ACCOUNT_ID = "DATA_INHERIT_ACCOUNT_ID";
}
