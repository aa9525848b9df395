using UnityEngine;

/// <summary>
/// Places its object at one position in portrait and another in landscape.
/// </summary>
public class UIView : MonoBehaviour
{
	public Vector3 portraitPos;
	public Vector3 landscapePos;

	public void ChangeOrientation(bool isPortrait)
	{
		transform.localPosition = isPortrait ? portraitPos : landscapePos;
	}
}
