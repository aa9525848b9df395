/*
 * Moves the scroll list and resets its panel's clip area when the orientation changes, using a
 * preset position and clip range for each orientation. Awake caches the transform, so
 * ChangeOrientation must not run before Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class UIScrollView : MonoBehaviour
	{
	public Vector3 portraitPresentList;

	public Vector3 landscapePresentList;

	public Vector4 portraitClipRange;

	public Vector4 landscapeClipRange;

	private Transform _myTransform;

	public UIScrollView()
	{
		portraitPresentList = new Vector3(0, 140, 0);
		landscapePresentList = new Vector3(0, 0, 0);
		// Both clip ranges are 560 wide; portrait is 600 high centred at (5, -105), and landscape
		// is 300 high centred at (5, 25).
		portraitClipRange = new Vector4(5, -105, 560, 600);
		landscapeClipRange = new Vector4(5, 25, 560, 300);
	}

	public virtual void Awake()
	{
		_myTransform = transform;
	}

	public virtual void ChangeOrientation(bool isPortrait)
	{
		// The UIPanel is looked up on every call, so this object must carry one.
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (isPortrait)
		{
			_myTransform.localPosition = portraitPresentList;
			panel.clipRange = portraitClipRange;
		}
		else
		{
			_myTransform.localPosition = landscapePresentList;
			panel.clipRange = landscapeClipRange;
		}
	}
}
