using System;
using UnityEngine;

/// <summary>
/// Sends functionName to target once on a click. While the button is held, it sends once after
/// delayUntilRepeat seconds and then every keyRepeat seconds.
/// </summary>
[Serializable]
public class RepeatButtonMessage : MonoBehaviour
	{
	public GameObject target;

	public bool includeChildren;

	public string functionName;

	public float delayUntilRepeat = 0.5f;

	public float keyRepeat = 0.083f;

	private float elapsedTime;

	private bool mPressed;

	private bool mRepeat;

	public virtual void Update()
	{
		if (mPressed)
		{
			elapsedTime += Time.deltaTime;
			// With the defaults, a one-second hold sends at about 0.5 s and then about six more
			// times. Both comparisons are strict, so sends land on the first frame past each
			// threshold.
			if (!mRepeat && !(elapsedTime <= delayUntilRepeat))
			{
				mRepeat = true;
				Send(functionName);
				// Resetting to zero rather than subtracting drops the frame's leftover time, so
				// real intervals run slightly longer than set.
				elapsedTime = 0;
			}
			else if (mRepeat && !(elapsedTime <= keyRepeat))
			{
				Send(functionName);
				elapsedTime = 0;
			}
		}
	}

	/// <summary>
	/// Press and release both clear the timer, and a press clears the repeat flag. A release also
	/// stops Update from sending, and keeps the flag so that the click after a repeat sends nothing.
	/// </summary>
	public virtual void OnPress(bool isPressed)
	{
		if (enabled)
		{
			elapsedTime = 0;
			mPressed = isPressed;
			if (isPressed) mRepeat = false;
		}
	}

	public virtual void OnClick()
	{
		if (enabled && !mRepeat)
		{
			DebugLogger.Log("Clicked");
			Send(functionName);
		}
	}

	public virtual void Send(string functionName)
	{
		if (target == null)
		{
			return;
		}
		DebugLogger.Log(target.name + " " + functionName);
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		if (includeChildren)
		{
			Transform[] componentsInChildren = target.GetComponentsInChildren<Transform>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Transform transform = componentsInChildren[i];
				// Each child gets this button's GameObject as the argument. DontRequireReceiver
				// skips objects without the method instead of logging an error.
				transform.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
