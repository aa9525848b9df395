/*
 * Stage list for the limited-time area. It loads the stages for the selected area and difficulty,
 * then marks the area type as limited and shows the stages in limited mode. It also sets the back
 * target to the limited area list and shows one randomly chosen localized hint message. Stage
 * buttons are destroyed when the window is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpecialStageSelect : StageSelect
{
	[NonSerialized]
	private static int MESSAGE_NUM = 5;

	public UILabel message;

	private List<string> _listMessage;

	public override System.Collections.IEnumerator OnStart()
	{
		// The data is fetched with the stored area type, and only afterwards is the area type
		// overwritten with "2"; key "0" is dropped from the result.
		_stageDataDic = _stageDataManager.GetDataForNormalAreaSelect(_temporaryData.selectedAreaType, _temporaryData.selectedDifficulty);
		_stageDataDic.Remove("0");
		_temporaryData.selectedAreaType = "2";
		stageNameLabel.text = Language.Get("WINDOW_TITLE_SpecialStageSelect");
		stageSelectController.ShowStage(gameObject, stagesPanelGO, StageSelectController.STAGE_TYPE_LIMITED);
		CommonViewManager.GetInstance().backTitle = WindowState.State.LimitedAreaSelect;
		WindowState.GetInstance().StartCoroutine_Auto(WindowState.GetInstance().TransitionIn());
		_listMessage = new List<string>();
		LoadMessage();
		return new object[0].GetEnumerator();
	}

	private void LoadMessage()
	{
		_listMessage = new List<string>();
		for (int i = 0; i < MESSAGE_NUM; i++)
		{
			_listMessage.Add(Language.Get("SPECIAL_AREA_POINT_MESSAGE" + "_" + (i + 1)));
		}
		// Random.Range with int arguments excludes the upper bound, so the index is 0 to 4 for the
		// five messages.
		int index = UnityEngine.Random.Range(0, _listMessage.Count);
		message.text = _listMessage[index];
	}

	public override void OnDisable()
	{
		DestroyStageListObjects();
	}
}
