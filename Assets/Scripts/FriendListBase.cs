/*
 * A paged friend list window: it builds a fixed set of row objects, each with a character face
 * child, then fills the rows for the current page from _friendListItemDataArr. PreparePrefabs has
 * to run before SetupFriendItem. SetupFriendItem has to be called for rows 0 to NUMBER_PER_PAGE-1
 * before SetupFriends, which reads those rows by index. FinishCreateFriendList takes the loaded
 * data, works out the page count and starts SetupFriends, which fills each row, loads its face
 * texture and hides unused rows. GoPrev and GoNext change the page and refill it. Taps and long
 * presses on rows come back here by method name and open a detail window or a version error
 * dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class FriendListBase : WindowBase
{
	/// <summary>
	/// Only written into friendCountMaxLabel; nothing in this class limits the list to this number.
	/// </summary>
	public static String NUMBER_MAX =  "30";
	/// <summary>
	/// Rows per page; SetupFriends reads _friendItemGOList[0] to [NUMBER_PER_PAGE-1], so at least
	/// this many rows must have been set up.
	/// </summary>
	protected static int NUMBER_PER_PAGE =  10;
	protected static String PREV_BTN =  "PrevButton";
	protected static String NEXT_BTN =  "NextButton";
	protected static String FRIEND_BTN =  "FriendListItem";
	/// <summary>
	/// Vertical spacing between rows: row i sits at y = -110 * i, so row 9 is at -990.
	/// </summary>
	protected static float ITEM_DELTA_Y =  110;
	private static float DEFAULT_SIZE_RATIO =  0.85f;
	/// <summary>
	/// When set, FinishCreateFriendList swaps the data for an empty list once and clears the flag,
	/// which shows the zero-friend layout.
	/// </summary>
	public bool isFriendZeroTest =  false;
	[NonSerialized]
	public static  bool isMustRealod =  false;
	public UnityEngine.Texture noImageCharacterFaceTex;
	public WindowState.State nextWindowState;
	public UIPanel scrollUIPanel;
	public UnityEngine.Transform backGroundTrans;
	[UnityEngine.HideInInspector]
	public bool isNotFirstLoading =  false;
	public UnityEngine.GameObject pagenationGO;
	public UISprite prevButtonSprite;
	public UISprite nextButtonSprite;
	public UnityEngine.BoxCollider prevButtonCollider;
	public UnityEngine.BoxCollider nextButtonCollider;
	public UnityEngine.Transform friendItemsTrans;
	public UnityEngine.GameObject scrollBarGO;
	public UnityEngine.GameObject friendItemsGridGO;
	public UILabel friendCountLabel;
	public UILabel friendCountMaxLabel;
	public UILabel friendCountTitleLabel;
	public UILabel currentPageCountLabel;
	public UILabel maxPageCountLabel;
	public UILabel errorLabel;
	[UnityEngine.HideInInspector]
	public List<FriendListItem> friendListItems =  new List<FriendListItem>();
	/// <summary>
	/// Data for all pages; page p shows entries (p-1)*10 to (p-1)*10+9.
	/// </summary>
	protected List<FriendListItemData> _friendListItemDataArr;
	protected int _currentPage;
	protected int _maxPage;
	protected UserData _userData;
	protected string _uuid;
	protected DialogManager _dialogManager;
	protected UIScrollBar _scrollBar;
	protected UnityEngine.GameObject _friendItemPrb;
	protected UnityEngine.GameObject _characterGridItemPrb;
	protected List<UnityEngine.GameObject> _friendItemGOList =  new List<UnityEngine.GameObject>();
	/// <summary>
	/// Thumbnail keys SetServerAsset has already asked for, so each key is requested at most once
	/// per window, whether or not the load worked.
	/// </summary>
	protected HashSet<string> _characterIDList =  new HashSet<string>();
	/// <summary>
	/// Row colliders and face colliders are kept in separate lists but EnableBoxColliders always
	/// switches them together.
	/// </summary>
	protected List<UnityEngine.BoxCollider> _itemColliders =  new List<UnityEngine.BoxCollider>();
	protected List<UnityEngine.BoxCollider> _friendFaceColliders =  new List<UnityEngine.BoxCollider>();
	/// <summary>
	/// Shows or hides the paging controls and the scroll bar as one unit.
	/// </summary>
	protected virtual    void EnablePageGOs(bool isEnable)
	{
		if (isEnable)
		{
			this.pagenationGO.SetActiveRecursively(true);
			this.scrollBarGO.active = true;
		}
		else
		{
			this.pagenationGO.SetActiveRecursively(false);
			this.scrollBarGO.active = false;
		}
	}
	protected virtual    void EnableBoxColliders(bool isEnable)
	{
		DebugLogger.Log("EnableBoxColliders");
		foreach (UnityEngine.BoxCollider collider in this._itemColliders)
		{
			collider.enabled = isEnable;
		}
		foreach (UnityEngine.BoxCollider faceCollider in this._friendFaceColliders)
		{
			faceCollider.enabled = isEnable;
		}
	}
	/// <summary>
	/// Must run before SetupFriendItem, since AddChild clones these loaded prefabs.
	/// </summary>
	protected virtual    void PreparePrefabs()
	{
		this._friendItemPrb = (UnityEngine.GameObject)UnityEngine.Resources.Load("WindowItems/FriendList/FriendListItem");
		this._characterGridItemPrb = (UnityEngine.GameObject)UnityEngine.Resources.Load("WindowItems/CharacterGridItem");
	}
	/// <summary>
	/// Row i is appended to _friendItemGOList, friendListItems and both collider lists in call
	/// order, so calls must go in ascending i from 0 for list index to match row position.
	/// </summary>
	protected virtual    void SetupFriendItem(int i)
	{
		UnityEngine.GameObject friendItemGO = NGUITools.AddChild(this.friendItemsGridGO, this._friendItemPrb);
		UnityEngine.GameObject characterGridItemGO = NGUITools.AddChild(friendItemGO, this._characterGridItemPrb);
		var characterGridItem = characterGridItemGO.GetComponent<CharacterGridItem>();
		var gridItemMessageComponent = characterGridItemGO.GetComponent<GridItemMessage>();
		// A face tap calls ShowFriendDetailForFace and a long press calls ShowFriendParams on this
		// window by name, so renaming those methods breaks the link.
		gridItemMessageComponent.target = this.gameObject;
		gridItemMessageComponent.clickFunctionName = "ShowFriendDetailForFace";
		gridItemMessageComponent.longPressFunctionName = "ShowFriendParams";
		UnityEngine.Transform characterGridItemTrans = characterGridItemGO.transform;
		characterGridItemTrans.localPosition = new UnityEngine.Vector3(-186, 0, -1);
		characterGridItemTrans.localScale = new UnityEngine.Vector3(DEFAULT_SIZE_RATIO, DEFAULT_SIZE_RATIO, 1);
		this._friendItemGOList.Add(friendItemGO);
		friendItemGO.name = FriendListBase.FRIEND_BTN;
		// Rows start hidden; SetupFriends shows only the ones that have data.
		friendItemGO.SetActiveRecursively(false);
		UnityEngine.Transform trans = friendItemGO.transform;
		trans.localPosition = new UnityEngine.Vector3(0 ,- FriendListBase.ITEM_DELTA_Y * i , -1);
		FriendListItem friendListItem = trans.GetComponent<FriendListItem>();
		friendListItem.characterGridItem = characterGridItem;
		// The face collider stays off until EnableBoxColliders(true).
		friendListItem.characterGridItem.boxCollider.enabled = false;
		this.friendListItems.Add(friendListItem);
		this._friendFaceColliders.Add(characterGridItem.boxCollider);
		UIButtonMessage buttonMessage = trans.GetComponent<UIButtonMessage>();
		UnityEngine.BoxCollider boxCollider = trans.GetComponent<UnityEngine.BoxCollider>();
		boxCollider.enabled = false;
		this._itemColliders.Add(boxCollider);
		// Row button messages go to this window; the function name comes from the prefab, not from
		// here.
		buttonMessage.target = this.gameObject;
	}
	protected virtual    IEnumerator SetupFriends()
	{
		CommonViewManager.GetInstance().ShowLoadingIndicator();
		// First data index for the page, for example page 3 gives (3-1)*10 = 20.
		int first = (this._currentPage -1) * FriendListBase.NUMBER_PER_PAGE;
		DebugLogger.Log("first: " + first);
		// Prev is off on page 1 and Next is off on the last page, so paging can't leave the range
		// 1 to _maxPage.
		if (this._currentPage == 1) this.MakePrevActiveButton(false);
		else this.MakePrevActiveButton(true);
		if (this._currentPage == this._maxPage) this.MakeNextActiveButton(false);
		else this.MakeNextActiveButton(true);
		// The loop waits for each row's face image before going on to the next row, so rows appear
		// one at a time behind the loading indicator.
		for (int i = 0; i < FriendListBase.NUMBER_PER_PAGE; ++i) {
			UnityEngine.GameObject friendItemGO = this._friendItemGOList[i];
			if ((first + i) < this._friendListItemDataArr.Count) {
				DebugLogger.Log(this._friendListItemDataArr.Count);
				FriendListItemData friendListItemData = this._friendListItemDataArr[first + i];
				FriendListItem friendListItem = this.friendListItems[i];
				friendListItem.SetFriendInfo(friendListItemData);
				// Rows whose version doesn't match skip the download, hide their levels and show
				// the placeholder face.
				if (friendListItemData.isCorrectVersion) yield return this.StartCoroutine(this.SetupFaceImage(friendListItemData , friendListItem , friendItemGO)); else {
					DebugLogger.Log("Skip new character");
					friendListItem.HideLevels();
					this.SetTexture(friendListItem.GetFriendTexture() , this.noImageCharacterFaceTex);
				}
				friendItemGO.SetActiveRecursively(true);
				friendListItem.ShowAlpha();
				DebugLogger.Log("SetActiveRecursively true");
			} else {
				DebugLogger.Log("SetActiveRecursively false");
				friendItemGO.SetActiveRecursively(false);
			}
		}
		CommonViewManager.GetInstance().HideLoadingIndicator();
	}
	/// <summary>
	/// If the thumbnail bundle is already loaded its texture is used directly; otherwise
	/// SetServerAsset runs with UserCharacter.instance hosting the coroutine, and this method waits
	/// for it.
	/// </summary>
	protected virtual    IEnumerator SetupFaceImage(FriendListItemData friendListItemData, FriendListItem friendListItem, UnityEngine.GameObject friendItemGO)
	{
		String characterID = friendListItemData.characterID;
		UITexture characterFaceTex = friendListItem.GetFriendTexture();
		ServerAssets serverAssets = ServerAssets.GetInstance();
		UnityEngine.AssetBundle assetBundleObj = serverAssets.GetTargetObject(ConstantValue.URL_CHARACTER_THUMBNAIL + characterID);
		if (assetBundleObj == null) {
			DebugLogger.Log("assetBundleObj is null!");
			yield return UserCharacter.instance.StartCoroutine(this.SetServerAsset(friendListItemData.characterID, characterFaceTex));
		} else {
			DebugLogger.Log("assetBundleObj is NOT null");
			UnityEngine.Texture texture = (UnityEngine.Texture)assetBundleObj.mainAsset;
			this.SetTexture(characterFaceTex, texture);
		}
	}
	/// <summary>
	/// Does nothing when the texture is null. Only the first request for a key starts a load. The
	/// bundle is then read again and used only if present, so a failed load leaves the face's old
	/// material in place.
	/// </summary>
	public virtual IEnumerator SetServerAsset(string characterID, UITexture characterFaceTex)
	{
		ServerAssets serverAssets = ServerAssets.GetInstance();
		if (characterFaceTex != null) {
			if (!this._characterIDList.Contains(ConstantValue.URL_CHARACTER_THUMBNAIL + characterID)) {
				this._characterIDList.Add(ConstantValue.URL_CHARACTER_THUMBNAIL + characterID);
				yield return serverAssets.StartCoroutine_Auto(serverAssets.LoadTargetObject(ConstantValue.URL_CHARACTER_THUMBNAIL + characterID));
			}
			UnityEngine.AssetBundle assetBundleObj = serverAssets.GetTargetObject(ConstantValue.URL_CHARACTER_THUMBNAIL + characterID);
			if (assetBundleObj != null) {
				UnityEngine.Texture texture = (UnityEngine.Texture)assetBundleObj.mainAsset;
				this.SetTexture(characterFaceTex, texture);
			}
		}
	}
	/// <summary>
	/// Makes a new material on every call, with the texture on the Unlit/Transparent Colored
	/// shader.
	/// </summary>
	public virtual void SetTexture(UITexture characterFaceTexture, UnityEngine.Texture texture)
	{
		UnityEngine.Material tempMaterial = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/Transparent Colored"));
		tempMaterial.mainTexture = texture;
		characterFaceTexture.material = tempMaterial;
	}
	/// <summary>
	/// Does nothing on page 1. Otherwise it scrolls back to the top and turns off all item
	/// colliders while SetupFriends refills the rows, so half-filled rows can't be tapped, then
	/// turns them on again.
	/// </summary>
	protected virtual    IEnumerator GoPrev()
	{
		if (this._currentPage == 1) yield break;
		--this._currentPage;
		this.currentPageCountLabel.text = this._currentPage.ToString();
		this._scrollBar.scrollValue = 0;
		this.EnableBoxColliders(false);
		yield return StartCoroutine(SetupFriends());
		EnableBoxColliders(true);
	}
	/// <summary>
	/// Same as GoPrev but moves forward; does nothing on the last page.
	/// </summary>
	protected virtual    IEnumerator GoNext()
	{
		DebugLogger.Log(this._currentPage);
		DebugLogger.Log(this._maxPage);
		if (this._currentPage == this._maxPage) yield break;
		++this._currentPage;
		this.currentPageCountLabel.text = this._currentPage.ToString();
		this._scrollBar.scrollValue = 0;
		this.EnableBoxColliders(false);
		yield return StartCoroutine(this.SetupFriends());
		EnableBoxColliders(true);
	}
	/// <summary>
	/// An inactive button is grayed out and its collider turned off so it can't be pressed.
	/// </summary>
	public virtual    void MakePrevActiveButton(bool isActive)
	{
		this.prevButtonSprite.color = !isActive? (UnityEngine.Color.gray) : (UnityEngine.Color.white);
		this.prevButtonCollider.enabled = isActive;
	}
	public virtual    void MakeNextActiveButton(bool isActive)
	{
		this.nextButtonSprite.color = !isActive? (UnityEngine.Color.gray) : (UnityEngine.Color.white);
		this.nextButtonCollider.enabled = isActive;
	}
	/// <summary>
	/// Sets paging to page 1 of 1, both as state and as label text.
	/// </summary>
	protected virtual    void InitializePages()
	{
		this._currentPage = 1;
		this._maxPage = 1;
		this.currentPageCountLabel.text =  "1";
		this.maxPageCountLabel.text =  "1";
	}
	/// <summary>
	/// Called when the list is empty; the base class does nothing and subclasses can set an error
	/// message.
	/// </summary>
	protected virtual    void SetZeroErrorMessage()
	{
	}
	/// <summary>
	/// Called once data is loaded. It shows or hides the paging UI by count and sets the count
	/// labels. Max page is ceil(count / 10), so 23 friends give 3 pages, 10 give 1 and 0 give 0.
	/// SetupFriends is started without waiting and without turning colliders off.
	/// </summary>
	protected virtual    void FinishCreateFriendList()
	{
		DebugLogger.Log("FinishCreateFriendList()");
		if (this.isFriendZeroTest) {
			this.isFriendZeroTest = false;
			this._friendListItemDataArr = new List<FriendListItemData>();
		}
		int count = this._friendListItemDataArr.Count;
		DebugLogger.Log(count);
		if (count > 0) {
			this.EnablePageGOs(true);
			this.scrollBarGO.active = true;
			this.errorLabel.text = string.Empty;
		} else {
			this.EnablePageGOs(false);
			this.scrollBarGO.active = false;
			this.SetZeroErrorMessage();
		}
		this.friendCountLabel.text = count.ToString();
		DebugLogger.Log("friendCount: " + count.ToString());
		this.friendCountMaxLabel.text = FriendListBase.NUMBER_MAX;
		this._maxPage = UnityEngine.Mathf.CeilToInt(1f * this._friendListItemDataArr.Count / FriendListBase.NUMBER_PER_PAGE);
		DebugLogger.Log(this._friendListItemDataArr.Count);
		DebugLogger.Log(FriendListBase.NUMBER_PER_PAGE);
		this.maxPageCountLabel.text = this._maxPage.ToString();
		this.StartCoroutine(this.SetupFriends());
	}
	public override    void ChangeOrientation(bool isPortrait)
	{
	}
	/// <summary>
	/// go is the face object, so its parent holds the row's FriendListItem. For a matching version
	/// it stores the character status for its type and level, remembers the current window as the
	/// back target and opens Detail; otherwise it shows the version error dialog.
	/// </summary>
	public virtual    void ShowFriendParams(UnityEngine.GameObject go)
	{
		DebugLogger.Log("ShowFriendParams");
		SoundManager.GetInstance().PlaySE(SoundEffect.Positive);
		var friendListItemComponent = go.transform.parent.GetComponent<FriendListItem>();
		if (friendListItemComponent.isCorrectVersion) {
			TemporaryData.GetInstance().selectedCharacterStatusParameter = UserCharacter.instance.GetCharacterStatusParameter(friendListItemComponent.gwType , friendListItemComponent.gwLevel);
			CommonViewManager.GetInstance().backTitle = WindowState.GetInstance().currentState;
			WindowState.GetInstance().ChangeStateTo(WindowState.State.Detail);
		} else {
			DialogManager dialogManager = DialogManager.GetInstance();
			DialogData dialogData = new DialogData();
			dialogData.type = DialogData.Type.OneButton;
			dialogData.mainText = Language.Get("FRIEND_WEB_API_ERR_100");
			dialogData.centerButtonCallback = dialogManager.Complete;
			dialogData.centerButtonLabel = Language.Get("COMMON_BTN_OK");
			dialogData.centerButtonSoundEffect = SoundEffect.Positive;
			dialogManager.Open(dialogData , false);
		}
	}
	/// <summary>
	/// Also receives the face object and looks up the row on its parent, then saves that friend's
	/// info and moves to nextWindowState.
	/// </summary>
	protected virtual    void ShowFriendDetailForFace(UnityEngine.GameObject go)
	{
		DebugLogger.Log("ShowFriendDetailForFace()");
		SoundManager.GetInstance().PlaySE(SoundEffect.Positive);
		FriendListItem friendListItemComponent = go.transform.parent.GetComponent<FriendListItem>();
		if (friendListItemComponent.isCorrectVersion) {
			friendListItemComponent.SaveFriendInfo();
			WindowState.GetInstance().ChangeStateTo(this.nextWindowState);
		} else this.OpenVersionErrDialog();
	}
	/// <summary>
	/// Takes the row object itself rather than a face child, so it reads FriendListItem from go
	/// directly.
	/// </summary>
	protected virtual    void ShowFriendDetail(UnityEngine.GameObject go)
	{
		DebugLogger.Log("ShowFriendDetail()");
		FriendListItem friendListItemComponent = go.GetComponent<FriendListItem>();
		if (friendListItemComponent.isCorrectVersion) {
			friendListItemComponent.SaveFriendInfo();
			WindowState.GetInstance().ChangeStateTo(this.nextWindowState);
		} else this.OpenVersionErrDialog();
	}
	/// <summary>
	/// Looks up the master parameters for the type and level and copies fortifyMaxLevel into the
	/// given data item.
	/// </summary>
	protected virtual    void SetFortifyMaxLevel(string gwTypeStr, int gwLevel, FriendListItemData friendListItemData)
	{
		CharacterParameter characterParameter = CharacterParameterMst.GetInstance().GetParameter(gwTypeStr, gwLevel);
		int fortifyMaxLevel = characterParameter.fortifyMaxLevel;
		DebugLogger.Log("fortifyMaxLevel: " + fortifyMaxLevel.ToString());
		friendListItemData.fortifyMaxLevel = fortifyMaxLevel;
	}
	/// <summary>
	/// One-button dialog with an OK button whose callback is dialogManager.Complete, which closes
	/// it.
	/// </summary>
	private    void OpenVersionErrDialog()
	{
		DialogManager dialogManager = DialogManager.GetInstance();
		DialogData dialogData = new DialogData();
		dialogData.type = DialogData.Type.OneButton;
		dialogData.mainText = Language.Get("FRIEND_WEB_API_ERR_100");
		dialogData.centerButtonCallback = dialogManager.Complete;
		dialogData.centerButtonLabel = Language.Get("COMMON_BTN_OK");
		dialogData.centerButtonSoundEffect = SoundEffect.Positive;
		dialogManager.Open(dialogData , false);
	}
	/// <summary>
	/// Closes the current dialog through the stored _dialogManager field.
	/// </summary>
	protected virtual    void CloseDialog()
	{
		this._dialogManager.Complete();
	}
}
