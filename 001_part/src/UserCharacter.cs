using UnityEngine;

/// <summary>
/// The player's characters; its object also hosts coroutines that outlive the windows.
/// </summary>
public class UserCharacter : MonoBehaviour
{
	static UserCharacter _instance;

	public static UserCharacter instance
	{
		get
		{
			if (!_instance)
				_instance = new GameObject("UserCharacter").AddComponent<UserCharacter>();
			return _instance;
		}
	}
}
