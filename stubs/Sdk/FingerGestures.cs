// Stand-in for the FingerGestures input library: the host raises a finger's release (RaiseFingerUp) and the game's
// handlers get it.
using UnityEngine;

public static class FingerGestures
{
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);

	public static event FingerUpEventHandler OnFingerUp;

	public static void RaiseFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (OnFingerUp != null)
			OnFingerUp(fingerIndex, fingerPos, timeHeldDown);
	}
}
