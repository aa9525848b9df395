using UnityEngine;

/// <summary>
/// Holds the battle's enemies; GetInstance is null until it is in the scene, and loadCompleteFlg is set once it has
/// started.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	static EnemyManager _instance;

	public bool loadCompleteFlg;

	public static EnemyManager GetInstance()
	{
		return _instance;
	}

	public void Awake()
	{
		_instance = this;
	}

	public void Start()
	{
		loadCompleteFlg = true;
	}
}
