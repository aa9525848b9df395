using System.Collections.Generic;
using Microsoft.Data.Sqlite;

/// <summary>
/// Opens the game's SQLite files once each and keeps the connections until CloseAll.
/// </summary>
public class SqliteManager
{
	static SqliteManager _instance;

	readonly Dictionary<string, SqliteConnection> _connections = new Dictionary<string, SqliteConnection>();

	public static SqliteManager GetInstance()
	{
		if (_instance == null)
			_instance = new SqliteManager();
		return _instance;
	}

	public SqliteConnection GetConnection(string path)
	{
		SqliteConnection connection;
		if (!_connections.TryGetValue(path, out connection))
		{
			connection = new SqliteConnection("Data Source=" + path + ";Pooling=False");
			connection.Open();
			_connections[path] = connection;
		}
		return connection;
	}

	/// <summary>Closes every connection, so that the files can be deleted or replaced.</summary>
	public void CloseAll()
	{
		foreach (SqliteConnection connection in _connections.Values)
			connection.Dispose();
		_connections.Clear();
	}
}
