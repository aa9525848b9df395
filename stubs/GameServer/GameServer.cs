// Stand-in for the game's server and CDN: an HTTP server on 127.0.0.1 that decrypts each request's "params" field with
// the game's Pkcs7Encrypter, keeps its state in memory and answers JSON; it tells the time and records the logs. Paths it has no handler for are served from
// the files under cdn/. The first path segment, the original host that WWW_REDIRECT puts there, is dropped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public partial class GameServer : IDisposable
{
	readonly HttpListener _listener = new HttpListener();
	readonly Dictionary<string, Func<Dictionary<string, string>, object>> _routes = new Dictionary<string, Func<Dictionary<string, string>, object>>();
	readonly object _lock = new object();

	/// <summary>What the server recorded: the logs (/log/&lt;name&gt;) and the requests that only leave a trace, one line each.</summary>
	public readonly List<string> log = new List<string>();

	/// <summary>The action-point recovery settings: paid in energy (1) or gems (2), and the price per point.</summary>
	public int recoveryPaidType = 2;
	public int recoveryPrice = 10;

	/// <summary>The server's clock: the real one unless set.</summary>
	public DateTime? time;

	/// <summary>The app's latest version: the setting GAME_SERVER_LATEST_VERSION, else the client's own.</summary>
	public string latestVersion = Environment.GetEnvironmentVariable("GAME_SERVER_LATEST_VERSION") is string v && v != "" ? v : ConstantValue.CLIENT_VERSION;

	public GameServer(int port = 0)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		url = "http://127.0.0.1:" + port;
		string setTime = Environment.GetEnvironmentVariable("GAME_SERVER_TIME");
		if (!string.IsNullOrEmpty(setTime))
			time = DateTime.ParseExact(setTime, "yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture);
		_routes["/time/now"] = p => Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("time", now.ToString(TimeManager.FORMAT)));
		_routes["/app/version"] = p => Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("latest_version", latestVersion));
		_routes["/ranking/action_point"] = p => Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE, ("recovery_paid_type", recoveryPaidType), ("recovery_price", recoveryPrice));
		// The CDN's English language tables are the game's own table, as a LanguageObject bundle and as the language XML.
		string table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets/Resources/Languages/ScriptableObject/EN_Latest.asset"));
		_routes["/Actual/Android/LocalizeSO/1_EN.unity3d"] = p => Encoding.UTF8.GetBytes("LanguageObject\n" + table);
		_routes["/Actual/Android/Localize/EN/EN_EN_0.unity3d"] = p => Encoding.UTF8.GetBytes("TextAsset\n" + LanguageXml(table));
		AddFriendRoutes();
		AddDataInheritRoutes();
		_listener.Prefixes.Add(url + "/");
		_listener.Start();
		Task.Run(Serve);
	}

	public string url { get; private set; }

	public DateTime now { get { return time ?? DateTime.Now; } }

	public void Dispose()
	{
		_listener.Close();
	}

	async Task Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await _listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			_ = Task.Run(() => Handle(context));
		}
	}

	void Handle(HttpListenerContext context)
	{
		string[] segments = context.Request.Url.AbsolutePath.Split(new[] { '/' }, 3);
		string path = segments.Length > 2 ? "/" + segments[2] : "/";
		byte[] body;
		try
		{
			if (path.StartsWith("/log/"))
			{
				Dictionary<string, string> form = ReadForm(context.Request);
				form.Remove("params");
				lock (_lock)
					log.Add(path.Substring(5) + " " + string.Join(" ", form.Select(f => f.Key + "=" + f.Value)));
				body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Answer(GWXWebAPIErrorCodeConstantValue.ERROR_NONE)));
			}
			else if (_routes.TryGetValue(path, out Func<Dictionary<string, string>, object> route))
			{
				Dictionary<string, string> form = ReadForm(context.Request);
				object answer;
				lock (_lock)
					answer = route(form);
				body = answer as byte[] ?? Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
			}
			else
			{
				string file = Path.Combine(AppContext.BaseDirectory, "cdn", path.TrimStart('/'));
				if (!File.Exists(file))
				{
					context.Response.StatusCode = 404;
					context.Response.Close();
					return;
				}
				body = File.ReadAllBytes(file);
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
			context.Response.StatusCode = 500;
			context.Response.Close();
			return;
		}
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	/// <summary>The request's form fields, with the fields of the decrypted "params" JSON among them.</summary>
	static Dictionary<string, string> ReadForm(HttpListenerRequest request)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		string text = new StreamReader(request.InputStream).ReadToEnd();
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
		}
		if (form.TryGetValue("params", out string encrypted))
			foreach (JsonProperty p in JsonDocument.Parse(Pkcs7Encrypter.decrypt(encrypted)).RootElement.EnumerateObject())
				form[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
		return form;
	}

	static string LanguageXml(string table)
	{
		JsonElement root = JsonDocument.Parse(table).RootElement;
		string[] values = root.GetProperty("Values").EnumerateArray().Select(v => v.GetString()).ToArray();
		return "<entries>\n" + string.Concat(root.GetProperty("Keys").EnumerateArray().Select((k, i) =>
			"\t<entry name=\"" + k.GetString() + "\">" + System.Security.SecurityElement.Escape(values[i]) + "</entry>\n")) + "</entries>";
	}

	static Dictionary<string, object> Answer(int resultCode, params (string key, object value)[] fields)
	{
		Dictionary<string, object> answer = fields.ToDictionary(f => f.key, f => f.value);
		answer["result_code"] = resultCode;
		return answer;
	}

	/// <summary>[port] [--friends uuid n] [--recovery paidType price]: --friends gives the user uuid n friends, the last one on
	/// a newer client; --recovery sets the action-point recovery settings.</summary>
	static void Main(string[] args)
	{
		using (GameServer server = new GameServer(args.Length > 0 && !args[0].StartsWith("--") ? int.Parse(args[0]) : 0))
		{
			int option = Array.IndexOf(args, "--friends");
			if (option >= 0)
				server.AddFriends(args[option + 1], int.Parse(args[option + 2]));
			option = Array.IndexOf(args, "--recovery");
			if (option >= 0)
			{
				server.recoveryPaidType = int.Parse(args[option + 1]);
				server.recoveryPrice = int.Parse(args[option + 2]);
			}
			Console.WriteLine(server.url);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}
