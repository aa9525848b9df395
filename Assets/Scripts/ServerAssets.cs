using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset bundles (textures among them) downloaded from the CDN (ConstantValue.SERVER_ASSETS_URL), kept by their path.
/// </summary>
public class ServerAssets : MonoBehaviour
{
	static ServerAssets _instance;

	readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
	readonly HashSet<string> _loading = new HashSet<string>();

	public static ServerAssets GetInstance()
	{
		if (!_instance)
		{
			GameObject go = GameObject.Find("ServerAssets");
			_instance = go != null ? go.GetComponent<ServerAssets>() : new GameObject("ServerAssets").AddComponent<ServerAssets>();
		}
		return _instance;
	}

	/// <summary>Starts downloading the bundle at url ahead of its use.</summary>
	public void AddAssetURL(string url)
	{
		StartCoroutine(LoadTargetObject(url));
	}

	/// <summary>Downloads the bundle at url once (a download under way is waited for); a failed download leaves none.</summary>
	public IEnumerator LoadTargetObject(string url)
	{
		while (_loading.Contains(url))
			yield return null;
		if (_bundles.ContainsKey(url))
			yield break;
		_loading.Add(url);
		WWW www = new WWW(ConstantValue.SERVER_ASSETS_URL + url);
		yield return www;
		_loading.Remove(url);
		if (www.error != null)
			DebugLogger.LogError("LoadTargetObject " + url + ": " + www.error);
		else
			_bundles[url] = www.assetBundle;
	}

	/// <summary>Downloads the texture bundle at url once.</summary>
	public IEnumerator LoadTargetTexture(string url)
	{
		yield return StartCoroutine(LoadTargetObject(url));
	}

	public Texture GetTargetTexture(string url)
	{
		AssetBundle bundle = GetTargetObject(url);
		return bundle == null ? null : bundle.mainAsset as Texture;
	}

	public AssetBundle GetTargetObject(string url)
	{
		AssetBundle bundle;
		return _bundles.TryGetValue(url, out bundle) ? bundle : null;
	}
}
