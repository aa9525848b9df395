/*
 * Builds a horizontal, draggable list of area buttons for limited-time and ranking areas, each
 * with an icon, a difficulty sprite and a countdown label. SetupSuccessPrepare resets the shared
 * lists and the localized time templates. It must run before CreateAreaButtons, because
 * AddTimePlate appends to those lists in button order. Update then ticks the countdowns once per
 * whole elapsed second through UpdateTimeLeft, but only after _isInitialized is set. Icons come
 * from the server and are cached per icon ID, with a bundled default image used when the download
 * yields nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpecialAreaSelect : WindowBase
{
	public GameObject stagesPanelGO;

	public GameObject areaImagePrb;

	public GameObject specialAreaSpritePrb;

	public UILabel areaNameLabel;

	/// <summary>
	/// The week and date type values compared in AddTimePlate are read from ConstantValue, not from
	/// these fields.
	/// </summary>
	[NonSerialized]
	public static int LIMITED_TIME_TYPE_WEEK = 1;

	[NonSerialized]
	private static float STARTING_POINT_X = -240f;

	[NonSerialized]
	private static int STARTING_POINT_Y = -15;

	/// <summary>
	/// Horizontal spacing between buttons; with STARTING_POINT_X of -240, button 0 sits at x = -240
	/// and button 2 at x = 240.
	/// </summary>
	[NonSerialized]
	protected static int CELL_WIDTH = 240;

	[NonSerialized]
	private static string SPECIAL_DEFAULT_AREA_EN = "EN_SpecialAreaDefault";

	[NonSerialized]
	private static string SPECIAL_DEFAULT_AREA_JA = "JA_SpecialAreaDefault";

	[NonSerialized]
	private static string SPECIAL_DEFAULT_AREA_KO = "KO_SpecialAreaDefault";

	[NonSerialized]
	private static string SPECIAL_DEFAULT_AREA_ZH = "ZH_SpecialAreaDefault";

	[NonSerialized]
	private static string RANKING_DEFAULT_AREA_EN = "EN_RankingAreaDefault";

	[NonSerialized]
	private static string RANKING_DEFAULT_AREA_JA = "JA_RankingAreaDefault";

	[NonSerialized]
	private static string RANKING_DEFAULT_AREA_KO = "KO_RankingAreaDefault";

	[NonSerialized]
	private static string RANKING_DEFAULT_AREA_ZH = "ZH_RankingAreaDefault";

	protected TemporaryData _temporaryData;

	protected DialogManager _dialogManager;

	private UIPanel _scrollUIPanel;

	[NonSerialized]
	public static int LIMITED_TIME_TYPE_DATE;

	/// <summary>
	/// _areaTimeLeftLabelList and _areaTimeLeftSecond are parallel: entry i of each belongs to the
	/// same countdown and is appended together by SetTimeLeftForDate or SetTimeLeftForWeek.
	/// </summary>
	protected List<UILabel> _areaTimeLeftLabelList;

	protected List<double> _areaTimeLeftSecond;

	protected Dictionary<int, Texture> _areaTextureDic;

	protected TimeManager _timeManager;

	protected string _dayLeft;

	protected string _hourLeft;

	protected string _minuteLeft;

	protected string _secondLeft;

	protected float _prevTime;

	/// <summary>
	/// Prefix joined with the icon ID to form the server asset name; LoadTexture also compares it
	/// with "GWXRankingArea" and "GWXLimitedArea" to choose a fallback image.
	/// </summary>
	protected string _areaButtonNameBase;

	protected List<StageData> _enableAreaData;

	protected UIDraggablePanel _draggablePanel;

	protected bool _isInitialized;

	/// <summary>
	/// Returns an empty enumerator, so the window's initialization finishes at once after caching
	/// the singletons.
	/// </summary>
	public override System.Collections.IEnumerator InitializeWindow()
	{
		_temporaryData = TemporaryData.GetInstance();
		_timeManager = TimeManager.GetInstance();
		_dialogManager = DialogManager.GetInstance();
		return new object[0].GetEnumerator();
	}

	/// <summary>
	/// Blocks the window's awake step until the update check finishes, when an AppManager object
	/// exists.
	/// </summary>
	public override System.Collections.IEnumerator OnAwake()
	{
		_timeManager = TimeManager.GetInstance();
		yield return StartCoroutine_Auto(UpdateAPIVersion());
	}

	private System.Collections.IEnumerator UpdateAPIVersion()
	{
		GameObject appManagerObj = GameObject.Find("AppManager");
		if (appManagerObj != null)
		{
			AppManager appManager = appManagerObj.GetComponent<AppManager>();
			yield return StartCoroutine(appManager.CheckForUpdate());
			// CheckForUpdate may return before the check is done, so this polls isUpdated once per
			// frame.
			while (!appManager.isUpdated)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// The label is placed below the icon. Only the date and week types give it text and tracking
	/// entries; any other type leaves a blank label that UpdateTimeLeft never touches.
	/// </summary>
	protected virtual void AddTimePlate(GameObject areaButtonGO, StageData areaData)
	{
		int limitedTimeType = areaData.limitedTimeType;
		GameObject commonLabelPrb = (GameObject)Resources.Load("WindowItems/CommonLabel", typeof(GameObject));
		UILabel label = NGUITools.AddChild(areaButtonGO, commonLabelPrb).GetComponent<UILabel>();
		Transform transform = label.transform;
		transform.localPosition = new Vector3(0f, -105f, -1f);
		transform.localScale = new Vector3(45f, 45f, 1f);
		label.color = Color.red;
		if (limitedTimeType == ConstantValue.LIMITED_TIME_TYPE_DATE)
		{
			SetTimeLeftForDate(label, areaData);
		}
		else if (limitedTimeType == ConstantValue.LIMITED_TIME_TYPE_WEEK)
		{
			SetTimeLeftForWeek(label);
		}
	}

	public override void Update()
	{
		if (!_isInitialized)
		{
			return;
		}
		// Only whole seconds are applied, and _prevTime is reset after each tick. At 1.7 s
		// elapsed, 1 s is subtracted and the 0.7 s remainder is dropped.
		float elapsed = Time.realtimeSinceStartup - _prevTime;
		int elapsedSeconds = (int)elapsed;
		if (elapsedSeconds >= 1)
		{
			UpdateTimeLeft(elapsedSeconds);
			_prevTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Recreates every list and the icon cache, so calling it again discards the previous
	/// countdowns and cached textures.
	/// </summary>
	protected virtual void SetupSuccessPrepare()
	{
		_prevTime = Time.realtimeSinceStartup;
		_enableAreaData = new List<StageData>();
		_areaTimeLeftLabelList = new List<UILabel>();
		_areaTimeLeftSecond = new List<double>();
		_areaTextureDic = new Dictionary<int, Texture>();
		_scrollUIPanel = stagesPanelGO.GetComponent<UIPanel>();
		_dayLeft = Language.Get("LIMITED_AREA_DAY_LEFT");
		_hourLeft = Language.Get("LIMITED_AREA_HOUR_LEFT");
		_minuteLeft = Language.Get("LIMITED_AREA_MINUTE_LEFT");
		_secondLeft = Language.Get("LIMITED_AREA_SECOND_LEFT");
	}

	/// <summary>
	/// Takes the part after the first underscore in limitedTime, appends "-00-00", and measures
	/// from the server's latest time to that point in seconds. Always returns null; callers use
	/// only its side effects.
	/// </summary>
	protected virtual string SetTimeLeftForDate(UILabel label, StageData areaData)
	{
		string lastestTime = _timeManager.lastestTime;
		string[] limitedTime = areaData.limitedTime.Split('_');
		double timeLeft = TimeManager.DiffBetweenTwoDateTimesInSecond(limitedTime[1] + "-00-00", lastestTime);
		label.text = GetTimeLeft((int)timeLeft);
		_areaTimeLeftLabelList.Add(label);
		_areaTimeLeftSecond.Add(timeLeft);
		return null;
	}

	protected virtual void SetTimeLeftForWeek(UILabel label)
	{
		// Weekly areas count down to the next date boundary computed by TimeManager from the
		// latest server time.
		double timeToNextDate = TimeManager.GetTimeToNextDate(_timeManager.lastestTime);
		label.text = GetTimeLeft((int)timeToNextDate);
		_areaTimeLeftLabelList.Add(label);
		_areaTimeLeftSecond.Add(timeToNextDate);
	}

	protected virtual void UpdateTimeLeft(int second)
	{
		if (_enableAreaData == null)
		{
			return;
		}
		// Walks _enableAreaData.Count entries, so both tracking lists need at least that many
		// items.
		for (int i = 0; i < _enableAreaData.Count; i++)
		{
			_areaTimeLeftSecond[i] -= second;
			// Clamped at zero so an expired area shows "0 seconds" instead of a negative value.
			if (_areaTimeLeftSecond[i] < 0.0)
			{
				_areaTimeLeftSecond[i] = 0.0;
			}
			DebugLogger.Log("_areaTimeLeftSecond = " + _areaTimeLeftSecond[i]);
			_areaTimeLeftLabelList[i].text = GetTimeLeft((int)_areaTimeLeftSecond[i]);
		}
	}

	/// <summary>
	/// Coroutine that creates one button per enabled area, waiting for each icon to load before
	/// building the next. Button positions therefore follow list order, so any sorting must happen
	/// before this runs.
	/// </summary>
	protected virtual System.Collections.IEnumerator CreateAreaButtons()
	{
		int i = 0;
		while (i < _enableAreaData.Count)
		{
			int areaIconID = _enableAreaData[i].areaIcon;
			GameObject areaButtonGO = NGUITools.AddChild(stagesPanelGO, areaImagePrb);
			Transform areaButtonTrans = areaButtonGO.transform;
			GameObject areaImageGO = areaButtonTrans.Find("AreaImage").gameObject;
			UIWidget uiTexture = areaImageGO.GetComponent<UITexture>();
			yield return StartCoroutine_Auto(LoadTexture(areaIconID, uiTexture));
			AddDifficultySprite(areaButtonGO, _enableAreaData[i].difficulty);
			AddTimePlate(areaButtonGO, _enableAreaData[i]);
			// The button's name is its list index as text, and that is what the tap handler
			// receives as go.name.
			areaButtonGO.name = i.ToString();
			areaButtonTrans.localPosition = new Vector3(STARTING_POINT_X + CELL_WIDTH * i, STARTING_POINT_Y, 0f);
			// This assignment is replaced two lines later by the stagesPanelGO's own
			// UIDraggablePanel.
			areaButtonGO.GetComponent<UIDragPanelContents>().draggablePanel = _draggablePanel;
			UIDragPanelContents uiDragPanel = areaButtonGO.GetComponent<UIDragPanelContents>();
			uiDragPanel.draggablePanel = stagesPanelGO.GetComponent<UIDraggablePanel>();
			UIButtonMessage btnMessage = areaButtonGO.GetComponent<UIButtonMessage>();
			btnMessage.target = gameObject;
			// Taps are sent to this window's GameObject under the shared handler name.
			btnMessage.functionName = WindowItemManager.TARGET_FUNCTION_NAME;
			areaButtonTrans.Find("AreaLock").gameObject.SetActiveRecursively(false);
			i++;
		}
	}

	/// <summary>
	/// Chooses the largest unit and truncates toward zero. For example, 90000 s becomes 1 in the
	/// day template, 7200 s becomes 2 in the hour template, and 59 s stays 59 in the second
	/// template. "{X0}" is the placeholder replaced in each template.
	/// </summary>
	protected virtual string GetTimeLeft(int second)
	{
		string result = null;
		if (second >= 86400)
		{
			int days = second / 86400;
			result = _dayLeft.Replace("{X0}", days.ToString());
		}
		else if (second >= 3600)
		{
			int hours = second / 3600;
			result = _hourLeft.Replace("{X0}", hours.ToString());
		}
		else if (second >= 60)
		{
			int minutes = second / 60;
			result = _minuteLeft.Replace("{X0}", minutes.ToString());
		}
		else
		{
			result = _secondLeft.Replace("{X0}", second.ToString());
		}
		return result;
	}

	protected virtual void CreateNoAreaPopup(string noAreaMessage)
	{
		// Closing the dialog with its OK button calls ReturnRankingWindow.
		_dialogManager.OpenDialog(noAreaMessage, ReturnRankingWindow, Language.Get("COMMON_BTN_OK"), SoundEffect.Positive, null, false);
	}

	public virtual void ReturnToMainMenu()
	{
		_dialogManager.Complete();
		AdManager.GetInstance().Hide();
		WindowState.GetInstance().ChangeStateTo(WindowState.State.MainMenu);
	}

	public virtual void ReturnRankingWindow()
	{
		_dialogManager.Complete();
		AdManager.GetInstance().Hide();
		WindowState.GetInstance().ChangeStateTo(WindowState.State.RankingWindow);
	}

	protected virtual void AddDifficultySprite(GameObject areaButtonGO, int difficulty)
	{
		UISprite difficultySprite = NGUITools.AddChild(areaButtonGO, specialAreaSpritePrb).GetComponent<UISprite>();
		difficultySprite.name = "Difficulty";
		Transform transform = difficultySprite.transform;
		transform.localPosition = new Vector3(0f, -28f, -1f);
		// Difficulties outside 0 to 2 keep the sprite name the prefab already had.
		switch (difficulty)
		{
		case 0:
			difficultySprite.spriteName = "DifficultyEasy";
			break;
		case 1:
			difficultySprite.spriteName = "DifficultyNormal";
			break;
		case 2:
			difficultySprite.spriteName = "DifficultyHard";
			break;
		}
		difficultySprite.MakePixelPerfect();
	}

	/// <summary>
	/// Creates a new material on every call. A cached texture is reused when the icon ID has been
	/// seen before; otherwise the texture is loaded from
	/// "Localize/&lt;language&gt;/AreaSelect/&lt;base&gt;&lt;id&gt;".
	/// </summary>
	private System.Collections.IEnumerator LoadTexture(int areaIconID, UIWidget uiTexture)
	{
		Debug.LogError("AreaIconID " + areaIconID);
		Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
		if (_areaTextureDic.ContainsKey(areaIconID))
		{
			material.mainTexture = _areaTextureDic[areaIconID];
			uiTexture.material = material;
		}
		else
		{
			ServerAssets serverAssets = ServerAssets.GetInstance();
			string currentLanguage = Language.CurrentLanguage().ToString();
			string assetName = _areaButtonNameBase + areaIconID;
			string url = "Localize/" + currentLanguage + "/AreaSelect/" + assetName;
			yield return serverAssets.StartCoroutine_Auto(serverAssets.LoadTargetTexture(url));
			material.mainTexture = serverAssets.GetTargetTexture(url);
			// When the server has no texture, a bundled default is chosen by base name and
			// language. If nothing matches, the path stays the bare folder.
			if (material.mainTexture == null)
			{
				string path = "WindowItems/AreaSelect/";
				if (_areaButtonNameBase == "GWXRankingArea" && currentLanguage == "EN")
				{
					path += RANKING_DEFAULT_AREA_EN;
				}
				else if (_areaButtonNameBase == "GWXRankingArea" && currentLanguage == "JA")
				{
					path += RANKING_DEFAULT_AREA_JA;
				}
				else if (_areaButtonNameBase == "GWXRankingArea" && currentLanguage == "kr")
				{
					path += RANKING_DEFAULT_AREA_KO;
				}
				else if (_areaButtonNameBase == "GWXRankingArea" && currentLanguage == "ZH")
				{
					path += RANKING_DEFAULT_AREA_ZH;
				}
				else if (_areaButtonNameBase == "GWXLimitedArea" && currentLanguage == "EN")
				{
					path += SPECIAL_DEFAULT_AREA_EN;
				}
				else if (_areaButtonNameBase == "GWXLimitedArea" && currentLanguage == "JA")
				{
					path += SPECIAL_DEFAULT_AREA_JA;
				}
				else if (_areaButtonNameBase == "GWXLimitedArea" && currentLanguage == "kr")
				{
					path += SPECIAL_DEFAULT_AREA_KO;
				}
				else if (_areaButtonNameBase == "GWXLimitedArea" && currentLanguage == "ZH")
				{
					path += SPECIAL_DEFAULT_AREA_ZH;
				}
				material.mainTexture = (Texture)Resources.Load(path, typeof(Texture));
			}
			uiTexture.material = material;
			// Whatever texture ended up on the material, the server one or the fallback, is cached
			// under this icon ID.
			_areaTextureDic[areaIconID] = uiTexture.material.mainTexture;
		}
		uiTexture.MakePixelPerfect();
	}

	/// <summary>
	/// Exchange sort: for each position i, any later entry that JudgeSort ranks ahead is swapped
	/// into i, giving O(n²) comparisons. With the base JudgeSort, which always returns false, the
	/// list is left unchanged.
	/// </summary>
	protected virtual void SortByAreaIDAndDifficulty(List<StageData> list)
	{
		StageData stageData = null;
		for (int i = 0; i < list.Count; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				if (JudgeSort(list[j].areaID, list[i].areaID, list[j].difficulty, list[i].difficulty))
				{
					stageData = list[i];
					list[i] = list[j];
					list[j] = stageData;
				}
			}
		}
	}

	/// <summary>
	/// Must return true when the first pair of arguments (areaID1, difficulty1) should come before
	/// the second.
	/// </summary>
	protected virtual bool JudgeSort(int areaID1, int areaID2, int difficulty1, int difficulty2)
	{
		DebugLogger.LogError("YOU HAVE TO OVERRIDE THIS FUNCTION TO JUDGE SORTING ORDER.");
		return false;
	}

	protected virtual void DestroyAreaListObjects()
	{
		// The "DragPanelCollider" child is kept so the panel can still be dragged. Unity's Destroy
		// is deferred to the end of the frame, so removing children during this loop does not
		// disturb the enumeration.
		foreach (Transform item in stagesPanelGO.transform)
		{
			if (item.gameObject.name != "DragPanelCollider")
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
	}

	public virtual void OnTapReturnToMainMenu()
	{
		_dialogManager.Complete();
		WindowState.GetInstance().ChangeStateTo(WindowState.State.MainMenu);
	}
}
