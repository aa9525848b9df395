using System.Collections;
using UnityEngine;

/// <summary>
/// The limited areas open at the server's time, by area id then difficulty; a tap on one opens its stages.
/// </summary>
public class LimitedAreaSelect : SpecialAreaSelect
{
	public override IEnumerator InitializeWindow()
	{
		_areaButtonNameBase = "GWXLimitedArea";
		_draggablePanel = stagesPanelGO.GetComponent<UIDraggablePanel>();
		return base.InitializeWindow();
	}

	public override IEnumerator Prepare()
	{
		SetupSuccessPrepare();
		_enableAreaData.AddRange(StageDataManager.GetInstance().GetLimitedAreaData(_timeManager.lastestTime));
		SortByAreaIDAndDifficulty(_enableAreaData);
		if (_enableAreaData.Count == 0)
			CreateNoAreaPopup(Language.Get("LIMITED_AREA_NO_AREA"));
		else
			yield return StartCoroutine(CreateAreaButtons());
		_isInitialized = true;
	}

	/// <summary>Whether the first area goes before the second: the lower area id, then the lower difficulty.</summary>
	protected override bool JudgeSort(int areaID1, int areaID2, int difficulty1, int difficulty2)
	{
		return areaID1 < areaID2 || (areaID1 == areaID2 && difficulty1 < difficulty2);
	}

	/// <summary>An area button is named by its index in the area list.</summary>
	public override void OnTap(GameObject go)
	{
		StageData area = _enableAreaData[int.Parse(go.name)];
		_temporaryData.selectedArea = area.areaID;
		_temporaryData.selectedDifficulty = area.difficulty;
		_temporaryData.selectedAreaType = area.areaType;
		WindowState.GetInstance().ChangeStateTo(WindowState.State.SpecialStageSelect);
	}
}
