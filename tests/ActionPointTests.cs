using System.Linq;
using UnityEngine;
using Xunit;

public class ActionPointTests : ServerTest
{
	const string NOW = "2013-05-20-10-00-00";

	ActionPointViewer viewer;

	/// <summary>
	/// Drives the action point viewer against a fake server and a stepped player loop. Each test
	/// seeds the stored points and last update date, opens the viewer at a fixed clock, then checks
	/// hearts, labels, stored columns and server traffic. Dates use
	/// year-month-day-hour-minute-second strings, and Player.Run adds game seconds to them.
	/// </summary>
	ActionPointViewer Open(int actionPoint, string updateDate, string now = NOW)
	{
		UserData.GetInstance().UpdateColumn(UserData.ACTION_POINT, actionPoint.ToString());
		UserData.GetInstance().UpdateColumn(UserData.ACTION_POINT_UPDATE_DATE, updateDate);
		viewer = Load("WindowItems/ActionPointViewer").GetComponent<ActionPointViewer>();
		viewer.SendMessage("Initialize", now);
		Player.Run(0.1f);
		return viewer;
	}

	string Label(string path)
	{
		return viewer.transform.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Sprite names of Heart0 up to the last shown heart, in order; the first test expects five.
	/// </summary>
	string[] Hearts()
	{
		return Enumerable.Range(0, ConstantValue.MAX_SHOWED_ACTION_POINT).Select(i => viewer.transform.Find("Heart" + i).GetComponent<UISprite>().spriteName).ToArray();
	}

	[Fact]
	public void TheViewerShowsTheHeartsAndCountsDownToTheNextOne()
	{
		// Two points, updated 100 s before NOW: three empty hearts at 600 s each leave 3 × 600 −
		// 100 = 1700 s until full.
		Open(2, "2013-05-20-09-58-20");
		Assert.Equal(new[] { "stage_image_heart", "stage_image_heart", "stage_image_heart_empty", "stage_image_heart_empty", "stage_image_heart_empty" }, Hearts());
		Assert.Contains(Label("RemainingTime"), new[] { TimeManager.GetRemainingTime(1700), TimeManager.GetRemainingTime(1699) });
		Assert.Equal("30", Label("RecoveryButton/LabelConsumePrice"));

		// 500 more seconds reach 09-58-20 plus 600 s. One point is added and the stored date moves
		// to 10-08-20, not to the current time.
		Player.Run(500f);
		Assert.Equal(3, viewer.possessionAP);
		Assert.Equal("stage_image_heart", Hearts()[2]);
		Assert.Equal("2013-05-20-10-08-20", UserData.GetInstance().GetColumn(UserData.ACTION_POINT_UPDATE_DATE));
		Assert.Equal("3", UserData.GetInstance().GetColumn(UserData.ACTION_POINT));

		// The closed viewer gains nothing. Reopening at 10-30-00 is 1300 s after 10-08-20, two
		// more intervals, which fills the five shown hearts.
		viewer.CloseApplication();
		Player.Run(700f);
		Assert.Equal(3, viewer.possessionAP);
		viewer.OpenApplication("2013-05-20-10-30-00");
		Assert.Equal(5, viewer.possessionAP);
		Assert.Equal(Language.Get("ACTION_POINT_MAX"), Label("RemainingText"));
	}

	[Fact]
	public void AtTheMaximumTheButtonIsOffAndAboveTheHeartsACountShows()
	{
		// The count above the hearts is capped: it shows MAX_ACTION_POINT less the shown hearts,
		// not the two extra points.
		Open(ConstantValue.MAX_ACTION_POINT + 2, NOW);
		Assert.Equal("+" + (ConstantValue.MAX_ACTION_POINT - ConstantValue.MAX_SHOWED_ACTION_POINT), Label("HiddenHeartLabel"));
		Assert.Equal(Language.Get("ACTION_POINT_MAX"), Label("RemainingText"));
		Assert.False(viewer.recoveryBtnGO.collider.enabled);
		Assert.Equal("0", Label("RecoveryButton/LabelConsumePrice"));
	}

	[Fact]
	public void NaturalRecoveryStopsAtTheShownHeartsAndALongAbsenceMovesTheDate()
	{
		// With one point seeded weeks earlier, recovery stops at the shown hearts and the stored
		// date is moved forward. Paid recovery still costs 30.
		Open(1, "2013-05-01-00-00-00");
		Assert.Equal(ConstantValue.MAX_SHOWED_ACTION_POINT, viewer.possessionAP);
		Assert.Equal("2013-05-03-02-40-00", UserData.GetInstance().GetColumn(UserData.ACTION_POINT_UPDATE_DATE));
		Assert.Equal("30", Label("RecoveryButton/LabelConsumePrice"));
	}

	[Fact]
	public void ARecoveryPaysInGemsAndRefillsUpToThreePoints()
	{
		UserData.GetInstance().UpdateColumn(UserData.GEM, "100");
		// Paying 30 of 100 gems adds three points, so four become 7 and 70 gems remain. The two
		// above the shown five appear as +2, and Heart4 plays Recovery.
		Open(4, "2013-05-20-09-58-20");
		Tap("ActionPointViewer(Clone)/RecoveryButton");
		Assert.Equal(Language.Get("POPUP_MESSAGE_CONFIRM_RECOVERY_AP").Replace("{X0}", "30" + Language.Get("COMMON_GEM")), Text("TwoButton(Clone)/MainText"));
		Tap("TwoButton(Clone)/RightButton");
		Assert.Equal(7, viewer.possessionAP);
		Assert.Equal(70, UserData.GetInstance().GetGEM());
		Assert.Equal("70", CommonViewManager.GetInstance().gemLabel.text);
		Assert.Equal("Recovery", viewer.transform.Find("Heart4").animation.clip);
		Assert.Contains("Sound: " + SoundConstants.COMMON_SE_RECOVER, output.ToString());
		Assert.Contains("FiveRocks.TrackEvent BattleEnergy BattleEnergy 30", output.ToString());
		Assert.Contains(server.log, l => l.StartsWith("recovery_action_point ") && l.Contains("consume=30"));
		Assert.Equal("+2", Label("HiddenHeartLabel"));
	}

	[Fact]
	public void ARecoveryBelowTheShownHeartsFillsOnlyThePointsAddedAndKeepsTheCountdown()
	{
		UserData.GetInstance().UpdateColumn(UserData.GEM, "100");
		// From one point the purchase gives four, so only the fifth heart still counts down: 600 −
		// 100 = 500 s.
		Open(1, "2013-05-20-09-58-20");
		Tap("ActionPointViewer(Clone)/RecoveryButton");
		Tap("TwoButton(Clone)/RightButton");
		Assert.Equal(4, viewer.possessionAP);
		Assert.Equal("stage_image_heart_empty", Hearts()[4]);
		Assert.Contains(Label("RemainingTime"), new[] { TimeManager.GetRemainingTime(500), TimeManager.GetRemainingTime(499) });
		Player.Run(500f);
		Assert.Equal(5, viewer.possessionAP);
		Assert.Equal("stage_image_heart", Hearts()[4]);
	}

	[Fact]
	public void AShortageOffersTheShop()
	{
		// This fake server flag makes the recovery answer report a shortage, so the points stay at
		// four.
		server.recoveryPaidType = 1;
		Open(4, "2013-05-20-09-58-20");
		Tap("ActionPointViewer(Clone)/RecoveryButton");
		Tap("TwoButton(Clone)/RightButton");
		Assert.Equal(Language.Get("POPUP_MESSAGE_LACK_OF_MORALE"), Text("TwoButton(Clone)/MainText"));
		Assert.Equal(4, viewer.possessionAP);
		Tap("TwoButton(Clone)/RightButton");
		Player.Run(1f);
		Assert.Equal(WindowState.State.Shop, WindowState.GetInstance().currentState);
	}

	[Fact]
	public void ReducingSpendsOneOrAllPointsAfterTheAnimation()
	{
		Open(3, NOW);
		// The heart and the -1 label change at once, but the stored value drops only after the
		// one-second animation.
		viewer.StartCoroutine(viewer.ReduceActionPoint());
		Assert.Equal("-1", Label("HeartAnimation/Label"));
		Assert.Equal("stage_image_heart_empty", Hearts()[2]);
		Assert.Equal("3", UserData.GetInstance().GetColumn(UserData.ACTION_POINT));
		Player.Run(1f);
		Assert.Equal("2", UserData.GetInstance().GetColumn(UserData.ACTION_POINT));
		Assert.Equal(1, RankingDataManager.GetInstance().consumedActionPoint);

		viewer.isFullCharge = true;
		viewer.StartCoroutine(viewer.ReduceActionPoint());
		Player.Run(1f);
		Assert.Equal("0", UserData.GetInstance().GetColumn(UserData.ACTION_POINT));
		Assert.True(RankingDataManager.GetInstance().isSuperBattle);
		Assert.Equal(RankingDataManager.GetBonusRatio(3), RankingDataManager.GetInstance().pointBonusRatio);
	}

	[Fact]
	public void AFailedRequestLeavesTheViewerUninitialized()
	{
		// Once the server is disposed, initialization never completes and the countdown stays
		// blank.
		server.Dispose();
		Open(2, "2013-05-20-09-58-20");
		Assert.False(viewer.isInitializeComplete);
		Assert.Equal("", Label("RemainingTime"));
	}
}
