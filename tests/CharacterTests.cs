/*
 * Covers character growth against the fake server: enhancement cost and limits, parameters built
 * by ratio type, evolution materials, and scenes that report through the log. xUnit creates a new
 * instance per test, so each gets a fresh EnhanceController. Statuses and user data come from
 * shared singletons, so each step builds on the last.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : ServerTest
{
	const string ARCHER = "11000301";

	readonly EnhanceController enhance;
	readonly UserCharacterStatus statuses = UserCharacterStatus.GetInstance();

	public CharacterTests()
	{
		enhance = new GameObject("Enhance").AddComponent<EnhanceController>();
	}

	[Fact]
	public void EnhanceRaisesTheLevelAndSpendsTheEnergy()
	{
		// Preparing from level 3 lists levels 3 to 10.
		List<CharacterParameter> levels = enhance.Prepare(ARCHER, 3);
		Assert.Equal(Enumerable.Range(3, 8), levels.Select(p => p.level));
		int required = enhance.RequiredEnergy(ARCHER, 1, 4);
		// Energy is set to the cost plus 5, so success must leave exactly 5.
		UserData.GetInstance().UpdateColumn(UserData.ENERGY, (required + 5).ToString());

		Assert.True(enhance.Execute(ARCHER, 4));
		Player.Run(0.2f);
		Assert.Equal(4, statuses.GetStatus(ARCHER).fortifyLevel);
		Assert.Equal(5, UserData.GetInstance().GetEnergy());
		Assert.Contains("FiveRocks.TrackEvent LevelUp LevelUp", output.ToString());
		Assert.Contains(server.log, l => l.StartsWith("enhancement ") && l.Contains("consume_energy=" + required) && l.Contains("get_soldier=" + ARCHER));

		// Level 11 and level 5 are both refused, and level and energy stay unchanged.
		Assert.False(enhance.Execute(ARCHER, 11));
		Assert.False(enhance.Execute(ARCHER, 5));
		Assert.Equal(4, statuses.GetStatus(ARCHER).fortifyLevel);
		Assert.Equal(5, UserData.GetInstance().GetEnergy());

		List<CharacterStatusParameter> tutorial = enhance.GetTutorialCharacters();
		Assert.Equal(new[] { 2, 1, 1, 1 }, tutorial.Select(c => c.status.characterCount));
		Assert.Equal(10, enhance.GetTutorialStatusParamAfter().param.level);
		Assert.Equal(1, enhance.GetTutorialStatusParamBefore().param.level);
	}

	[Fact]
	public void TheEnergySumCoversTheLevelsCrossed()
	{
		CharacterParameter level1 = CharacterParameterMst.GetInstance().GetParameter(ARCHER, 1);
		// Going from level 1 to 4 costs the fortify energy of levels 1, 2 and 3. A target at or
		// below the current level costs 0.
		int sum = Enumerable.Range(1, 3).Sum(l => CharacterParameterBuilder.GetInstance().BuildParameter((CharacterParameter)level1.Clone(), l).fortifyEnergy);
		Assert.Equal(sum, enhance.RequiredEnergy(ARCHER, 1, 4));
		Assert.Equal(0, enhance.RequiredEnergy(ARCHER, 4, 4));
		Assert.Equal(0, enhance.RequiredEnergy(ARCHER, 5, 4));
	}

	[Fact]
	public void TheBuilderGrowsByTheRatioOfItsType()
	{
		CharacterParameter level1 = CharacterParameterMst.GetInstance().GetParameter("11000901", 1);
		Assert.Equal(2, level1.buildRatioType);
		Assert.Equal(140, level1.attack);
		// For ratio type 2, attack 140 becomes 140 × 190 / 100 = 266 at level 10, and fortify
		// energy at level 2 is 120 × 110 / 100 = 132.
		Assert.Equal(140 * 190 / 100, CharacterParameterMst.GetInstance().GetParameter("11000901", 10).attack);
		Assert.Equal(120 * 110 / 100, CharacterParameterMst.GetInstance().GetParameter("11000901", 2).fortifyEnergy);
	}

	[Fact]
	public void TheEvolutionSceneLogsOneSuccessAndTwoFailures()
	{
		Load("Test/EvolutionControllerTest");
		Player.Frame();
		string[] log = output.ToString().Split('\n').Select(l => l.Trim()).ToArray();
		// The three markers must appear in this order. The four warnings follow SUCCESS, and
		// Evolution Failed follows each FAIL only.
		int success = System.Array.IndexOf(log, "Error: SUCCESS"), fail1 = System.Array.IndexOf(log, "Error: FAIL 1"), fail2 = System.Array.IndexOf(log, "Error: FAIL 2");
		Assert.True(success >= 0 && fail1 > success && fail2 > fail1);
		Assert.Equal(new[] { "Warning: 11000101 : 1", "Warning: 11000102:1", "Warning: 11000101 : 0", "Warning: 11000102:1" }, log.Skip(success + 1).Take(4));
		Assert.Contains("Error: Evolution Failed", log.Skip(fail1).Take(fail2 - fail1));
		Assert.Contains("Error: Evolution Failed", log.Skip(fail2));
		Assert.DoesNotContain("Error: Evolution Failed", log.Skip(success).Take(fail1 - success));
	}

	[Fact]
	public void AnEvolutionMissingOneMaterialChangesNothing()
	{
		EvolveController evolve = new GameObject("Evolve").AddComponent<EvolveController>();
		// Base at level 10 and one 11000102 but no archer: evolution returns null and changes no
		// count. With one archer it returns 11000102 and uses one base and the archer.
		statuses.UpdateCharacterFortifyLevel("11000101", 10);
		statuses.UpdateCharacterCount("11000102", 1);
		statuses.UpdateCharacterCount(ARCHER, 0);
		Assert.Null(evolve.Execute("11000101"));
		Assert.Equal(2, statuses.GetStatus("11000101").characterCount);
		Assert.Equal(1, statuses.GetStatus("11000102").characterCount);
		statuses.UpdateCharacterCount(ARCHER, 1);
		Assert.Equal("11000102", evolve.Execute("11000101"));
		Assert.Equal(1, statuses.GetStatus("11000101").characterCount);
		Assert.Equal(0, statuses.GetStatus(ARCHER).characterCount);
	}

	[Fact]
	public void TheRegularTeamSceneLogsEachSlotAndId()
	{
		Load("Test/RegularControllerTest");
		Player.Frame();
		// Carriage returns are removed so line breaks compare equal on any platform.
		Assert.Contains("Error: 1\nError: 11000101\nError: 2\nError: 11000301\nError: 3\nError: 11000901", output.ToString().Replace("\r", ""));
	}

	[Fact]
	public void EnergyOrbsCircleThenTheMotionFinishes()
	{
		EnergyCircularMotion motion = Load("WindowItems/TeamEnhance/EnergyCircularMotion").GetComponent<EnergyCircularMotion>();
		bool finished = false;
		motion.OnFinishMotion = () => finished = true;
		Player.Frame();
		Player.Frame();
		// After two frames the five orbs stand about 300 from the centre. The finish callback has
		// not run at 2.1 s but has by 2.4 s.
		Transform[] orbs = motion.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("EnergySpriteAnimaiton")).ToArray();
		Assert.Equal(5, orbs.Length);
		Assert.All(orbs, o => Assert.InRange(Vector3.Distance(o.localPosition, Vector3.zero), 299f, 302f));
		Player.Run(2.1f);
		Assert.False(finished);
		Assert.Contains("Sound: " + SoundConstants.MENU_SE_ENHANCE_LIGHT_ICON, output.ToString());
		Player.Run(0.3f);
		Assert.True(finished);
		// The overloaded == counts a destroyed object as null, which Assert.Null would miss on the
		// live reference.
		Assert.True(motion == null);
	}
}
