using System.Collections;
using UnityEngine;

/// <summary>
/// Changes the window on screen: closes the current one, opens the prefab Windows/&lt;state&gt; under the root object
/// "Window" and runs its InitializeWindow, OnAwake, Prepare and OnStart. A state whose window has no prefab only
/// becomes currentState. The server time is fetched on every change, so each window sees a current one.
/// </summary>
public class WindowState : MonoBehaviour
{
	public enum State
	{
		SlideShow,
		InviteCode,
		GameMain,
		MainMenu,
		Shop,
		Detail,
		Team,
		TeamEnhance,
		TeamEnhanceExecute,
		FriendSelect,
		TeamConfirm,
		StageSelect,
		LimitedAreaSelect,
		SpecialStageSelect,
		RankingWindow,
	}

	public const float TRANSITION_SECONDS = 0.3f;

	static WindowState _instance;

	public State currentState;
	public bool isChangingWindow;

	WindowBase _currentWindow;

	public static WindowState GetInstance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType(typeof(WindowState)) as WindowState;
			if (_instance == null)
				_instance = new GameObject("WindowState").AddComponent<WindowState>();
		}
		return _instance;
	}

	public void ChangeStateTo(State state)
	{
		StartCoroutine(ChangeStateTo(state, false));
	}

	/// <summary>isTransitioned: the caller has already run the transition out.</summary>
	public IEnumerator ChangeStateTo(State state, bool isTransitioned)
	{
		isChangingWindow = true;
		yield return StartCoroutine(TimeManager.GetInstance().GetCurrentTime());
		if (!isTransitioned && _currentWindow != null)
			yield return StartCoroutine(TransitionOut());
		if (_currentWindow != null)
			Destroy(_currentWindow.gameObject);
		_currentWindow = null;
		currentState = state;
		DebugLogger.Log("ChangeStateTo " + state);
		GameObject prefab = Resources.Load("Windows/" + state) as GameObject;
		if (prefab != null)
		{
			GameObject root = GameObject.Find("Window") ?? new GameObject("Window");
			WindowBase window = NGUITools.AddChild(root, prefab).GetComponent<WindowBase>();
			_currentWindow = window;
			yield return window.StartCoroutine(window.InitializeWindow());
			yield return window.StartCoroutine(window.OnAwake());
			yield return window.StartCoroutine(window.Prepare());
			window.ChangeOrientation(UIRootManager.GetInstance().isPortrait);
			isChangingWindow = false;
			yield return window.StartCoroutine(window.OnStart());
		}
		isChangingWindow = false;
	}

	public IEnumerator TransitionIn()
	{
		yield return new WaitForSeconds(TRANSITION_SECONDS);
	}

	public IEnumerator TransitionOut()
	{
		yield return new WaitForSeconds(TRANSITION_SECONDS);
	}
}
