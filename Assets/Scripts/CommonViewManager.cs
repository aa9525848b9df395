using System.Collections;
using UnityEngine;

/// <summary>
/// The views shared by every window: the header with the funds, the window title and the loading indicator (the prefab
/// Common/CommonView), and the title of the window the back button returns to.
/// </summary>
public class CommonViewManager : MonoBehaviour
{
	static CommonViewManager _instance;

	public GameObject header;
	public GameObject windowTitle;
	public GameObject loadingIndicator;
	public UILabel gemLabel;
	public UILabel energyLabel;
	public WindowState.State backTitle;

	public static CommonViewManager GetInstance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType(typeof(CommonViewManager)) as CommonViewManager;
			if (_instance == null)
			{
				_instance = ((GameObject)Instantiate(Resources.Load("Common/CommonView"))).GetComponent<CommonViewManager>();
				_instance.name = "CommonView";
			}
		}
		return _instance;
	}

	public IEnumerator TransitionIn()
	{
		yield return new WaitForSeconds(WindowState.TRANSITION_SECONDS);
	}

	public IEnumerator TransitionOut()
	{
		yield return new WaitForSeconds(WindowState.TRANSITION_SECONDS);
	}

	/// <summary>The header shows the funds of the save.</summary>
	public void ShowHeader()
	{
		header.SetActiveRecursively(true);
		UserFund.UpdateGem(UserData.GetInstance().GetGEM());
		UserFund.UpdateEnergy(UserData.GetInstance().GetEnergy());
	}

	/// <summary>The header slides away, then is hidden.</summary>
	public IEnumerator HideHeader()
	{
		yield return new WaitForSeconds(WindowState.TRANSITION_SECONDS);
		header.SetActiveRecursively(false);
	}

	public void HideWindowTitle()
	{
		windowTitle.SetActiveRecursively(false);
	}

	public void ShowLoadingIndicator()
	{
		loadingIndicator.SetActiveRecursively(true);
	}

	public void HideLoadingIndicator()
	{
		loadingIndicator.SetActiveRecursively(false);
	}
}
