using Microsoft.Data.Sqlite;

/// <summary>
/// The app versions recorded in the save (table version_mst of usr.db), the latest last.
/// </summary>
public class VersionMst
{
	static VersionMst _instance;

	string[] _latestVersion;

	public static VersionMst GetInstance()
	{
		if (_instance == null)
			_instance = new VersionMst();
		return _instance;
	}

	/// <summary>Reads the latest row: id, version, update date, major version, validating flag.</summary>
	public void Init()
	{
		using (SqliteDataReader reader = UserData.GetInstance().Command("SELECT id, version, update_date, major_version, is_validating FROM version_mst ORDER BY id DESC LIMIT 1").ExecuteReader())
		{
			reader.Read();
			_latestVersion = new string[reader.FieldCount];
			for (int i = 0; i < reader.FieldCount; i++)
				_latestVersion[i] = System.Convert.ToString(reader.GetValue(i));
		}
	}

	public string[] GetLatestVersion()
	{
		if (_latestVersion == null)
			Init();
		return _latestVersion;
	}

	/// <summary>Whether the app is the build under the store's review.</summary>
	public bool IsValidatingApp()
	{
		return GetLatestVersion()[4] == "1";
	}
}
