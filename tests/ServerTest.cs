// Test helper: a test that talks to the game's server stand-in, started in-process.
using System;
using System.Text.Json;
using UnityEngine;
using Xunit;

public abstract class ServerTest : GameTest
{
	protected readonly GameServer server = new GameServer();

	protected ServerTest()
	{
		Environment.SetEnvironmentVariable("WWW_REDIRECT", server.url);
	}

	public override void Dispose()
	{
		server.Dispose();
		base.Dispose();
	}

	/// <summary>The answer of a request, read as the game reads it.</summary>
	protected static json Answer(WWW www)
	{
		Assert.Null(www.error);
		return json.fromString(www.text);
	}

	protected static int ResultCode(WWW www)
	{
		return int.Parse(Answer(www).getString("result_code"));
	}

	protected static JsonElement List(WWW www, string key)
	{
		return JsonDocument.Parse(Answer(www).getString(key)).RootElement;
	}
}
