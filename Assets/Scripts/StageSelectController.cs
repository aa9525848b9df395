using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a stage window's list: one button per stage of the selected area (stage 0, the area itself, left out),
/// named "Stage&lt;n&gt;", each sending WindowItemManager.TARGET_FUNCTION_NAME to the window.
/// </summary>
public class StageSelectController : MonoBehaviour
{
	public static string STAGE_TYPE_LIMITED = StageDataManager.AREA_TYPE_LIMITED;
	public static string STAGE_TYPE_RANKING = "3";

	public const float ROW_HEIGHT = 100;

	public void ShowStage(GameObject window, GameObject stagesPanelGO, string stageType)
	{
		TemporaryData temporaryData = TemporaryData.GetInstance();
		Dictionary<string, StageData> stages = StageDataManager.GetInstance().GetDataForNormalAreaSelect(stageType, temporaryData.selectedDifficulty);
		stages.Remove("0");
		GameObject prefab = (GameObject)Resources.Load("WindowItems/StageButton");
		int row = 0;
		foreach (StageData stage in stages.Values)
		{
			GameObject button = NGUITools.AddChild(stagesPanelGO, prefab);
			button.name = "Stage" + stage.stageNo;
			button.transform.localPosition = new Vector3(0, -ROW_HEIGHT * row++, 0);
			button.GetComponentInChildren<UILabel>().text = stage.name;
			button.GetComponent<UIDragPanelContents>().draggablePanel = stagesPanelGO.GetComponent<UIDraggablePanel>();
			UIButtonMessage message = button.GetComponent<UIButtonMessage>();
			message.target = window;
			message.functionName = WindowItemManager.TARGET_FUNCTION_NAME;
		}
	}
}
