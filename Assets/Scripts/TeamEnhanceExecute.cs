using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enhances the character chosen in TeamEnhance (TemporaryData.selectedCharacter): one row per level above its own, with
/// the energy that level costs. A row paid for plays the energy motion, then one level-up loop per level gained, and the
/// rows are shown again from the new level.
/// </summary>
public class TeamEnhanceExecute : WindowBase
{
	public const float ROW_HEIGHT = 60;

	public EnhanceController enhanceController;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public GameObject rowsGO;

	string _characterID;
	int _level;

	public override IEnumerator InitializeWindow()
	{
		_characterID = TemporaryData.GetInstance().selectedCharacter;
		nameLabel.text = CharacterParameterMst.GetInstance().GetParameter(_characterID, 1).name;
		yield break;
	}

	public override IEnumerator OnAwake()
	{
		CommonViewManager.GetInstance().ShowHeader();
		yield break;
	}

	public override IEnumerator Prepare()
	{
		ShowRows(UserCharacterStatus.GetInstance().GetStatus(_characterID).fortifyLevel);
		yield break;
	}

	public override IEnumerator OnStart()
	{
		WindowState.GetInstance().StartCoroutine(WindowState.GetInstance().TransitionIn());
		yield break;
	}

	/// <summary>Prepare lists the levels from the present one; the rows are the levels above it, each named by its level.</summary>
	void ShowRows(int level)
	{
		_level = level;
		levelLabel.text = "Lv." + level;
		foreach (Transform row in rowsGO.transform)
			Destroy(row.gameObject);
		rowsGO.SetActiveRecursively(true);
		GameObject prefab = (GameObject)Resources.Load("WindowItems/TeamEnhance/EnhanceLevelButton");
		List<CharacterParameter> levels = enhanceController.Prepare(_characterID, level);
		for (int i = 1; i < levels.Count; i++)
		{
			GameObject button = NGUITools.AddChild(rowsGO, prefab);
			button.name = levels[i].level.ToString();
			button.transform.localPosition = new Vector3(0, -ROW_HEIGHT * (i - 1), 0);
			button.GetComponentInChildren<UILabel>().text = "Lv." + levels[i].level + "  " + enhanceController.RequiredEnergy(_characterID, level, levels[i].level);
			button.GetComponent<UIButtonMessage>().target = gameObject;
		}
	}

	/// <summary>A level row: nothing changes unless the enhance is done.</summary>
	public override void OnTap(GameObject go)
	{
		int targetLevel = int.Parse(go.name);
		if (!enhanceController.Execute(_characterID, targetLevel))
			return;
		UserFund.UpdateEnergy(UserData.GetInstance().GetEnergy());
		rowsGO.SetActiveRecursively(false);
		GameObject motion = NGUITools.AddChild(gameObject, (GameObject)Resources.Load("WindowItems/TeamEnhance/EnergyCircularMotion"));
		motion.GetComponent<EnergyCircularMotion>().OnFinishMotion = () => PlayLevelUp(targetLevel - _level);
	}

	void PlayLevelUp(int levels)
	{
		int sourceLevel = _level;
		LevelUpAnimation levelUp = NGUITools.AddChild(gameObject, (GameObject)Resources.Load("WindowItems/TeamEnhance/LevelUpAnimation")).GetComponent<LevelUpAnimation>();
		levelUp.OnCallLevelUp = count => levelLabel.text = "Lv." + (sourceLevel + count);
		levelUp.OnFinishLevelUp = () => ShowRows(sourceLevel + levels);
		levelUp.PlayAnimation(levels);
	}
}
