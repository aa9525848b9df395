/*
 * Base stage-list window. It reads the stages for the area and difficulty stored in TemporaryData
 * and drops the entry keyed "0". StageSelectController then builds the buttons in limited or
 * ranking mode. A tap stores the tapped stage and moves to friend selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageSelect : WindowBase
{
	public GameObject stagesPanelGO;

	public UILabel stageNameLabel;

	public StageSelectController stageSelectController;

	protected StageDataManager _stageDataManager;

	protected UserData _userData;

	protected string _areaProgress;

	protected string _stageProgress;

	protected Dictionary<string, StageData> _stageDataDic;

	protected TemporaryData _temporaryData;

	protected DialogManager _dialogManager;

	private bool _isButtonEnabled;

	public override System.Collections.IEnumerator InitializeWindow()
	{
		_stageDataManager = StageDataManager.GetInstance();
		_userData = UserData.GetInstance();
		_stageDataDic = new Dictionary<string, StageData>();
		_temporaryData = TemporaryData.GetInstance();
		_dialogManager = DialogManager.GetInstance();
		return new object[0].GetEnumerator();
	}

	public override System.Collections.IEnumerator OnStart()
	{
		_stageDataDic = _stageDataManager.GetDataForNormalAreaSelect(_temporaryData.selectedAreaType, _temporaryData.selectedDifficulty);
		_stageDataDic.Remove("0");
		// Area type "2" selects limited mode; every other value selects ranking mode.
		string message = _temporaryData.selectedAreaType == "2" ? StageSelectController.STAGE_TYPE_LIMITED : StageSelectController.STAGE_TYPE_RANKING;
		stageSelectController.ShowStage(gameObject, stagesPanelGO, message);
		return new object[0].GetEnumerator();
	}

	public override void OnTap(GameObject go)
	{
		// Taps are ignored while _isButtonEnabled is true.
		if (_isButtonEnabled)
		{
			return;
		}
		DebugLogger.Log(go.name);
		TapStage(go.name);
	}

	protected virtual void TapStage(string stageName)
	{
		// Only the last character of the button name is stored as the stage, so "Stage3" gives
		// "3".
		int lastIndex = stageName.Length - 1;
		TemporaryData.GetInstance().selectedStage = stageName.Substring(lastIndex, 1);
		WindowState.GetInstance().ChangeStateTo(WindowState.State.FriendSelect);
	}

	protected virtual void DestroyStageListObjects()
	{
		foreach (Transform item in stagesPanelGO.transform)
		{
			// The drag collider child is kept so the panel stays draggable.
			if (item.gameObject.name != "DragPanelCollider")
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
	}
}
