/*
 * Runs battle and test scenes in the stepped player loop and checks their results: the cheerleader
 * special, grid moves, enemy spawning, taps, a countdown and a Tapjoy scene. State is read from
 * components found by scene path, and scenes that only log are checked through the output lines.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : ServerTest
{
	Character Ally(string name)
	{
		return GameObject.Find("BattleScene(Clone)/Characters/" + name).GetComponent<Character>();
	}

	/// <summary>
	/// Loads the UI and battle scene and runs one frame. The cheerleader then attacks, and the
	/// attack object under the projectile manager is returned.
	/// </summary>
	CharacterSpecialAttackCheerLeader Fire()
	{
		Load("GameMain/GameUIManager");
		Load("Test/BattleScene");
		Player.Frame();
		Ally("Cheerleader").SpecialAttack();
		return ProjectileManager.GetInstance().GetComponentInChildren<CharacterSpecialAttackCheerLeader>();
	}

	[Fact]
	public void TheCheerleaderPowersUpTheAlliesAroundHerForItsTime()
	{
		CharacterSpecialAttackCheerLeader attack = Fire();
		Assert.Equal(CharacterState.SPECIAL, Ally("Cheerleader").state);
		string[] shown = attack._gridViewArray.Where(s => s.gameObject.active).Select(s => s.name).ToArray();
		Assert.Equal(new[] { "LeftUp", "LeftDown", "Up", "Down", "RightUp", "RightDown" }, shown);
		// After half a second the swordsman and archer reach 1.5, while the cheerleader herself
		// and the mage stay at 1. The swordsman carries a single StatusUp.
		Player.Run(0.5f);
		Assert.Equal(1.5f, Ally("Swordsman").powerRate);
		Assert.Equal(1.5f, Ally("Archer").powerRate);
		Assert.Equal(1f, Ally("Cheerleader").powerRate);
		Assert.Equal(1f, Ally("Mage").powerRate);
		Assert.Single(Ally("Swordsman").GetComponentsInChildren<StatusUp>());

		StatusUp[] statuses = { Ally("Swordsman").GetComponentInChildren<StatusUp>(), Ally("Archer").GetComponentInChildren<StatusUp>() };
		attack.Pause();
		Assert.All(statuses, s => Assert.False(s.enabled));
		attack.Resume();
		Assert.All(statuses, s => Assert.True(s.enabled));
		// At 2.5 s the markers have faded but the boost holds. By 5.5 s the cheerleader is idle,
		// the boost and its StatusUp are gone, and the attack is inactive.
		Player.Run(2f);
		Assert.All(attack._gridViewArray, s => Assert.Equal(0, s.color.a));
		Assert.Equal(1.5f, Ally("Swordsman").powerRate);
		Player.Run(3f);
		Assert.Equal(CharacterState.IDLE, Ally("Cheerleader").state);
		Assert.Equal(1f, Ally("Swordsman").powerRate);
		Assert.Empty(Ally("Archer").GetComponentsInChildren<StatusUp>());
		Assert.False(attack.gameObject.active);
	}

	[Fact]
	public void ASecondCopyForTheSameCharacterIsRefused()
	{
		CharacterSpecialAttackCheerLeader first = Fire();
		// A second fire returns a different, inactive object, and one active copy of the prefab
		// remains.
		ProjectileBase second = ProjectileManager.GetInstance().FireSpecialAttack(Ally("Cheerleader"));
		Assert.NotSame(first, second);
		Assert.False(second.gameObject.active);
		Assert.True(first.gameObject.active);
		Assert.Single(ProjectileManager.GetInstance().GetActiveGameObject(ConstantValue.PROJECTILE_PATH + "Special/SP_11001501"));
	}

	[Fact]
	public void OnlyTheDirectionsThatStayOnTheGridAreMoveable()
	{
		GameUIManager ui = Load("GameMain/GameUIManager").GetComponent<GameUIManager>();
		// Cell 0 can move only down or right-down, and the last cell only left-up or up. Inner
		// cell 4 has all six directions.
		Assert.Equal(new[] { GameConstants.DOWN, GameConstants.RIGHT_DOWN }, ui.GetMoveableGridArray(0));
		Assert.Equal(new[] { GameConstants.LEFT_UP, GameConstants.UP }, ui.GetMoveableGridArray(GameConstants.GRID_COLUMNS * GameConstants.GRID_ROWS - 1));
		Assert.Equal(6, ui.GetMoveableGridArray(4).Count);
	}

	[Fact]
	public void TheEnemySceneSpawnsThreeEnemiesFromTheCdn()
	{
		Load("Test/EnemyTestScene");
		Player.Run(0.5f);
		EnemyBase[] enemies = new[] { "1001", "2001", "3001" }.Select(id => GameObject.Find("EnemyTestScene(Clone)/EnemyManager/" + id).GetComponent<EnemyBase>()).ToArray();
		Assert.Equal(new[] { EnemyType.ZOMBIE, EnemyType.DOCTOR, EnemyType.BOSS }, enemies.Select(e => e.enemyType));
		Assert.Equal(new[] { "Enemy1001_Idle", "Enemy2001_Idle", "Enemy3001_Idle" }, enemies.Select(e => e.transform.Find("Animation").GetComponent<UISprite>().spriteName));
		Assert.Equal(new[] { 100, 200, 1000 }, enemies.Select(e => e.hitPoint));
		Assert.InRange(enemies[0].transform.localPosition.x, 490, 500);
		Assert.Equal(new Vector3(400, 100, 0).y, enemies[1].transform.localPosition.y);
		Assert.Equal(-100, enemies[2].transform.localPosition.y);
		Assert.NotNull(enemies[0].transform.Find("LifeBar"));

		// 50 damage on 200 hit points leaves 150, so the bar reads 150 / 200 = 0.75. The next 500
		// deactivates the enemy.
		enemies[1].Damage(50);
		Assert.Equal(0.75f, enemies[1].transform.Find("LifeBar").GetComponent<UISlider>().sliderValue);
		enemies[1].Damage(500);
		Assert.False(enemies[1].gameObject.active);
	}

	[Fact]
	public void TheTapSceneLogsTheObjectUnderTheFinger()
	{
		Load("Test/TapScene");
		// A tap 120 right of and 40 above the centre hits ButtonPanel; one near the corner logs
		// Null.
		FingerGestures.RaiseFingerUp(0, new Vector2(Screen.width / 2f + 120, Screen.height / 2f + 40), 0.1f);
		FingerGestures.RaiseFingerUp(0, new Vector2(10, 10), 0.1f);
		Assert.Equal(new[] { "ButtonPanel", "Null" }, output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
	}

	[Theory]
	[InlineData(2013, 5, 21, true)]
	[InlineData(2013, 5, 24, false)]
	public void TheTimeKeeperSceneCountsDownToItsDateOnly(int year, int month, int day, bool counts)
	{
		// On the 21st at 20:30 the first line reads 2D 1H 30M, a target of the 23rd at 22:00. On
		// the 24th at most two such lines appear.
		server.time = new DateTime(year, month, day, 20, 30, 0);
		Load("Test/TimeKeeperTest");
		Player.Run(0.2f);
		string[] lines = output.ToString().Split('\n').Where(l => l.EndsWith("M")).ToArray();
		Assert.Equal(counts, lines.Length > 2);
		if (counts)
			Assert.Equal("2D 1H 30M", lines[0]);
	}

	[Fact]
	public void TheTapjoySceneLogsItsStepsAndItsButtonFiresTapjoy()
	{
		Load("Test/TapjoyTest");
		Player.Frame();
		string[] log = output.ToString().Split('\n').Select(l => l.Trim()).ToArray();
		Assert.Contains("AIUEO", log);
		Assert.Contains("1234567890AIUEO", log);
		Assert.Equal(new[] { "seventeen", "eight", "eight", "eight", "seventeen" }, log.Where(l => l == "eight" || l == "seventeen"));
		Assert.DoesNotContain("TapjoyPlugin.ShowOffers", log);
		// The offers call appears only after the GUI button test is clicked and a frame runs.
		GUI.Click("test");
		Player.Frame();
		Assert.Contains("TapjoyPlugin.ShowOffers", output.ToString());
	}
}
