using System.Collections;
using UnityEngine;

/// <summary>
/// The sort choices (the prefab WindowItems/SortPanel): one button per UserCharacter.SortType, named after it. A
/// choice sends the function set by SetEvent to its target with the button; the chosen button is marked.
/// </summary>
public class SortPanel : MonoBehaviour
{
	public const float HIDDEN_X = 2000;
	public const string SPRITE_ON = "SortButtonOn";
	public const string SPRITE_OFF = "SortButtonOff";

	GameObject _target;
	string _functionName;

	public void SetEvent(GameObject target, string functionName)
	{
		_target = target;
		_functionName = functionName;
	}

	public IEnumerator Show()
	{
		yield return StartCoroutine(MoveTo(0));
	}

	/// <summary>Slides the panel off the screen.</summary>
	public IEnumerator Hide()
	{
		yield return StartCoroutine(MoveTo(HIDDEN_X));
	}

	IEnumerator MoveTo(float x)
	{
		Vector3 from = transform.localPosition;
		for (float t = 0; t < WindowState.TRANSITION_SECONDS; t += Time.deltaTime)
		{
			transform.localPosition = new Vector3(from.x + (x - from.x) * t / WindowState.TRANSITION_SECONDS, from.y, from.z);
			yield return null;
		}
		transform.localPosition = new Vector3(x, from.y, from.z);
	}

	public void OneButtonClick(string buttonName)
	{
		foreach (Transform button in transform)
			if (button.GetComponent<UISprite>() != null)
				button.GetComponent<UISprite>().spriteName = string.Compare(button.name, buttonName, true) == 0 ? SPRITE_ON : SPRITE_OFF;
	}

	void OnSortButton(GameObject button)
	{
		_target.SendMessage(_functionName, button, SendMessageOptions.DontRequireReceiver);
	}
}
