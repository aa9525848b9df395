/*
 * Covers the window state machine through the slide show, plus TimeManager's date arithmetic, the
 * tutorial progress bar and ad placement. The constructor fixes the fake server's clock, which the
 * slide show stores as the first login date. StartSlideShow switches WindowState and runs briefly,
 * so the window exists before it is looked up.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WindowTests : ServerTest
{
	const string SLIDE_SHOW = "Window/SlideShow(Clone)";

	public WindowTests()
	{
		server.time = new DateTime(2013, 5, 20, 10, 0, 0);
	}

	SlideShow StartSlideShow()
	{
		WindowState.GetInstance().ChangeStateTo(WindowState.State.SlideShow);
		Player.Run(0.1f);
		return GameObject.Find(SLIDE_SHOW).GetComponent<SlideShow>();
	}

	[Fact]
	public void TheSlideShowRecordsTheFirstLoginAndEndsInTheInviteCodeWindow()
	{
		UserData.GetInstance().UpdateColumn(UserData.INVITE_CODE, "10000001");
		SlideShow slideShow = StartSlideShow();
		// The first login date is written from the server clock as
		// year-month-day-hour-minute-second. A later start with another clock leaves it unchanged,
		// as the end of this test checks.
		Assert.Equal("2013-05-20-10-00-00", UserData.GetInstance().GetColumn(UserData.FIRST_LOGIN_DATE));
		// The wait lets message 1 type out fully. Each tap then brings up the next message, which
		// seven seconds complete.
		Player.Run(9f);
		Assert.Equal(TutorialConstants.STATUS_DEFAULT, UserData.GetInstance().GetColumn(UserData.TUTORIAL_STATUS));
		Assert.Equal(Language.Get("SLIDE_SHOW_MESSAGE_1"), slideShow.messageLabel.text);
		for (int message = 2; message <= 4; message++)
		{
			Tap(SLIDE_SHOW);
			Player.Run(7f);
			Assert.Equal(Language.Get("SLIDE_SHOW_MESSAGE_" + message), slideShow.messageLabel.text);
		}
		// After message 4 the last image is shown. The next tap sends the tutorial event and sets
		// the analytics user ID to the invite code. Once battleWaitingSecond passes, the server
		// has logged the tutorial and the invite code window has replaced the slide show.
		Assert.True(slideShow.image6.gameObject.active);
		Tap(SLIDE_SHOW);
		Assert.Contains("Partytrack.sendEvent " + ConstantValue.EVENT_TUTORIAL_AND, output.ToString());
		Assert.Contains("FiveRocks.SetUserId 10000001", output.ToString());
		Player.Run(slideShow.battleWaitingSecond + 1f);
		Assert.Contains(server.log, l => l.StartsWith("tutorial "));
		Assert.Equal(WindowState.State.InviteCode, WindowState.GetInstance().currentState);
		Assert.Null(GameObject.Find(SLIDE_SHOW));

		server.time = new DateTime(2014, 1, 1, 0, 0, 0);
		StartSlideShow();
		Assert.Equal("2013-05-20-10-00-00", UserData.GetInstance().GetColumn(UserData.FIRST_LOGIN_DATE));
	}

	[Fact]
	public void ATapSkipsTheTypingMessageAndTheNextOneAdvances()
	{
		SlideShow slideShow = StartSlideShow();
		Tap(SLIDE_SHOW);
		// A tap right after opening leaves the label empty. Four seconds later the message is
		// partly typed; a tap completes it, and only the following tap shows image 2 and starts
		// message 2.
		Assert.Equal("", slideShow.messageLabel.text);
		Player.Run(4f);
		Assert.InRange(slideShow.messageLabel.text.Length, 1, Language.Get("SLIDE_SHOW_MESSAGE_1").Length - 1);
		Tap(SLIDE_SHOW);
		Assert.Equal(Language.Get("SLIDE_SHOW_MESSAGE_1"), slideShow.messageLabel.text);
		Assert.False(slideShow.image2.gameObject.active);
		Tap(SLIDE_SHOW);
		Assert.True(slideShow.image2.gameObject.active);
		Assert.StartsWith(slideShow.messageLabel.text, Language.Get("SLIDE_SHOW_MESSAGE_2"));
	}

	[Fact]
	public void AWindowRunsItsStepsInOrderAndTheOldOneGoes()
	{
		StartSlideShow();
		string log = output.ToString();
		// InitializeWindow runs before the banner is hidden. The tutorial status stays empty until
		// the window has run for a while, then becomes the default.
		Assert.True(log.IndexOf("InitializeWindow()") < log.IndexOf("AdMobAndroid.hideBanner"));
		Assert.Equal("", UserData.GetInstance().GetColumn(UserData.TUTORIAL_STATUS));
		Player.Run(1.5f);
		Assert.Equal(TutorialConstants.STATUS_DEFAULT, UserData.GetInstance().GetColumn(UserData.TUTORIAL_STATUS));

		// Changing state removes the slide show, and isChangingWindow is false again once the
		// switch ends.
		WindowState.GetInstance().ChangeStateTo(WindowState.State.MainMenu);
		Player.Run(1f);
		Assert.Equal(WindowState.State.MainMenu, WindowState.GetInstance().currentState);
		Assert.Null(GameObject.Find(SLIDE_SHOW));
		Assert.False(WindowState.GetInstance().isChangingWindow);
	}

	[Fact]
	public void TimeManagerDifferencesAndRemainingTimes()
	{
		// The difference is the first time minus the second, in seconds: 90 for a minute and a
		// half later, and -86400 for a day earlier.
		Assert.Equal(90, TimeManager.DiffBetweenTwoDateTimesInSecond("2013-05-23-22-01-30", "2013-05-23-22-00-00"));
		Assert.Equal(-86400, TimeManager.DiffBetweenTwoDateTimesInSecond("2013-05-22-22-00-00", "2013-05-23-22-00-00"));
		// Remaining times show as m:ss under an hour and h:mm:ss from an hour on; negative values
		// come out as 0:00.
		Assert.Equal("9:05", TimeManager.GetRemainingTime(545));
		Assert.Equal("1:00:00", TimeManager.GetRemainingTime(3600));
		Assert.Equal("0:00", TimeManager.GetRemainingTime(-5));
		// 7200 is the number of seconds from 22:00 to the following midnight.
		Assert.Equal(7200, TimeManager.GetTimeToNextDate("2013-05-23-22-00-00"));
	}

	[Fact]
	public void TutorialProgressMarksTheStepsOfAState()
	{
		Load("Test/TutorialScene");
		TutorialProgress bar = TutorialProgress.GetInstance();
		Player.Run(0.2f);
		Assert.Equal("EN_TutorialProgressTexture", bar.transform.Find("BannerSprite").GetComponent<UITexture>().material.mainTexture.name);
		UISprite[] sprites = Enumerable.Range(0, 4).Select(i => bar.transform.Find("ProgressSprite" + i + "/Sprite").GetComponent<UISprite>()).ToArray();

		// At STATUS_ENHANCEMENT the first two steps show done, the third ongoing and the fourth
		// hidden. An unknown status changes nothing, and STATUS_TEAM_CONFIRM marks all four done.
		bar.UpdateProgress(TutorialConstants.STATUS_ENHANCEMENT);
		Assert.Equal(new[] { "ProgressDone0", "ProgressDone1", "ProgressOnGoing2" }, sprites.Take(3).Select(s => s.spriteName));
		Assert.False(sprites[3].enabled);
		Assert.Equal(new Vector3(-63, 465, -20), bar.transform.localPosition);
		Assert.Equal("SBTTwinkle", GameObject.Find("Twinkle0").animation.clip);

		bar.UpdateProgress("Unknown");
		Assert.Equal("ProgressOnGoing2", sprites[2].spriteName);
		bar.UpdateProgress(TutorialConstants.STATUS_TEAM_CONFIRM);
		Assert.All(sprites, s => Assert.StartsWith("ProgressDone", s.spriteName));
	}

	[Fact]
	public void BannerAdsArePlacedByDensityAndIMobileViewsAreReused()
	{
		// At density 3 the 320x50 banner is 960x150 pixels. It is centered at (1080 - 960) / 2 =
		// 60 across and sits at 1920 - 150 = 1770 down.
		Screen.width = 1080;
		Screen.height = 1920;
		AdMobAndroid.screenDensity = 3;
		AdManager ads = AdManager.GetInstance();
		ads.Show(AdPosition.CenterBottom);
		Assert.Contains("AdMobAndroid.createBanner phone320x50 60 1770", output.ToString());
		ads.Hide();
		Assert.Contains("AdMobAndroid.hideBanner True", output.ToString());

		// Each iMobile position is created once, with increasing IDs. Showing CenterCenter again
		// reuses its first ID, and hide acts on that view, the one shown last.
		ads.ShowIMobileAndroid(AdPosition.CenterCenter);
		ads.ShowIMobileAndroid(AdPosition.LeftBottom);
		ads.ShowIMobileAndroid(AdPosition.CenterCenter);
		ads.HideIMobileAndroid();
		string log = output.ToString();
		Assert.Matches(@"createIMobileAdView_Android 0 0 20 295 -> (\d+)", log);
		int first = int.Parse(System.Text.RegularExpressions.Regex.Match(log, @"20 295 -> (\d+)").Groups[1].Value);
		Assert.Contains("createIMobileAdView_Android 0 0 0 590 -> " + (first + 1), log);
		Assert.Contains("iMobile.showIMobileAdView " + first, log);
		Assert.EndsWith("iMobile.hideIMobileAdView " + first, log.Trim());
	}
}
