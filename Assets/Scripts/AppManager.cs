using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The object the game's first scene holds. On start it checks the app version with the server, then shows the
/// new-install screen (new game or data retrieval) when there is no save, else goes to the main menu.
/// </summary>
public class AppManager : MonoBehaviour
{
	/// <summary>True once the version check has been answered.</summary>
	public bool isUpdated;
	public string latestVersion;

	public void Awake()
	{
		// Other objects find this one by its scene name.
		name = "AppManager";
	}

	public IEnumerator Start()
	{
		yield return StartCoroutine(CheckForUpdate());
		if (File.Exists(UserData.FilePath))
		{
			WindowState.GetInstance().ChangeStateTo(WindowState.State.MainMenu);
			yield break;
		}
		GameObject window = GameObject.Find("Window") ?? new GameObject("Window");
		GameObject screen = NGUITools.AddChild(window, (GameObject)Resources.Load("WindowItems/DataInheritRetrieve"));
		screen.GetComponent<DataInheritRetrieveManager>().Init(new NewGameCallable(screen));
	}

	public IEnumerator CheckForUpdate()
	{
		WWWForm form = new WWWForm();
		form.AddField("params", Pkcs7Encrypter.encrypt("{\"client_version\":\"" + ConstantValue.CLIENT_VERSION + "\"}"));
		WWW www = new WWW(CommonWebAPI.GetWebApiString() + "/app/version", form);
		yield return www;
		if (www.error == null)
		{
			latestVersion = json.fromString(www.text).getString("latest_version");
			if (latestVersion != ConstantValue.CLIENT_VERSION)
				DebugLogger.Log("A newer version is available: " + latestVersion);
		}
		else
			DebugLogger.LogError("CheckForUpdate: " + www.error);
		isUpdated = true;
	}

	/// <summary>Starts a new game: a fresh save with a new uuid, then the opening slideshow.</summary>
	sealed class NewGameCallable : Boo.Lang.ICallable
	{
		readonly GameObject _screen;

		public NewGameCallable(GameObject screen)
		{
			_screen = screen;
		}

		public object Call(object[] args)
		{
			UserData userData = UserData.GetInstance();
			userData.UpdateColumn(UserData.UUID, Guid.NewGuid().ToString());
			Destroy(_screen);
			WindowState.GetInstance().ChangeStateTo(WindowState.State.SlideShow);
			return null;
		}
	}
}
