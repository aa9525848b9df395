/*
 * Checks the limited area list, the special stage list and the stage list through the window state
 * machine, at a clock set on the fake server. Each test sets server.time, changes state and runs
 * one second. Buttons and labels are then found by path, and their texts show which areas and
 * stages that clock opens.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AreaSelectTests : ServerTest
{
	const string AREAS = "Window/LimitedAreaSelect(Clone)/StagesPanel/";

	/// <summary>
	/// The clock is set before the state change so that the window it opens sees the new time.
	/// </summary>
	void Open(WindowState.State state, DateTime now)
	{
		server.time = now;
		WindowState.GetInstance().ChangeStateTo(state);
		Player.Run(1f);
	}

	static string TimeLeft(int area)
	{
		return Text(AREAS + area + "/CommonLabel(Clone)");
	}

	[Fact]
	public void TheOpenAreasShowWithImagesBadgesAndCountdownsAndOpenTheirStages()
	{
		// At this time three areas are open. Buttons 0 to 2 sit 240 apart around the centre, and
		// no button 3 exists.
		Open(WindowState.State.LimitedAreaSelect, new DateTime(2013, 5, 25, 11, 0, 0));
		Transform[] buttons = Enumerable.Range(0, 3).Select(i => GameObject.Find(AREAS + i).transform).ToArray();
		Assert.Null(GameObject.Find(AREAS + "3"));
		Assert.Equal(new[] { -240f, 0f, 240f }, buttons.Select(b => b.localPosition.x));
		Assert.Equal(new[] { "DifficultyEasy", "DifficultyHard", "DifficultyNormal" }, buttons.Select(b => b.Find("Difficulty").GetComponent<UISprite>().spriteName));
		Assert.Equal(new[] { "GWXLimitedArea1", "GWXLimitedArea1", "EN_SpecialAreaDefault" }, buttons.Select(b => b.Find("AreaImage").GetComponent<UITexture>().material.mainTexture.name));
		// Two buttons share GWXLimitedArea1, yet its load appears once in the output.
		Assert.Equal(1, output.ToString().Split('\n').Count(l => l.Contains("AreaSelect/GWXLimitedArea1")));
		Assert.Equal(Color.red, buttons[0].Find("CommonLabel(Clone)").GetComponent<UILabel>().color);
		Assert.Equal("2 days left", TimeLeft(0));
		Assert.Equal("13 hours left", TimeLeft(2));

		// Tapping area 1 stores area 101 and difficulty 2, then moves to the special stage list.
		Tap(AREAS + "1");
		Player.Run(1f);
		Assert.Equal(101, TemporaryData.GetInstance().selectedArea);
		Assert.Equal(2, TemporaryData.GetInstance().selectedDifficulty);
		Assert.Equal(WindowState.State.SpecialStageSelect, WindowState.GetInstance().currentState);
	}

	[Fact]
	public void TheCountdownDropsByWholeSecondsAndStopsAtZero()
	{
		// One minute before the end, area 0 shows 1 minutes left and area 2 is gone. After 31.5 s
		// area 1 must show 28 to 31 seconds, allowing for frame steps; 40 s later area 0 holds at
		// 0.
		Open(WindowState.State.LimitedAreaSelect, new DateTime(2013, 5, 27, 11, 59, 0));
		Assert.Null(GameObject.Find(AREAS + "2"));
		Assert.Equal("1 minutes left", TimeLeft(0));
		Player.Run(31.5f);
		Assert.InRange(int.Parse(TimeLeft(1).Split(' ')[0]), 28, 31);
		Assert.EndsWith(" seconds left", TimeLeft(1));
		Player.Run(40f);
		Assert.Equal("0 seconds left", TimeLeft(0));

		Tap("Window/LimitedAreaSelect(Clone)/BackButton");
		Player.Run(1f);
		Assert.Equal(WindowState.State.MainMenu, WindowState.GetInstance().currentState);
	}

	[Fact]
	public void WithNoOpenAreaThePopupLeadsToTheRanking()
	{
		// Past every end date no button is built, and a one-button popup leads to the ranking.
		Open(WindowState.State.LimitedAreaSelect, new DateTime(2013, 5, 29, 0, 0, 0));
		Assert.Null(GameObject.Find(AREAS + "0"));
		Assert.Equal(Language.Get("LIMITED_AREA_NO_AREA"), Text("OneButton(Clone)/MainText"));
		Tap("OneButton(Clone)/CenterButton");
		Player.Run(1f);
		Assert.Equal(WindowState.State.RankingWindow, WindowState.GetInstance().currentState);
	}

	[Fact]
	public void TheSpecialStageSelectListsTheAreaStagesAndTakesOne()
	{
		// Selections normally made on the area list are set by hand.
		TemporaryData data = TemporaryData.GetInstance();
		data.selectedArea = 101;
		data.selectedDifficulty = 2;
		data.selectedAreaType = "2";
		Open(WindowState.State.SpecialStageSelect, new DateTime(2013, 5, 21, 0, 0, 0));
		const string STAGES = "Window/SpecialStageSelect(Clone)/StagesPanel/";
		Assert.Null(GameObject.Find(STAGES + "Stage0"));
		Assert.Equal("Dragon Valley 5", Text(STAGES + "Stage5/Label"));
		Assert.Equal(Language.Get("WINDOW_TITLE_SpecialStageSelect"), Text("Window/SpecialStageSelect(Clone)/StageName"));
		Assert.Contains(Text("Window/SpecialStageSelect(Clone)/Message"), Enumerable.Range(1, 5).Select(i => Language.Get("SPECIAL_AREA_POINT_MESSAGE_" + i)));
		Assert.Equal(WindowState.State.LimitedAreaSelect, CommonViewManager.GetInstance().backTitle);

		Tap(STAGES + "Stage3");
		// The stage is stored on the tap itself, before the one-second run changes state.
		Assert.Equal("3", data.selectedStage);
		Player.Run(1f);
		Assert.Equal(WindowState.State.FriendSelect, WindowState.GetInstance().currentState);

		// Reopening, then deactivating the window for one frame, strips the list down to its drag
		// collider.
		Open(WindowState.State.SpecialStageSelect, new DateTime(2013, 5, 21, 0, 0, 0));
		GameObject window = GameObject.Find("Window/SpecialStageSelect(Clone)");
		Transform panel = window.transform.Find("StagesPanel");
		window.SetActive(false);
		Player.Frame();
		Assert.Equal(new[] { "DragPanelCollider" }, panel.Cast<Transform>().Select(c => c.name));
	}

	[Fact]
	public void TheStageSelectListsTheRankingAreaStages()
	{
		Open(WindowState.State.StageSelect, new DateTime(2013, 5, 21, 0, 0, 0));
		// Skip(1) drops the first child, so only Stage1 to Stage5 are compared.
		Assert.Equal(Enumerable.Range(1, 5).Select(i => "Stage" + i), GameObject.Find("Window/StageSelect(Clone)/StagesPanel").transform.Cast<Transform>().Skip(1).Select(c => c.name));
		Assert.Equal("Ranking Arena 2", Text("Window/StageSelect(Clone)/StagesPanel/Stage2/Label"));
	}
}
