/*
 * Makes one widget show its localized atlas or texture. At Start it waits for the language text
 * unless in debug mode, works out the bundle name, and queues the widget with LanguageAsset. After
 * waiting for the download, it restores sprite, colour, size and scale.
 */
using UnityEngine;
using System.Collections;

public class LocalizationManager : MonoBehaviour
{
	public AssetType assetType;
	public string spriteName;
	public float scale = 1;
	public string assetName = string.Empty;

	public enum AssetType
	{
		Texture,
		Atlas
		
	}

	void Awake()
	{

	}
		

	private IEnumerator Start()
	{
		if(!LanguageAsset.GetInstance().isDebug)
		{
			yield return StartCoroutine(LanguageAsset.GetInstance().DownloadLanguage(0));
		
		}
		UIWidget uiWidget = GetComponent<UIWidget>();

		// When no name is set, the widget's current atlas name or texture name is used.
		if(assetName == string.Empty)
		{
			if(gameObject.GetComponent<UISprite>())
			{
				uiWidget = gameObject.GetComponent<UISprite>();
				assetName = ((UISprite)uiWidget).atlas.name;
			} else if(gameObject.GetComponent<UITexture>())
			{
				uiWidget = gameObject.GetComponent<UITexture>();
				assetName = ((UITexture)uiWidget).material.mainTexture.name;
			}
		}

		if(uiWidget!= null && assetName!= null)
		{
			// Only the text after the last underscore is kept, so en_Menu becomes Menu; a name
			// without underscores is kept whole.
			string[] parts = assetName.Split('_');

			assetName = parts[parts.Length-1];

			LanguageAsset.GetInstance().Add(uiWidget, assetName, 1);
			yield return StartCoroutine(LanguageAsset.GetInstance().DownloadAsset());	

			// Atlas mode casts the widget to UISprite, so it needs a UISprite on the object.
			if(assetType == AssetType.Atlas)
			{
				((UISprite)uiWidget).spriteName = spriteName;
			}

			uiWidget.color = Color.white;
			uiWidget.MakePixelPerfect();
			// The scale multiplies the current local scale, so running this again would compound
			// it.
			transform.localScale *= scale;

			LanguageAsset.GetInstance().Log("Download Done :" + assetName);
		}else
		{
			LanguageAsset.GetInstance().Log("Not Support" + assetName);
		}
	}
}
