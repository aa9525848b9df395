// Stand-in for UnityEngine.WWW: real HTTP (GET, or POST of a WWWForm) and file:// or jar:file://…!/ reads.
// The setting WWW_REDIRECT (e.g. http://127.0.0.1:5123) sends every http(s) request to that base, with the original host
// as the first path segment.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<(byte[] data, string error)> task;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Console.WriteLine("WWW " + (form == null ? "GET " : "POST ") + url);
			task = Task.Run(() => Fetch(url, form));
		}

		public string url { get; private set; }

		public byte[] bytes { get { return task.Result.data; } }

		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		public string error { get { return task.Result.error; } }

		/// <summary>The downloaded stand-in bundle, its main asset named after the URL's last segment.</summary>
		public AssetBundle assetBundle
		{
			get { return error == null ? AssetBundle.Read(url.Substring(url.LastIndexOf('/') + 1), bytes) : null; }
		}

		internal bool WaitDone()
		{
			task.Wait(TimeSpan.FromSeconds(30));
			return task.IsCompleted;
		}

		/// <summary>Downloads every time; the version the game asks the cache for is printed.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			Console.WriteLine("Cache version " + version + " of " + url);
			return new WWW(url);
		}

		public void Dispose()
		{
		}

		static async Task<(byte[], string)> Fetch(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("jar:file://"))
					url = "file://" + url.Substring("jar:file://".Length).Replace("!/", "/");
				Uri uri = new Uri(url);
				if (uri.IsFile)
					return (File.ReadAllBytes(uri.LocalPath), null);
				string redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT");
				if (!string.IsNullOrEmpty(redirect))
					uri = new Uri(redirect.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery);
				HttpResponseMessage response = form == null
					? await client.GetAsync(uri)
					: await client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
				byte[] data = await response.Content.ReadAsByteArrayAsync();
				return response.IsSuccessStatusCode ? (data, null) : (data, (int)response.StatusCode + " " + response.ReasonPhrase);
			}
			catch (Exception e)
			{
				return (null, e.Message);
			}
		}
	}
}
