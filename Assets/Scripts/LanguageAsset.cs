/*
 * Loads localized content from asset bundles and applies it to NGUI widgets: atlases, fonts and
 * textures per widget, a shared font for registered labels, and language text tables. Every
 * download path is built from a base URL chosen once in Awake, the current language and a name.
 * Each download waits for Caching.ready and then goes through Unity's versioned bundle cache.
 * Widgets are queued with Add and applied by the parameterless DownloadAsset coroutine, which
 * drains the queue. Loaded bundles are kept by name in _resources, so later requests for the same
 * name skip the download until Unload clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanguageAsset : MonoBehaviour
{
	// Static Variable
	static LanguageAsset _instance = null;
	private static string EXTENSION = ".unity3d";

	// CHANGEABLE VARIABLE
	string _url;

	/// <summary>
	/// Each entry is an ArrayList holding name, version and widget in that order, as built by Add
	/// and read by index in DownloadAsset.
	/// </summary>
	private ArrayList _queue;
	/// <summary>
	/// Maps a bundle name to its loaded AssetBundle, so DownloadAsset can reapply a bundle without
	/// downloading it again.
	/// </summary>
	private Dictionary<string, AssetBundle> _resources;

	/// <summary>
	/// Set while the queue-draining DownloadAsset runs, so a second run waits frame by frame until
	/// the first clears it.
	/// </summary>
	bool _isDownloading = false;
	public bool isDownloading
	{
		get { return _isDownloading;}
		set{_isDownloading = value;}
	}

	public bool isDebug;

	[HideInInspector]
	public bool isChangedFont;
	/// <summary>
	/// Set by DownloadFont and static, so it is shared by every LanguageAsset rather than held per
	/// instance.
	/// </summary>
	public static UIFont currentFont = null;
	/// <summary>
	/// DownloadFont gives the downloaded font to each label in this list and skips null entries.
	/// </summary>
	public static List<UILabel> updateList = new List<UILabel>();
	/// <summary>
	/// Holds the main GameObject of the bundle most recently applied by DownloadAsset.
	/// </summary>
	GameObject _tmpObj = null;

	[HideInInspector]
	public bool isDownloadedLanguage = false;

	void OnEnable()
	{
		// When the component is enabled again, the held main asset is destroyed immediately and
		// the reference is cleared.
		if(_tmpObj!= null)
		{
			DestroyImmediate(_tmpObj);
			_tmpObj = null;
		}
	}

	#region PUBLIC FUNCTIONS

	public void Awake()
	{
		// The queue and the cache are created here, so Add and the downloads need Awake to have
		// run first.
		_instance = this;
		_queue = new ArrayList();
		_resources = new Dictionary<string, AssetBundle>();
		// isDebug is read only at this point, so changing it later does not switch the base URL.
		SetURL ();
	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The LanguageAsset instance.</returns>
	public static LanguageAsset GetInstance()
	{
		// Logs an error when no component has awoken yet, but still returns null to the caller.
		if(_instance == null)
		{
			Debug.LogError("ERROR: You must attach LanguageAsset.");
		}
		return _instance;
	}

	public void Log( string msg )
	{
		Debug.Log(msg);
	}

	#region Add to queue
	/// <summary>
	/// Only queues the widget; nothing loads until DownloadAsset runs, and version becomes the
	/// cache version for that bundle.
	/// </summary>
	public void Add(UIWidget uiWidget, string name, int version)
	{
		Log("Adding to queue ...");
		ArrayList objArray = new ArrayList();
		objArray.Add(name);
		objArray.Add(version);
		objArray.Add(uiWidget);

		_queue.Add(objArray);

		Log("Adding done...");
	}
	#endregion

	#region Download Asset
	/// <summary>
	/// Downloads the asset.
	/// </summary>
	/// <returns>The asset.</returns>
	public IEnumerator DownloadAsset()
	{
		Log("Start Downloading Asset ...");
		while(_isDownloading)
		{
			Log("Waiting ...");
			yield return null;
		}

		_isDownloading = true;

		string currentLanguage = Language.CurrentLanguage().ToString();
		ArrayList tmpArr = null;
		UIWidget uiWidget = null;
		_tmpObj = null;
		// Count is read again on every pass, so entries added by Add during a yield are handled in
		// this same run.
		for(int i=0; i<_queue.Count; i++)
		{
			tmpArr = (ArrayList)_queue[i];
			// With language en and name Menu, this gives the base URL followed by
			// Localize/en/en_Menu.unity3d.
			string url =  _url + "Localize/" + currentLanguage + "/" + currentLanguage + "_" + tmpArr[0]+ EXTENSION;

			Log("Download Url: "+ url);

			uiWidget = (UIWidget)tmpArr[2];

			// A null or destroyed widget is only logged, and its entry is still removed from the
			// queue.
			if(uiWidget)
			{
				if(_resources.ContainsKey(tmpArr[0].ToString()))
				{
					Log("Get Values in Dictionary...");
					if( uiWidget is UISprite)
					{
						_tmpObj = (GameObject)_resources[tmpArr[0].ToString()].mainAsset;
						UIAtlas tmpAtlas = _tmpObj.GetComponent<UIAtlas>();
						((UISprite)uiWidget).atlas = tmpAtlas;
					}
					else if( uiWidget is UILabel)
					{
						_tmpObj = (GameObject)_resources[tmpArr[0].ToString()].mainAsset;
						UIFont tmpFont = _tmpObj.GetComponent<UIFont>();
						((UILabel)uiWidget).font = tmpFont;
					}
					else if( uiWidget is UITexture)
					{
						// On a cache hit the texture goes into the widget's existing material,
						// while a fresh download builds a new material.
						Texture tmpTexture = (Texture)_resources[tmpArr[0].ToString()].mainAsset;
						((UITexture)uiWidget).material.mainTexture = tmpTexture;
					}
					uiWidget.MakePixelPerfect();
				}else
				{
					while (!Caching.ready)
						yield return null;

					// The bundle comes from the cache only when its cached version matches the
					// version parsed from the queue entry; otherwise it is downloaded.
					using(WWW www = WWW.LoadFromCacheOrDownload (url, int.Parse(tmpArr[1].ToString())))
					{
						yield return www;
						// On error the entry is logged and then removed like a success, so it is
						// not retried.
						if (www.error != null)
						{
							Log("Error occurs when program tries to download asset from server"); 
							Log(www.error);
						} else
						{
							AssetBundle assetBundle = www.assetBundle;
							if( uiWidget is UISprite)
							{
								_tmpObj = (GameObject)assetBundle.mainAsset;
								// A bundle is added to the cache only after a successful load, and
								// only for the three widget types handled here.
								_resources.Add(tmpArr[0].ToString(), assetBundle);

								UIAtlas tmpAtlas = _tmpObj.GetComponent<UIAtlas>();
								((UISprite)uiWidget).atlas = tmpAtlas;
								uiWidget.MakePixelPerfect();
							}
							else if( uiWidget is UILabel)
							{
								_tmpObj = (GameObject)assetBundle.mainAsset;
								_resources.Add(tmpArr[0].ToString(), assetBundle);

								UIFont tmpFont = _tmpObj.GetComponent<UIFont>();
								((UILabel)uiWidget).font = tmpFont;
								uiWidget.MakePixelPerfect();
							}
							else if( uiWidget is UITexture)
							{
								Texture tmpTexture = (Texture)assetBundle.mainAsset;
								_resources.Add(tmpArr[0].ToString(), assetBundle);
								Material mat = new Material( Shader.Find("Unlit/Transparent Colored") );
								mat.mainTexture = tmpTexture;
								((UITexture)uiWidget).material = mat;
							}
						}
					}
				}
			}else
			{
				Log("Not Support");
			}

			// Removing index i and stepping i back means the loop always works on the head of the
			// queue until the queue is empty.
			_queue.RemoveAt(i);
			i--;
		}

		Log("Number in Queue is : " + _queue.Count);
		_isDownloading = false;
		Log("Download Done.");

		yield return true;
	}

	/// <summary>
	/// Only loads a bundle into _resources for a later DownloadAsset pass to apply. A name that is
	/// already cached returns at once without a download, and this method neither reads nor sets
	/// _isDownloading.
	/// </summary>
	public IEnumerator DownloadAsset( string assetName, System.Type assetType )
	{
		string currentLanguage = Language.CurrentLanguage().ToString();

		_tmpObj = null;
		string url = _url + "Localize/" + currentLanguage + "/" + currentLanguage + "_" + assetName+ EXTENSION;
		Log("Download Url: "+ url);

		if (_resources.ContainsKey(assetName))
		{
			yield return true;
			yield break;
		}

		while (!Caching.ready)
			yield return null;
		
		using(WWW www = WWW.LoadFromCacheOrDownload (url, 2))
		{
			yield return www;
			if (www.error != null)
			{
				Log("Error occurs when program tries to download asset from server"); 
				Log(www.error);
			} else
			{
				// The name is added only on success, so after a failure a later call tries the
				// download again.
				_resources.Add(assetName, www.assetBundle);
			}
		}

		yield return true;
	}

	/// <summary>
	/// Unloads the asset.
	/// </summary>
	public void Unload()
	{
		// The keys are copied first so the dictionary is not written to while its key collection
		// is being enumerated.
		ArrayList arr = new ArrayList( _resources.Keys );
		for(int i = 0; i<arr.Count; i++)
		{
			// Unload(true) also unloads the objects loaded from each bundle, so widgets given
			// those atlases, fonts or textures lose them.
			_resources[arr[i].ToString()].Unload(true);
			_resources[arr[i].ToString()] = null;
		}
		_resources.Clear();

	}
	#endregion

	#region Download Font
	public IEnumerator DownloadFont()
	{
		if(!isChangedFont)
		{
			Log("Download Font...");
			// The flag is set before the download starts, so any later call does nothing even if
			// this one fails.
			isChangedFont = true;
			string currentLanguage = Language.CurrentLanguage().ToString();
			// The font bundle is always named by the language followed by _Font3, under Font/ and
			// the language folder.
			string url = _url + "Font/" + currentLanguage + "/" + currentLanguage + "_Font3"+ EXTENSION;

			while (!Caching.ready)
				yield return null;

			using(WWW www = WWW.LoadFromCacheOrDownload (url, 1))
			{
				yield return www;
				if (www.error != null)
				{
					Log("Error occurs when program tries to download asset from server"); 
					Log(www.error);
				} else
				{
					AssetBundle assetBundle = www.assetBundle;
					GameObject fontObj = assetBundle.mainAsset as GameObject;
					
					currentFont = fontObj.GetComponent<UIFont>();
					Log("Current Font: " + currentFont);
					Log(">>>>>>>COUNT<<<<<<<" + updateList.Count);
					for(int i=0;i<updateList.Count;i++)
					{
						if(updateList[i] != null)
						{
							updateList[i].font = currentFont;
							updateList[i].MakePixelPerfect();
						}
					}
				}
			}
		}
	}
	#endregion

	#region DownloadLanguage XML
	public IEnumerator DownloadLanguage(int version )
	{
		if(!isDownloadedLanguage)
		{
			isDownloadedLanguage = true;
			
			string currentLanguage = Language.CurrentLanguage().ToString();
			
			// With language en and version 0, this gives the base URL followed by
			// Localize/en/en_en_0.unity3d; version is also passed as the cache version.
			string url = _url + "Localize/" + currentLanguage  + "/" + currentLanguage + "_" +currentLanguage + "_" + version+EXTENSION;
			Log("url "+ url);
			while (!Caching.ready)
				yield return null;
			
			using(WWW www = WWW.LoadFromCacheOrDownload (url, version))
			{
				yield return www;
				if (www.error != null)
				{
					Debug.LogError("Error occurs when program tries to download asset from server"); 
					Log(www.error);
				} else
				{
					// The main asset must be a TextAsset whose text is handed to
					// Language.parserData; any other asset type is reported as not found.
					TextAsset languageFile = www.assetBundle.mainAsset as TextAsset;
					if(languageFile!= null)
					{				
						Log(languageFile.text);
						Language.parserData(languageFile.text);
					}
					else
					{
						Debug.LogError("Not found language file " + url + " with version " + version );
					}
				}
			}
		}else
		{
			Log("Not Download because it is downloaded");
		}
	}
	#endregion

	#region DownloadLanguage ScriptableObject
	public IEnumerator DownloadLanguageObject(int version)
	{
		if(!isDownloadedLanguage)
		{
			// This shares isDownloadedLanguage with DownloadLanguage, so whichever of the two runs
			// first stops the other from downloading.
			isDownloadedLanguage = true;
			
			Log("Downloading language");

			string currentLanguage = Language.CurrentLanguage().ToString();
			// With version 3 and language en, this gives the base URL followed by
			// LocalizeSO/3_en.unity3d.
			string url = _url + "LocalizeSO/"  + version + "_" + currentLanguage + EXTENSION;

			Log("url "+ url);
			while (!Caching.ready)
				yield return null;
			
			
			using(WWW www = WWW.LoadFromCacheOrDownload (url, version))
			{
				yield return www;
				if (www.error != null)
				{
					Debug.LogError("Error occurs when program tries to download asset from server"); 
					Log(www.error);
				} else
				{
					LanguageObject lobj = www.assetBundle.mainAsset as LanguageObject;
					if(lobj!= null)
					{		
						Log("DownloadLanguageObject : " + version);
						Language.SetLanguageObject(lobj);
					}
					else
					{
						
						Debug.LogError("Not found language file " + url + " with version " + version );
					}
				}
			}
		}else
		{
			Log("Not Download because it is downloaded");
		}
	}
	#endregion



	public void SetLocalLangueObject() 
	{		
		string currentLanguage = Language.CurrentLanguage().ToString();	
		LanguageObject languageobj = (LanguageObject)Resources.Load("Languages/ScriptableObject/"+currentLanguage + "_Latest", typeof(LanguageObject));

		// If no such resource exists, the language object already in use is left unchanged.
		if(languageobj!= null)
		Language.SetLanguageObject(languageobj);
	}

	#endregion

	private void SetURL()
	{
		// In debug mode bundles are read from inside the Android package through a jar:file path.
		// Both bases end in a slash, which the download paths rely on.
		string url_local = "jar:file://" + Application.dataPath + "!/assets/Android/";
		string url_remote =  "https://cdn.example/Actual/Android/";
		
		
		if(isDebug)
		{
			_url = url_local;
		} else
		{
			_url = url_remote;
		}
	}
}
