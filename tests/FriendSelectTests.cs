/*
 * Checks the friend selection window against friends created on the fake server through FriendAPI.
 * It covers paging ten rows at a time, each row's labels and thumbnail, a long press that opens
 * the detail, and a tap that picks a friend. MakeFriends must run before Open, because the window
 * reads the friend list as it opens. Open stores the window it finds, and ShownRows and Next read
 * that field.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendSelectTests : ServerTest
{
	/// <summary>
	/// MakeFriends hands these out in turn, so friend i leads with LEADERS[i % 4] at level 1 + i %
	/// 10.
	/// </summary>
	static readonly string[] LEADERS = { "11000101", "11000301", "11000901", "11001501" };

	FriendSelect window;

	/// <summary>n friends made through FriendAPI, leading with the game's characters in turn; the last on a newer client.</summary>
	void MakeFriends(int n)
	{
		UserData.GetInstance().UpdateColumn(UserData.UUID, "me");
		string myCode = Answer(FriendAPI.UpdateLeader("me", "11000101", "1", "100", ConstantValue.CLIENT_VERSION)).getString("invite_code");
		for (int i = 0; i < n; i++)
		{
			// With n = 23 the last friend is index 22, which shows third on page three.
			string version = i == n - 1 ? "9.0.0" : ConstantValue.CLIENT_VERSION;
			string code = Answer(FriendAPI.UpdateLeader("friend-" + i, LEADERS[i % 4], (1 + i % 10).ToString(), "100", version)).getString("invite_code");
			Answer(FriendAPI.RequestFriend("friend-" + i, myCode, version));
			Answer(FriendAPI.AcceptFriend("me", code, ConstantValue.CLIENT_VERSION));
		}
	}

	void Open()
	{
		WindowState.GetInstance().ChangeStateTo(WindowState.State.FriendSelect);
		Player.Run(1f);
		window = GameObject.Find("Window/FriendSelect(Clone)").GetComponent<FriendSelect>();
	}

	FriendListItem[] ShownRows()
	{
		// Rows are pooled and unused ones are inactive, so only active rows count as shown.
		return window.friendListItems.Where(r => r.gameObject.active).ToArray();
	}

	void Next()
	{
		Tap(window.nextButtonCollider.gameObject);
		Player.Run(0.5f);
	}

	[Fact]
	public void TheWindowPagesThroughTheFriends()
	{
		MakeFriends(23);
		Open();
		// 23 friends at ten per page give three pages, and the first page has no previous page.
		Assert.Equal("23", window.friendCountLabel.text);
		Assert.Equal(FriendListBase.NUMBER_MAX, window.friendCountMaxLabel.text);
		Assert.Equal("1", window.currentPageCountLabel.text);
		Assert.Equal("3", window.maxPageCountLabel.text);
		Assert.False(window.prevButtonCollider.enabled);
		Assert.Equal(Color.gray, window.prevButtonSprite.color);
		Assert.Equal(10, ShownRows().Length);
		// Row 1 is friend-1, with leader LEADERS[1] at level 1 + 1 % 10 = 2.
		Assert.Equal("11000301", ShownRows()[1].GetFriendTexture().material.mainTexture.name);
		Assert.Equal("Lv.2", ShownRows()[1].characterGridItem.levelLabel.text);

		Next();
		// Page two holds friends 10 to 19, whose leaders carry on the i % 4 cycle.
		Assert.Equal(Enumerable.Range(10, 10).Select(i => LEADERS[i % 4]), ShownRows().Select(r => r.gwType));
		Next();
		Assert.Equal(3, ShownRows().Length);
		Assert.False(window.nextButtonCollider.enabled);
		// Only four thumbnails are fetched across all three pages, one per distinct leader, so
		// later pages reuse earlier fetches.
		Assert.Equal(4, output.ToString().Split('\n').Count(l => l.StartsWith("WWW GET http://cdn.game.example/" + ConstantValue.URL_CHARACTER_THUMBNAIL)));

		// The friend on the other client version shows the no-image face and empty level labels.
		// Tapping its face gives the error 100 message instead of selecting it.
		FriendListItem newer = ShownRows()[2];
		Assert.False(newer.isCorrectVersion);
		Assert.Equal(window.noImageCharacterFaceTex, newer.GetFriendTexture().material.mainTexture);
		Assert.Equal("", newer.levelLabel.text);
		Assert.Equal("", newer.characterGridItem.levelLabel.text);
		Tap(newer.characterGridItem.gameObject);
		Assert.Equal(Language.Get("FRIEND_WEB_API_ERR_100"), DialogManager.GetInstance().currentDialog.mainText.text);
	}

	[Fact]
	public void AFriendTakenGoesOnAndALongPressOnTheFaceShowsItsLeader()
	{
		MakeFriends(3);
		Open();
		GameObject face = ShownRows()[1].characterGridItem.gameObject;
		// A held press opens the detail after a delay, which two seconds cover. The detail
		// receives friend-1's leader at fortify level 2.
		face.SendMessage("OnPress", true);
		Player.Run(2f);
		Assert.Equal(WindowState.State.Detail, WindowState.GetInstance().currentState);
		Assert.Equal("11000301", TemporaryData.GetInstance().selectedCharacterStatusParameter.param.characterID);
		Assert.Equal(2, TemporaryData.GetInstance().selectedCharacterStatusParameter.status.fortifyLevel);

		// The window is opened again because the long press left it. A plain tap on a row selects
		// that friend's leader and moves on to nextWindowState.
		Open();
		Tap(ShownRows()[0].gameObject);
		Player.Run(1f);
		Assert.Equal("11000101", TemporaryData.GetInstance().selectedFriend.characterID);
		Assert.Equal(window.nextWindowState, WindowState.GetInstance().currentState);
	}

	[Fact]
	public void WithNoFriendsThereIsNoPaging()
	{
		// With no friends the page count is 0 rather than 1, paging is hidden, and the
		// zero-friends message shows.
		MakeFriends(0);
		Open();
		Assert.Equal("0", window.friendCountLabel.text);
		Assert.Equal("0", window.maxPageCountLabel.text);
		Assert.False(window.pagenationGO.active);
		Assert.Empty(ShownRows());
		Assert.Equal(Language.Get("FRIEND_ZERO_MESSAGE"), window.errorLabel.text);
	}
}
