using UnityEngine;

/// <summary>
/// The battle scene's view; loaded once it has started.
/// </summary>
public class SceneViewer : MonoBehaviour
{
	bool _loadCompleteFlg;

	public void Start()
	{
		_loadCompleteFlg = true;
	}

	public bool GetloadCompleteFlg()
	{
		return _loadCompleteFlg;
	}
}
