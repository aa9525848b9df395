/*
 * Checks the team enhance window: its grid of owned characters, sorting, paging by 35, the badge
 * on some characters, a long press that opens the detail, and the execute window that spends
 * energy to raise a fortify level. The constructor adds forty characters to those already owned
 * and opens the window, so every test starts from that state. Grid items are named by character
 * ID, which lets Shown, HasBadge and the taps find them by path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TeamEnhanceTests : ServerTest
{
	const string WINDOW = "Window/TeamEnhance(Clone)/";

	readonly TeamEnhance window;

	public TeamEnhanceTests()
	{
		// Forty extra characters get fortify levels cycling 2, 3, 4, 1, which makes 45 in all with
		// the ones already owned.
		for (int i = 1; i <= 40; i++)
		{
			UserCharacterStatus.GetInstance().UpdateCharacterCount("120001" + i.ToString("00"), 1);
			UserCharacterStatus.GetInstance().UpdateCharacterFortifyLevel("120001" + i.ToString("00"), 1 + i % 4);
		}
		WindowState.GetInstance().ChangeStateTo(WindowState.State.TeamEnhance);
		Player.Run(1f);
		window = GameObject.Find(WINDOW.TrimEnd('/')).GetComponent<TeamEnhance>();
	}

	static string[] Shown()
	{
		return GameObject.Find(WINDOW + "Panel/Grid").GetComponentsInChildren<CharacterGridItem>().Select(i => i.name).ToArray();
	}

	static bool HasBadge(string id)
	{
		// The badge is a CharacterIconEffect under the grid item, so its presence is a non-null
		// lookup.
		return GameObject.Find(WINDOW + "Panel/Grid/" + id).GetComponentInChildren<CharacterIconEffect>() != null;
	}

	[Fact]
	public void TheWindowShowsSortsAndOpensACharacter()
	{
		// 35 of the 45 fit on a page, in the order UserCharacter lists them.
		Assert.Equal(Language.Get("CHARACTER_COUNT") + " 45/100", window.characterCount.text);
		Assert.Equal(35, Shown().Length);
		Assert.Equal(UserCharacter.instance.Characters().Take(35).Select(c => c.param.characterID), Shown());
		Assert.Equal("11000101", Shown()[0]);

		Tap(WINDOW + "SortButton");
		Player.Run(0.2f);
		// The sort panel sits at x 0 while open and slides back to HIDDEN_X once a sort is chosen.
		Assert.Equal(0, GameObject.Find(WINDOW + "SortPanel(Clone)").transform.localPosition.x);
		Tap(WINDOW + "SortPanel(Clone)/Level");
		Player.Run(0.5f);
		Assert.Equal(UserCharacter.SortType.Level, UserCharacter.instance.sortType);
		int[] levels = GameObject.Find(WINDOW + "Panel/Grid").GetComponentsInChildren<CharacterGridItem>().Select(i => i.data.status.fortifyLevel).ToArray();
		// Level sort orders characters by fortify level from highest to lowest.
		Assert.Equal(levels.OrderByDescending(l => l), levels);
		Assert.Equal(SortPanel.HIDDEN_X, GameObject.Find(WINDOW + "SortPanel(Clone)").transform.localPosition.x);
		Assert.Equal(SortPanel.SPRITE_ON, GameObject.Find(WINDOW + "SortPanel(Clone)/Level").GetComponent<UISprite>().spriteName);

		string first = Shown()[0];
		Tap(WINDOW + "Panel/Grid/" + first);
		Player.Run(1f);
		// Tapping an item records it as the selected character and sets the back title, so the
		// execute window returns here.
		Assert.Equal(first, TemporaryData.GetInstance().selectedCharacter);
		Assert.Equal(WindowState.State.TeamEnhanceExecute, WindowState.GetInstance().currentState);
		Assert.Equal(WindowState.State.TeamEnhance, CommonViewManager.GetInstance().backTitle);
	}

	[Fact]
	public void ALongPressOpensTheDetail()
	{
		GameObject item = GameObject.Find(WINDOW + "Panel/Grid/11000301");
		// A held press opens the detail after a delay, which two seconds cover.
		item.SendMessage("OnPress", true);
		Player.Run(2f);
		Assert.Equal("11000301", TemporaryData.GetInstance().selectedCharacterStatusParameter.param.characterID);
		Assert.Equal(WindowState.State.Detail, WindowState.GetInstance().currentState);
	}

	[Fact]
	public void PagingStaysWithinTheCharacters()
	{
		// Previous at offset 0 stays put. Next moves a page to 35 and shows the last 9 of 45;
		// pressing it again keeps 35 because no page follows.
		Tap(WINDOW + "PreviousButton");
		Assert.Equal(0, window.offset);
		Tap(WINDOW + "NextButton");
		Assert.Equal(35, window.offset);
		Assert.Equal(9, Shown().Length);
		Tap(WINDOW + "NextButton");
		Assert.Equal(35, window.offset);
		Tap(WINDOW + "PreviousButton");
		Assert.Equal(0, window.offset);
	}

	[Fact]
	public void OnlyRegularMembersCarryTheBadge()
	{
		Assert.True(HasBadge("11000101"));
		Assert.True(HasBadge("11000901"));
		Assert.False(HasBadge("11001501"));
		Assert.False(HasBadge("12000101"));
	}

	[Fact]
	public void ARowPaidForRaisesTheLevelThroughTheEffects()
	{
		const string EXECUTE = "Window/TeamEnhanceExecute(Clone)/";
		EnhanceController enhance = new GameObject("Enhance").AddComponent<EnhanceController>();
		// Energy is set to the cost RequiredEnergy gives for this character with 1 and 4, plus 5.
		// After the row to level 4 is paid, exactly 5 are left.
		UserData.GetInstance().UpdateColumn(UserData.ENERGY, (enhance.RequiredEnergy("11000301", 1, 4) + 5).ToString());
		Tap(WINDOW + "Panel/Grid/11000301");
		Player.Run(1f);
		// The character starts at level 1, and the rows are named by target level, from 2 to 10.
		Assert.Equal(Enumerable.Range(2, 9).Select(l => l.ToString()), GameObject.Find(EXECUTE + "Rows").GetComponentsInChildren<UIButtonMessage>().Select(b => b.name));

		Tap(EXECUTE + "Rows/4");
		Assert.Equal(4, UserCharacterStatus.GetInstance().GetStatus("11000301").fortifyLevel);
		Assert.Equal("5", Text("CommonView/Header/Energy"));
		List<string> levels = new List<string>();
		// The level label is sampled for 500 frames and only changes are kept. The effects raise
		// it one level at a time, with a fire sound for each of the three steps.
		for (int i = 0; i < 500; i++, Player.Frame())
			if (levels.LastOrDefault() != Text(EXECUTE + "Level"))
				levels.Add(Text(EXECUTE + "Level"));
		Assert.Equal(new[] { "Lv.1", "Lv.2", "Lv.3", "Lv.4" }, levels);
		Assert.Equal(3, output.ToString().Split('\n').Count(l => l.Trim() == "Sound: " + SoundConstants.MENU_SE_ENHANCE_ICON_FIRE));
		Assert.Equal("5", GameObject.Find(EXECUTE + "Rows").GetComponentsInChildren<UIButtonMessage>().First().name);

		// With 5 energy left, the row to level 5 cannot be paid: the level and the energy stay the
		// same and the row remains.
		Tap(EXECUTE + "Rows/5");
		Assert.Equal(4, UserCharacterStatus.GetInstance().GetStatus("11000301").fortifyLevel);
		Assert.Equal(5, UserData.GetInstance().GetEnergy());
		Assert.NotNull(GameObject.Find(EXECUTE + "Rows/5"));
	}
}
