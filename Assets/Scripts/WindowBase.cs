using System.Collections;
using UnityEngine;

/// <summary>
/// A window that WindowState opens: InitializeWindow, OnAwake, Prepare and OnStart run in that order when it opens.
/// </summary>
public class WindowBase : MonoBehaviour
{
	public virtual IEnumerator InitializeWindow()
	{
		yield break;
	}

	public virtual IEnumerator OnAwake()
	{
		yield break;
	}

	public virtual IEnumerator Prepare()
	{
		yield break;
	}

	public virtual IEnumerator OnStart()
	{
		yield break;
	}

	public virtual void Update()
	{
	}

	/// <summary>Receives the taps on the window and on its buttons.</summary>
	public virtual void OnTap(GameObject go)
	{
	}

	public virtual void ChangeOrientation(bool isPortrait)
	{
	}

	public virtual void OnDisable()
	{
	}
}
