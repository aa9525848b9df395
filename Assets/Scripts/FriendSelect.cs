using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friend list of the battle start: the player's friends from the server, ten a page; a friend taken goes to
/// nextWindowState.
/// </summary>
public class FriendSelect : FriendListBase
{
	public override IEnumerator InitializeWindow()
	{
		_scrollBar = scrollBarGO.GetComponent<UIScrollBar>();
		_userData = UserData.GetInstance();
		_uuid = _userData.GetColumn(UserData.UUID);
		_dialogManager = DialogManager.GetInstance();
		friendCountTitleLabel.text = Language.Get("FRIEND_COUNT_TITLE");
		PreparePrefabs();
		for (int i = 0; i < NUMBER_PER_PAGE; i++)
			SetupFriendItem(i);
		InitializePages();
		yield break;
	}

	public override IEnumerator OnStart()
	{
		CommonViewManager.GetInstance().ShowLoadingIndicator();
		WWW www = FriendAPI.GetFriendList(_uuid, ConstantValue.CLIENT_VERSION);
		yield return www;
		_friendListItemDataArr = new List<FriendListItemData>();
		if (www.error == null)
		{
			foreach (json friend in json.fromString(www.text).getList("friends"))
			{
				FriendListItemData data = new FriendListItemData();
				data.inviteCode = friend.getString("invite_code");
				data.name = friend.getString("name");
				data.characterID = friend.getString("gw_type");
				data.level = int.Parse(friend.getString("gw_level"));
				data.strength = friend.getString("gw_strength");
				data.isCorrectVersion = IsCorrectVersion(friend.getString("client_version"));
				if (data.isCorrectVersion)
					SetFortifyMaxLevel(data.characterID, data.level, data);
				_friendListItemDataArr.Add(data);
			}
		}
		else
			DebugLogger.LogError("GetFriendList: " + www.error);
		FinishCreateFriendList();
	}

	/// <summary>The rows and faces take taps once a page is filled; GoPrev and GoNext switch them off while it fills.</summary>
	protected override IEnumerator SetupFriends()
	{
		yield return StartCoroutine(base.SetupFriends());
		EnableBoxColliders(true);
	}

	protected override void SetZeroErrorMessage()
	{
		errorLabel.text = Language.Get("FRIEND_ZERO_MESSAGE");
	}

	/// <summary>A friend on a newer app version may lead with a character this app does not know.</summary>
	static bool IsCorrectVersion(string clientVersion)
	{
		Version version;
		return Version.TryParse(clientVersion, out version) && version <= Version.Parse(ConstantValue.CLIENT_VERSION);
	}
}
