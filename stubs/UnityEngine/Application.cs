// Stand-in for UnityEngine.Application: the device's folders; OpenURL and Quit are printed, and Quit recorded.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool quitRequested;

		/// <summary>The folder named by PERSISTENT_DATA_PATH, else one in the temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Path.GetTempPath(), "game-persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			quitRequested = true;
			Console.WriteLine("Application.Quit");
		}
	}
}
