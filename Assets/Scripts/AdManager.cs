/*
 * Shows and hides 320x50 banner ads on Android through one shared component. Show and Hide go to
 * the AdMob path. The iMobile path keeps one ad view per screen position and hands out spot ids in
 * turn. GetInstance returns the AdManager already in the scene, or creates a GameObject that holds
 * one. Awake creates the per-position dictionary, so ShowIMobileAndroid needs Awake to have run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AdManager : MonoBehaviour
{
	[System.NonSerialized()]
	private static AdManager _instance;
	
	private int _iMobileId;
	
	/// <summary>
	/// Spot ids handed out in order, one per newly created iMobile view. The index wraps after the
	/// third entry.
	/// </summary>
	private int[] _iMobileSpotIds;
	
	private int _iMobileSpotIndex;
	
	/// <summary>
	/// Maps each position to the iMobile view id created for it, so that a view is created only
	/// once per position.
	/// </summary>
	private Dictionary<AdPosition, int> _iMobileAds;
	
	public AdManager()
	{
		_iMobileSpotIds = new int[]{0, 0, 0};
	}

	public static AdManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = FindObjectOfType(typeof(AdManager)) as AdManager;
			// Runs only when no AdManager exists in the scene. The component is added by type name
			// to a new GameObject.
			if (_instance == null) _instance = new GameObject("AdManager").AddComponent("AdManager") as AdManager;
		}
		return _instance;
	}

	public virtual void Awake()
	{
		_iMobileAds = new Dictionary<AdPosition, int>();
	}

	public virtual void Show(AdPosition pos)
	{
		ShowAdMobAndroid(pos);
	}

	public virtual void Hide()
	{
		DebugLogger.Log("Hide");
		HideAdMobAndroid();
	}

	public virtual void ShowIMobileAndroid(AdPosition pos)
	{
		float scale = AdMobAndroid.getScreenDensity();
		int width = 320;
		int height = 50;
		int x = 0;
		int y = 0;
		if (pos == AdPosition.CenterCenter)
		{
			// iMobile coordinates are in pixels divided by density. For example, a 720-pixel-wide
			// screen at scale 2 gives 720/2/2 - 160 = 20.
			x = (int)(Screen.width / 2 / scale - width / 2);
			y = (int)(Screen.height / 2 / scale - height / 2);
		}
		else if (pos == AdPosition.LeftBottom)
		{
			x = 0;
			y = (int)(Screen.height / scale - height);
		}
		else if (pos == AdPosition.CenterBottom)
		{
			x = (int)(Screen.width / 2 / scale - width / 2);
			y = (int)(Screen.height / scale - height);
		}
		int iMobilePublisherId = 0;
		int iMobileSpotId = _iMobileSpotIds[_iMobileSpotIndex];
		// A position that already has a view only re-shows it. Only a new view uses a spot id and
		// advances the index.
		if (_iMobileAds.ContainsKey(pos))
		{
			iMobile.showIMobileAdView(_iMobileAds[pos]);
			_iMobileId = _iMobileAds[pos];
		}
		else
		{
			_iMobileId = iMobile.createIMobileAdView_Android(iMobilePublisherId, iMobileSpotId, x, y);
			_iMobileAds[pos] = _iMobileId;
			_iMobileSpotIndex = (_iMobileSpotIndex + 1) % _iMobileSpotIds.Length;
		}
	}

	public virtual void HideIMobileAndroid()
	{
		// Hides only the view that was last shown or created.
		iMobile.hideIMobileAdView(_iMobileId);
	}

	public virtual void ShowAdMobAndroid(AdPosition pos)
	{
		AdMobAndroid.init(ConstantValue.ADMOB_PUBLISHED_ID);
		float scale = AdMobAndroid.getScreenDensity();
		int width = 320;
		int height = 50;
		// AdMob coordinates are in pixels, so the banner size is scaled instead. For example, a
		// 720-pixel-wide screen at scale 2 gives 360 - 160*2 = 40. Any other position creates no
		// banner.
		if (pos == AdPosition.CenterCenter) AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50, Screen.width / 2 - width / 2 * scale, Screen.height / 2 - height / 2 * scale); else if (pos == AdPosition.LeftBottom) AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50, 0, Screen.height - height * scale); else if (pos == AdPosition.CenterBottom) AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50, Screen.width / 2 - width / 2 * scale, Screen.height - height * scale);
	}

	public virtual void HideAdMobAndroid()
	{
		DebugLogger.Log("HideAdMobAndroid");
		AdMobAndroid.hideBanner(true);
	}
}
