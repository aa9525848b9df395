/*
 * Shows and manages the player's action points as a row of heart sprites, and recovers them over
 * time or when the player pays for it. Awake caches the child widgets. The Initialize coroutine
 * fetches the recovery price and paid type from the web API, then reads the stored points and
 * works out how much time-based recovery has built up. After that, Update counts _remainingSeconds
 * down and adds one point each time an interval passes, until all shown hearts are full. Tapping
 * the button opens a confirm dialog that pays in gems or energy and adds up to ONCE_RECOVERY_AP
 * points. ReduceActionPoint plays the consume animation and writes the reduced total back to
 * UserData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ActionPointViewer : MonoBehaviour
{
	[SerializeField] private string _testDate;
	[SerializeField] private int _testAP;
	/// <summary>
	/// Largest number of points that one paid recovery adds and charges for.
	/// </summary>
	private static int ONCE_RECOVERY_AP = 3;
	
	[System.Serializable]
	private enum RecoveryPaidType
	{
		Energy = 1,
		Gem    = 2
	}
	
	[System.Serializable]
	private enum ViewState
	{
		Show,
		Hide
	}

	/// <summary>
	/// Sprite names: the button's sprite for each paid type, and the full and empty heart.
	/// </summary>
	private static string RECOVERY_ENERGY = "stage_button_heartrecov_energy";
	private static string RECOVERY_GEM    = "stage_button_heartrecov_gem";
	private static string HEART           = "stage_image_heart";
	private static string HEART_EMPTY     = "stage_image_heart_empty";
	
	private bool _isPortrait;
	
	private static int TEST_GEM_PRICE    = 25;
	private static int TEST_ENERGY_PRICE = 5000;
	
	/// <summary>
	/// Where the consume animation is placed: over the super heart for a full-charge spend,
	/// otherwise over the normal heart, with one position for each screen orientation.
	/// </summary>
	private static Vector3 NORMAL_HEART_LANDSCAPE_POS = new Vector3(-395, -245, 0);
	private static Vector3 SUPER_HEART_LANDSCAPE_POS  = new Vector3(-60,  -245, 0);
	private static Vector3 NORMAL_HEART_PORTRAIT_POS = new Vector3(-185, -560, 0);
	private static Vector3 SUPER_HEART_PORTRAIT_POS  = new Vector3(115,  -560, 0);
	
	private UserData _userData;
	private TimeManager _timeManager;
	private WindowState _windowState;
	private RankingDataManager _rankingDataManager;

	private Transform _myTrans;
	private GameObject[] _pointSpriteGOArr;
	private List<UISprite> _pointSpriteList;
	private GameObject _pointSpriteAnimationGO;
	private UILabel _pointSpriteAnimationLabel;
	private GameObject _remainingTimeGO;
	private UILabel _remainingTimeLabel;
	private GameObject _remainingTextGO;
	private UILabel _remainingTextLabel;
	private GameObject _recoveryBtnGO;
	private UISprite _recoveryBtnSprite;
	private UILabel _consumePriceLabel;
	private UILabel _hiddenHeartLabel;
	private GameObject _plateGO;
	
	/// <summary>
	/// Points the player holds, clamped to MAX_ACTION_POINT in Initialize. It is also the index of
	/// the first empty shown heart.
	/// </summary>
	private int _possessionAP;
	/// <summary>
	/// Seconds left until every shown heart is full, not just the next one. IsRecovery compares it
	/// against whole intervals.
	/// </summary>
	private double _remainingSeconds;
	private double _prevTime;
	/// <summary>
	/// Formatted update date of the last counted recovery. UpdateData advances it by whole
	/// intervals so that leftover time still counts toward the next heart.
	/// </summary>
	private string _dateTime;
	private int _userGem;
	private int _userEnergy;
	
	/// <summary>
	/// While Hide, Update still adds points but lights no heart sprite.
	/// </summary>
	private ViewState _viewState;
	private bool _isPausedApplication;
	private bool _isInitializeComplete;
	/// <summary>
	/// True once _possessionAP reaches MAX_SHOWED_ACTION_POINT. It stops the countdown in Update
	/// and makes CloseApplication and OpenApplication do nothing.
	/// </summary>
	private bool _isMaximumShowedAP;
	private bool _isAcquiringServerTime;
	private bool _isPlayingReduceAnimation;
	private bool _isFullCharge;

	private RecoveryPaidType _recoveryPaidType;
	private int _recoveryPrice;
	private string _recoveryFundStr;

	private UILabel _labelAP;
	private UILabel _labelRatio;

	public virtual Transform myTrans { get { return _myTrans; } }
	public virtual GameObject recoveryBtnGO { get { return _recoveryBtnGO; } }
	public virtual int possessionAP { get { return _possessionAP; }}
	public virtual bool isPausedApplication { get { return _isPausedApplication; } set { _isPausedApplication = value; } }
	public virtual bool isInitializeComplete { get { return _isInitializeComplete; } set { _isInitializeComplete = value; } }
	public virtual bool isMaximumShowedAP { get { return _isMaximumShowedAP; } }
	public virtual bool isFullCharge { get { return _isFullCharge; } set { _isFullCharge = value; } }
	/// <summary>
	/// The cast uses as, so any value that is not a UILabel leaves the label null and
	/// UpdateSuperBattleButtonLabel skips its work.
	/// </summary>
	public virtual object labelAP { set { _labelAP = value as UILabel; } }
	public virtual object labelRatio { set { _labelRatio = value as UILabel; } }

	/// <summary>
	/// Caches the singletons and the child widgets found by name. Every child named here, including
	/// Heart0 up to Heart(MAX_SHOWED_ACTION_POINT - 1), must exist, or Find returns null and the
	/// lookup throws.
	/// </summary>
	public virtual void Awake()
	{
		_myTrans = transform;
		_userData = UserData.GetInstance();
		_timeManager = TimeManager.GetInstance();
		_windowState = WindowState.GetInstance();
		_rankingDataManager = RankingDataManager.GetInstance();

		// ポイントスプライトのGO・コンポーネント取得
		_pointSpriteGOArr = new GameObject[ConstantValue.MAX_SHOWED_ACTION_POINT];
		_pointSpriteList = new List<UISprite>();
		for (var i = 0; i < ConstantValue.MAX_SHOWED_ACTION_POINT; i++) {
			var pointSpriteTrans = _myTrans.Find("Heart" + i);
			_pointSpriteGOArr[i] = pointSpriteTrans.gameObject;
			_pointSpriteList.Add(pointSpriteTrans.gameObject.GetComponentInChildren<UISprite>());
		}
		
		// ポイント消費アニメーションGO取得
		var spriteAnimationTrans = _myTrans.Find("HeartAnimation");
		_pointSpriteAnimationGO = spriteAnimationTrans.gameObject;
		_pointSpriteAnimationLabel = spriteAnimationTrans.Find("Label").GetComponent<UILabel>();
		
		// 回復カウント時間GO取得
		var remainingTimeTrans = _myTrans.Find("RemainingTime");
		_remainingTimeGO = remainingTimeTrans.gameObject;
		_remainingTimeLabel = remainingTimeTrans.GetComponent<UILabel>();

		// 回復カウント文言取得
		var remainingTextTrans = _myTrans.Find("RemainingText");
		_remainingTextGO = remainingTextTrans.gameObject;
		_remainingTextLabel = remainingTextTrans.GetComponent<UILabel>();

		// 回復ボタン、スプライト取得
		var btnTrans = _myTrans.Find("RecoveryButton");
		_recoveryBtnGO = btnTrans.gameObject;
		_recoveryBtnSprite = btnTrans.Find("Sprite").GetComponent<UISprite>();

		// 回復コストラベル取得
		_consumePriceLabel = btnTrans.Find("LabelConsumePrice").GetComponent<UILabel>();
		
		// 残りハートの個数ラベル
		_hiddenHeartLabel = _myTrans.Find("HiddenHeartLabel").GetComponent<UILabel>();
		
		// 向き保存
		ChangeOrientation(UIRootManager.GetInstance().isPortrait);
	}
	
	/// <summary>
	/// Only stored here. ReduceActionPoint reads it to choose where to place the consume animation.
	/// </summary>
	public virtual void ChangeOrientation(bool isPortrait)
	{
		_isPortrait = isPortrait;
	}

	
	/// <summary>
	/// Re-reads the gem and energy balances. PayFund calls it before each payment so that the price
	/// is checked against current funds.
	/// </summary>
	private void UpdateFund()
	{
		_userGem = _userData.GetGEM();
		_userEnergy = int.Parse(_userData.GetColumn(UserData.ENERGY));
	}
	
	// 初期化
	public virtual IEnumerator Initialize(string lastestTime)
	{
		// The paid type and price come from this call. If the connection fails, the coroutine
		// stops and _isInitializeComplete stays false, so Update and the application pause/resume
		// handlers all do nothing.
		yield return StartCoroutine(_rankingDataManager.UpdateActionPointDateFromWebAPI());

		if (!_rankingDataManager.isConnectionSuccess) {
			yield break;
		}
		
		_recoveryPaidType = (RecoveryPaidType)_rankingDataManager.recoveryPaidType;
		_recoveryPrice    = _rankingDataManager.recoveryPrice;
		
		SettingPaidType(_recoveryPaidType);

		_isAcquiringServerTime = false;
		_isPausedApplication = false;
		_isPlayingReduceAnimation = false;
		_viewState = ViewState.Show;
		
		_possessionAP = int.Parse(_userData.GetColumn(UserData.ACTION_POINT));
		// Stored values above the cap are clamped here, but the clamped value is not written back
		// to UserData.
		if (_possessionAP > ConstantValue.MAX_ACTION_POINT) {
			_possessionAP = ConstantValue.MAX_ACTION_POINT;
		}
		
		UpdateFund();
		SetActionPointData(lastestTime);
		
		SetHiddenHeartLabel(_possessionAP);
		
		_isInitializeComplete = true;
	}

	/// <summary>
	/// Any paid type other than Energy or Gem leaves the fund text and the button sprite unchanged.
	/// </summary>
	private void SettingPaidType(RecoveryPaidType recoveryPaidType)
	{
		if (recoveryPaidType == RecoveryPaidType.Energy) {
			_recoveryFundStr = Language.Get("COMMON_ENERGY");
			_recoveryBtnSprite.spriteName = RECOVERY_ENERGY;
		} else if (recoveryPaidType == RecoveryPaidType.Gem) {
			_recoveryFundStr = Language.Get("COMMON_GEM"); 
			_recoveryBtnSprite.spriteName = RECOVERY_GEM;
		}
	}

	/// <summary>
	/// Shows the points beyond the shown hearts as text, e.g. 7 points with 5 shown hearts gives
	/// "+2"; 5 or fewer gives an empty label.
	/// </summary>
	private void SetHiddenHeartLabel(int remainAP)
	{
		if (remainAP > ConstantValue.MAX_SHOWED_ACTION_POINT) {
			_hiddenHeartLabel.text = "+" + (remainAP - ConstantValue.MAX_SHOWED_ACTION_POINT);
		} else {
			_hiddenHeartLabel.text = string.Empty;
		}
	}


	// データ作成
	public virtual void SetActionPointData(string lastestTime)
	{
		// Full points disable the button. A count at or above the shown maximum keeps the button
		// on but stops the countdown. Only a count below the shown maximum starts time-based
		// recovery.
		if (_possessionAP == ConstantValue.MAX_ACTION_POINT) {
			CompleteRecovery();
		} else if (_possessionAP >= ConstantValue.MAX_SHOWED_ACTION_POINT) {
			CompleteShowedRecovery();
		} else {
			_isMaximumShowedAP = false;
			// Resets the Update delta base, so time that passed while paused is not counted a
			// second time.
			_prevTime = Time.realtimeSinceStartup;
			
			// AP計算
			CalclateActionPointData(lastestTime);
			
			if (_possessionAP == ConstantValue.MAX_SHOWED_ACTION_POINT) {
				CompleteShowedRecovery();
			}
			else {
				// 回復までの残り時間計算
				var differenceInSeconds = TimeManager.DiffBetweenTwoDateTimesInSecond(lastestTime, _dateTime);
				var usedShowedActionPoint = GetUsedShowedActionPoint();
				// Example: interval 600 s, 5 shown hearts, 3 held and 100 s elapsed gives 600 * 2
				// - 100 = 1100 seconds until all shown hearts are full.
				_remainingSeconds = ConstantValue.ONE_AP_RECOVERY_SECONDS * usedShowedActionPoint - differenceInSeconds;
				
				_remainingTextLabel.text = Language.Get("ACTION_POINT_REMAINING_TEXT");
				_remainingTimeLabel.text = TimeManager.GetRemainingTime((int)_remainingSeconds);
				_recoveryBtnGO.collider.enabled = true;
				_recoveryBtnSprite.color = UnityEngine.Color.white;
				_consumePriceLabel.text  = GetRecoveryPrice().ToString();
			}
		}
		
		ShowPossessionPointSprite();
	}
	
	/// <summary>
	/// Reached when points are at MAX_ACTION_POINT: there is nothing left to buy, so the button is
	/// greyed out and gets no taps.
	/// </summary>
	private void CompleteRecovery()
	{
		_remainingTextLabel.text = Language.Get("ACTION_POINT_MAX");
		_remainingTimeLabel.text = string.Empty;
		_recoveryBtnGO.collider.enabled = false;
		_recoveryBtnSprite.color = UnityEngine.Color.gray;
		_consumePriceLabel.text  = "0";
		_isMaximumShowedAP = true;
		UpdateSuperBattleButtonLabel (_possessionAP);
	}
	
	/// <summary>
	/// Shown hearts are full but more points can still be bought, so the button stays active with
	/// its price.
	/// </summary>
	private void CompleteShowedRecovery()
	{
		_remainingTextLabel.text = Language.Get("ACTION_POINT_MAX");
		_remainingTimeLabel.text = string.Empty;
		_recoveryBtnGO.collider.enabled = true;
		_recoveryBtnSprite.color = UnityEngine.Color.white;
		_consumePriceLabel.text  = GetRecoveryPrice().ToString();
		_isMaximumShowedAP = true;
		UpdateSuperBattleButtonLabel (_possessionAP);
	}

	/// <summary>
	/// Turns the time since the stored update date into whole recovered points, capped at the
	/// number of empty shown hearts. UpdateData then stores the points and the new date.
	/// </summary>
	private void CalclateActionPointData(string lastestTime)
	{
		// 時刻経過量計算
		var actionPointUpdateDate = _userData.GetColumn(UserData.ACTION_POINT_UPDATE_DATE);
		// Seconds from the stored update date to lastestTime.
		double timePassed = TimeManager.DiffBetweenTwoDateTimesInSecond(lastestTime, actionPointUpdateDate);
		
		// 更新日時の修正
		actionPointUpdateDate = FixInvalidActionPointUpdateDate(lastestTime, actionPointUpdateDate, timePassed);
		
		// 経過した時刻を表示可能なハートの回復数に変換
		int recoveryAP = (int)(timePassed / ConstantValue.ONE_AP_RECOVERY_SECONDS);

		// 更新上限を超えないようにチェック
		int usedShowedActionPoint = GetUsedShowedActionPoint();
		// Time-based recovery never fills beyond the shown hearts. Points above that only come
		// from paid recovery.
		if(recoveryAP > usedShowedActionPoint) {
			recoveryAP = usedShowedActionPoint;
		}
		
		// データ更新
		UpdateData(actionPointUpdateDate, recoveryAP);
	}
	
	/// <summary>
	/// If the elapsed time is more than MAX_RECOVER_ACTION_POINT * 60 intervals, the returned date
	/// is the stored date moved forward by that span; otherwise the date is returned unchanged. The
	/// caller's elapsed time itself is not changed.
	/// </summary>
	private string FixInvalidActionPointUpdateDate(string currentTime, string actionPointUpdateDate, double passedTime)
	{
		string returnStr = actionPointUpdateDate;
		// Length in seconds of the recovery window; it is compared against the time passed.
		double useAPMaxHour = (double)(ConstantValue.MAX_RECOVER_ACTION_POINT * 60) * ConstantValue.ONE_AP_RECOVERY_SECONDS;
		if (!(passedTime <= useAPMaxHour)) {
			var dateTime  = TimeManager.ConvertStringToDateTime(actionPointUpdateDate);
			dateTime = dateTime.AddSeconds(useAPMaxHour);
			returnStr = dateTime.ToString(TimeManager.FORMAT);
		}
		return returnStr;
	}

	/// <summary>
	/// Moves the update date forward by exactly the recovered intervals, not to the current time.
	/// For example, a 600-second interval with 2 points adds 20 minutes.
	/// </summary>
	private void UpdateData(string updateTime, int recoveryAP)
	{
		var dateTime  = TimeManager.ConvertStringToDateTime(updateTime);
		// Converts seconds per point into minutes per point.
		dateTime = dateTime.AddMinutes(ConstantValue.ONE_AP_RECOVERY_SECONDS / 60 * recoveryAP);
		_dateTime = dateTime.ToString(TimeManager.FORMAT);

		_userData.UpdateColumn(UserData.ACTION_POINT_UPDATE_DATE, _dateTime);
		UpdateActionPoint(recoveryAP);
	}

	/// <summary>
	/// Keeps _possessionAP and the stored ACTION_POINT column in step by adding the same amount to
	/// both.
	/// </summary>
	private void UpdateActionPoint(int recoveryAP)
	{
		_possessionAP += recoveryAP;
		_userData.Add(UserData.ACTION_POINT, recoveryAP);
		UpdateSuperBattleButtonLabel (_possessionAP);
	}

	/// <summary>
	/// Refreshes the optional super battle button, which shows the current points and the bonus
	/// ratio RankingDataManager gives for them.
	/// </summary>
	private void UpdateSuperBattleButtonLabel(int actionPoint)
	{
		// Unity's bool conversion treats a destroyed or unassigned label as false.
		if (!_labelAP || !_labelRatio) {
			return;
		}

		_labelAP.text = _possessionAP.ToString();
		var ratio = RankingDataManager.GetBonusRatio (_possessionAP);
		_labelRatio.text = ratio.ToString();
	}
	
	/// <summary>
	/// Runs the recovery countdown each frame, but only after initialization, while not paused, and
	/// while shown hearts are not full.
	/// </summary>
	public virtual void Update ()
	{
		if (_isInitializeComplete == false)     return;
		if (_isPausedApplication == true)       return;
		if (_isMaximumShowedAP == true) {
			return;
		}
		
		// realtimeSinceStartup is unaffected by Time.timeScale, so the countdown keeps running
		// when the game is slowed or stopped.
		var deltaTime = Time.realtimeSinceStartup - _prevTime;
		_remainingSeconds -= deltaTime;
		
		_remainingTimeLabel.text = TimeManager.GetRemainingTime ((int)_remainingSeconds);
		_prevTime = Time.realtimeSinceStartup;
		
		if (!IsRecovery ()) {
			return;
		}
		
		// _possessionAP is still the index of the first empty heart because it has not been
		// incremented yet.
		if (_viewState == ViewState.Show) {
			_pointSpriteGOArr[_possessionAP].SetActiveRecursively(true);
			_pointSpriteList[_possessionAP].spriteName = HEART;
		}
		// Advances _dateTime by one interval and adds one point. The next IsRecovery check then
		// moves its threshold down one interval.
		UpdateData (_dateTime, 1);
		if (_possessionAP == ConstantValue.MAX_SHOWED_ACTION_POINT) {
			CompleteShowedRecovery ();
		}
	}
	
	/// <summary>
	/// True once one whole interval has passed since the last counted recovery. Example: interval
	/// 600 s with 2 empty hearts gives true when the remaining time drops below 600 * (2 - 1) = 600
	/// seconds.
	/// </summary>
	private bool IsRecovery()
	{
		var usedShowedActionPoint = GetUsedShowedActionPoint();
		
		if (ConstantValue.ONE_AP_RECOVERY_SECONDS * (usedShowedActionPoint - 1) > _remainingSeconds) {
			return true;
		} else {
			return false;
		}
	}
	
	public virtual void OnTap()
	{
		var confirmMessage = GetRecoveryConfirmMessage();
		
		// 確認画面起動
		DrawRecoveryConfirmPopup(confirmMessage);
	}
	
	/// <summary>
	/// Picks the partial recovery text when at least ONCE_RECOVERY_AP points are missing, otherwise
	/// the full recovery text, and fills {X0} with the price and the currency name.
	/// </summary>
	public virtual string GetRecoveryConfirmMessage()
	{
		string message = null;
		
		// 回復量
		var useAP = GetUsedActionPoint();
		if (useAP >= ONCE_RECOVERY_AP) {
			message = Language.Get("POPUP_MESSAGE_CONFIRM_RECOVERY_AP");
		} else {
			message = Language.Get("POPUP_MESSAGE_CONFIRM_FULL_RECOVERY_AP");
		}
		message = message.Replace("{X0}", GetRecoveryPrice() + _recoveryFundStr);
		
		return message;
	}
	
	/// <summary>
	/// Yes calls TapRecovery; No just closes the dialog.
	/// </summary>
	public virtual void DrawRecoveryConfirmPopup(string message)
	{
		var dm = DialogManager.GetInstance();
		dm.OpenDialog(
			message,
			dm.Complete, 
			Language.Get("COMMON_BTN_STR_NO"), SoundEffect.Negative,
			TapRecovery, Language.Get("COMMON_BTN_STR_YES"), SoundEffect.Positive,
			null
		);
	}
	
//  回復確認ダイアログ内の「はい」ボタンが押されたら呼ばれるメソッド
	private void TapRecovery()
	{
		// PayFund returns false when the payment went through, and only then are points added.
		if(!PayFund()) {
			ExecuteRecovery();
		}
	}

//  行動力回復に必要な資金を支払う処理
	private bool PayFund()
	{
		// Holds true when the balance is below the price. In that case the confirm dialog is
		// closed and a shortage dialog offering the shop is opened.
		bool canRecovery = false;
		var popup = Popup.GetInstance();
		var dm = DialogManager.GetInstance();
		UpdateFund();

//      資金ごとに処理を行う
		switch (_recoveryPaidType) {
		case RecoveryPaidType.Gem:
			canRecovery = PayByGem();
			if (canRecovery) {
				dm.Complete();
				dm.OpenDialog(
				Language.Get("POPUP_MESSAGE_LACK_OF_GOLD"), 
					dm.Complete, 
				Language.Get("COMMON_BTN_CANCEL"), SoundEffect.Negative,
					GoToGemShop, Language.Get("COMMON_BTN_OK"), SoundEffect.Positive
				);
			}
			break;
		case RecoveryPaidType.Energy:
			canRecovery = PayByEnergy();
			if (canRecovery) {
				dm.Complete();
				dm.OpenDialog(
				Language.Get("POPUP_MESSAGE_LACK_OF_MORALE"), 
					dm.Complete, 
				Language.Get("COMMON_BTN_CANCEL"), SoundEffect.Negative,
					GoToGemShop, Language.Get("COMMON_BTN_GO_SHOP"), SoundEffect.Positive
				);
			}
			break;
		default:
			DebugLogger.LogError("Not Found RecoveryPaidType");
			break;
		}
		
		return canRecovery;
	}
	
	private void GoToGemShop()
	{
		DialogManager.GetInstance().Complete();
		WindowState.GetInstance().ChangeStateTo(WindowState.State.Shop);
	}
	
	// 行動力回復価格取得
	private int GetRecoveryPrice()
	{
		// Charges for at most ONCE_RECOVERY_AP points. Example: price 25 with 5 missing points
		// gives 25 * 3 = 75; with 2 missing it gives 50.
		var useAP = GetUsedActionPoint();
		if (useAP > ONCE_RECOVERY_AP) {
			useAP = ONCE_RECOVERY_AP;
		}
		return _recoveryPrice * useAP;
	}
	
	
	/// <summary>
	/// Returns true without paying when gems are short. Otherwise it deducts the gems, updates the
	/// shown balance, tracks two analytics events and starts the log request.
	/// </summary>
	private bool PayByGem()
	{
		var canRecovery = false;
		var recoveryPrice = GetRecoveryPrice();
		// The price is recomputed from the current points, so it matches what the confirm message
		// showed.
		if (_userGem < recoveryPrice) {
			canRecovery = true;
		} else {
			_userData.ReduceGEM(recoveryPrice);
			_userGem -= recoveryPrice;
			UserFund.UpdateGem(_userGem);
			
			long accountID  = 0;
			long value      = recoveryPrice;
			
			FiveRocksManager fiveRocksManager = FiveRocksManager.GetInstance();
			
			fiveRocksManager.TrackEvent(
				"BattleEnergy"
				, "BattleEnergy"
				, recoveryPrice.ToString()
				, fiveRocksManager.GetUserLastPlayStage()
				, string.Empty
				, accountID
				, "GemUse"
				, value
			);
			
			fiveRocksManager.TrackEvent(
				"BattleEnergy"
				, "BattleEnergy(MAS)"
				, recoveryPrice.ToString()
				, fiveRocksManager.GetStageProgressString()
				, string.Empty
				, accountID
				, "GemUse"
				, value
			);
			
			// 行動力の回復ログを送信。ゲーム側には戻り値を反映させない。
			StartCoroutine(WriteRecoverAPWithGEMLog(recoveryPrice));
		}
		return canRecovery;
	}
	
	/// <summary>
	/// Same pattern as PayByGem but with energy. Energy is deducted by adding a negative amount to
	/// the column.
	/// </summary>
	private bool PayByEnergy()
	{
		var canRecovery = false;
		var recoveryPrice = GetRecoveryPrice();
		// Returns true, meaning energy is short, and pays nothing.
		if (_userEnergy < recoveryPrice) {
			canRecovery = true;
		} else {
			_userData.Add(UserData.ENERGY, -recoveryPrice);
			_userEnergy -= recoveryPrice;
			UserFund.UpdateEnergy(_userEnergy);
			
			// 行動力の回復ログを送信。ゲーム側には戻り値を反映させない。
			StartCoroutine(WriteRecoverAPWithEnergyLog(recoveryPrice));
		}
		return canRecovery;
	}
	
	/// <summary>
	/// Both log coroutines only wait on the request; the response is not read.
	/// </summary>
	private IEnumerator WriteRecoverAPWithGEMLog(int consumeGEM)
	{
		var www = CommonWebAPI.RecoveryActionPointButtonByGEMWriteLog(consumeGEM);
		yield return www;
	}
	private IEnumerator WriteRecoverAPWithEnergyLog(int consumeEnergy)
	{
		var www = CommonWebAPI.RecoveryActionPointButtonByEnergyWriteLog(consumeEnergy);
		yield return www;
	}
	
	
	// 回復実行
	private void ExecuteRecovery()
	{
		// Closes the confirm dialog before the hearts animate.
		DialogManager.GetInstance().Complete();
		
		// 表示用ハート
		if (_possessionAP < ConstantValue.MAX_SHOWED_ACTION_POINT) {
			// The shown slots from the first empty one are refilled and animated, one for each point
			// added (at most ONCE_RECOVERY_AP).
			for (var i = _possessionAP; i < ConstantValue.MAX_SHOWED_ACTION_POINT && i < _possessionAP + ONCE_RECOVERY_AP; i++) {
				_pointSpriteGOArr[i].SetActiveRecursively(true);
				_pointSpriteList[i].spriteName = HEART;
				_pointSpriteGOArr[i].animation.Play("Recovery");
			}
		}
		
		// Adds ONCE_RECOVERY_AP points, or only the missing count when fewer are missing, so the
		// total never goes above MAX_ACTION_POINT.
		var useAP = GetUsedActionPoint();
		int increAP;
		if (useAP >= ONCE_RECOVERY_AP) {
			increAP = ONCE_RECOVERY_AP;
		} else {
			increAP = useAP;
		}
		UpdateActionPoint(increAP);
		
		// Points are re-checked after the increase, so the state of the button and the countdown
		// follows the new total.
		if (_possessionAP == ConstantValue.MAX_ACTION_POINT) {
			CompleteRecovery();
		} else if (_possessionAP >= ConstantValue.MAX_SHOWED_ACTION_POINT) {
			CompleteShowedRecovery();
		} else {
			// The countdown to the full shown hearts loses the time of the points added; the time
			// since _dateTime still counts toward the next heart.
			_remainingSeconds -= ConstantValue.ONE_AP_RECOVERY_SECONDS * increAP;
		}
		
		SetHiddenHeartLabel(_possessionAP);
		SoundManager.GetInstance().PlaySE(SoundConstants.COMMON_SE_RECOVER);
	}
	
	// 使用中行動力取得
	private int GetUsedActionPoint()
	{
		// Points missing from the overall maximum; paid recovery is based on this.
		return ConstantValue.MAX_ACTION_POINT - _possessionAP;
	}
	
	// 表示上の使用中行動力取得
	private int GetUsedShowedActionPoint()
	{
		// Empty shown hearts; time-based recovery is based on this. It is zero or negative once
		// the shown hearts are full.
		return ConstantValue.MAX_SHOWED_ACTION_POINT - _possessionAP;
	}
	
	
	// 行動力残数がないかを返す処理
	public virtual bool IsShortAP()
	{
		// True for zero points or fewer.
		return (_possessionAP < 1);
	}
	
	// 行動力消費アニメーション
	public virtual IEnumerator ReduceActionPoint()
	{
		// Plays the consume effect, waits for the animation to finish, then writes the reduced
		// total to UserData and passes the spent amount and bonus ratio to RankingDataManager.
		// Only the stored column changes here; _possessionAP and the countdown are left as they
		// are.
		SoundManager.GetInstance().PlaySE(SoundConstants.COMMON_SE_MAXIMUM);

		// 通常ハートか必殺ハートの座標
		Vector3 spritePos;
		int consumeAP;
		// A full charge spends every held point and empties all hearts. A normal spend uses one
		// point and empties the last lit heart.
		if (_isFullCharge) {
			consumeAP = _possessionAP;
			spritePos = _isPortrait ? SUPER_HEART_PORTRAIT_POS : SUPER_HEART_LANDSCAPE_POS;
			HideAllPointSprite();
		} else {
			consumeAP = 1;
			spritePos = _isPortrait ? NORMAL_HEART_PORTRAIT_POS : NORMAL_HEART_LANDSCAPE_POS;
			// With more points than shown hearts, the hearts stay full and only the "+N" label
			// drops.
			if (_possessionAP <= ConstantValue.MAX_SHOWED_ACTION_POINT) {
				_pointSpriteList[_possessionAP - 1].spriteName = HEART_EMPTY;
			}
		}
		// Example: 7 held points with one spent shows "+1" when there are 5 shown hearts.
		SetHiddenHeartLabel(_possessionAP - consumeAP);

		_pointSpriteAnimationGO.transform.localPosition = spritePos;
		_pointSpriteAnimationLabel.text = "-" + consumeAP;

		var spriteAnimation = _pointSpriteAnimationGO.animation;
		spriteAnimation.Play("Reduce");
		
		_isPlayingReduceAnimation = true;
		while (spriteAnimation.isPlaying) {
			yield return null;
		}

		// Set only after the animation ends, together with the stored total.
		RankingDataManager.GetInstance().isSuperBattle = _isFullCharge;
		
		// Subtracts from the stored value, not _possessionAP, and clamps the result at zero.
		var actionPoint = int.Parse(_userData.GetColumn(UserData.ACTION_POINT));
		actionPoint -= consumeAP;
		actionPoint = ((actionPoint >= 0) ? actionPoint : 0);
		_userData.UpdateColumn(UserData.ACTION_POINT, actionPoint.ToString());

		_isPlayingReduceAnimation = false;
			
		// The bonus ratio is worked out from the points spent, not from the points held.
		_rankingDataManager.pointBonusRatio = RankingDataManager.GetBonusRatio(consumeAP);
		_rankingDataManager.consumedActionPoint = consumeAP;
	}
	
	// 行動力表示
	public virtual void Show()
	{
		// Lights hearts for the held points and shows the countdown, the button, the animation and
		// the extra-points label.
		_viewState = ViewState.Show;
		ShowPossessionPointSprite();
		_remainingTimeGO.SetActiveRecursively (true);
		_remainingTextGO.SetActiveRecursively (true);
		_recoveryBtnGO.SetActiveRecursively (true);
		_pointSpriteAnimationGO.SetActiveRecursively (true);
		_hiddenHeartLabel.gameObject.SetActiveRecursively(true);
	}
	
	// 行動力非表示
	public virtual void Hide()
	{
		// Heart objects stay active but all show the empty sprite; the other widgets are
		// deactivated. Update keeps adding points while hidden.
		_viewState = ViewState.Hide;
		HideAllPointSprite();
		_remainingTimeGO.SetActiveRecursively (false);
		_remainingTextGO.SetActiveRecursively (false);
		_recoveryBtnGO.SetActiveRecursively (false);
		_pointSpriteAnimationGO.SetActiveRecursively (false);
		_hiddenHeartLabel.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Only swaps sprites, so heart objects keep their active state.
	/// </summary>
	private void HideAllPointSprite()
	{
		for (var i = 0; i < ConstantValue.MAX_SHOWED_ACTION_POINT; i++) {
			_pointSpriteList[i].spriteName = HEART_EMPTY;
		}
	}
	
	/// <summary>
	/// Hearts below the held count are activated and filled; the rest show the empty sprite. Does
	/// nothing while hidden.
	/// </summary>
	private void ShowPossessionPointSprite()
	{
		if (_viewState != ViewState.Show) return;

		for(var i = 0; i < ConstantValue.MAX_SHOWED_ACTION_POINT; i++) {
			if (i < _possessionAP) {
				_pointSpriteGOArr[i].SetActiveRecursively(true);
				_pointSpriteList[i].spriteName = HEART;
			} else {
				_pointSpriteList[i].spriteName = HEART_EMPTY;
			}
		}
	}

	/// <summary>
	/// Pauses the countdown while the application is away. Nothing happens before initialization or
	/// when shown hearts are already full, because Update is idle then anyway.
	/// </summary>
	public virtual void CloseApplication()
	{
		// 回復中
		if (_isAcquiringServerTime) return;

		// 初期化前、もしくは表示上限到達中は処理は無し
		if (_isInitializeComplete == false ||
			_isMaximumShowedAP   == true) {
			return;
		}
		
		_isPausedApplication = true;
	}
	
	/// <summary>
	/// On return, recomputes recovery from the server time and unpauses. If the window is changing,
	/// or the time is null, the viewer stays paused. A null time also clears and stops the consume
	/// animation unless a reduce animation is running.
	/// </summary>
	public virtual void OpenApplication(string currentTime)
	{
		// 回復中
		if(_isAcquiringServerTime) return;
		
		// 初期化前、もしくは表示上限到達中は処理は無し
		if (_isInitializeComplete == false ||
			_isMaximumShowedAP   == true) {
			return;
		}
		
		// ウィンドウ変更中は回復処理しない
		if (!_windowState.isChangingWindow) {
			// Set and cleared within this same call, so it guards only calls made while
			// SetActionPointData runs.
			_isAcquiringServerTime = true;

			// サーバーからのレスポンスがエラー、もしくは時間取得に失敗した場合
			if (currentTime == null) {
				// 回復フロー中は対象外
				if (!_isPlayingReduceAnimation) {
					_pointSpriteAnimationLabel.text = string.Empty;
					var pointSpriteAnimaiton = _pointSpriteAnimationGO.animation;
					pointSpriteAnimaiton.Stop();
				}
			} else {
				// Recomputes points and _remainingSeconds from the server time, which covers the
				// time spent away, and resets the delta base.
				SetActionPointData(currentTime);
				_isPausedApplication = false;
			}
		}
		_isAcquiringServerTime = false;
	}
}
