/*
 * Spawns three test enemies under the EnemyManager once the scene viewer and the enemy manager
 * both report that loading is complete. The first enemy is built from the inspector fields, the
 * second from doctorParameter and the third from bossParameter. For each one, the animation asset
 * is fetched from ServerAssets by a URL made from its enemy id. The shared animation prefab is
 * then cloned as a child of the manager and the enemy is given the asset, a life bar, callbacks, a
 * position and a type. A destroyed enemy is deactivated, and reaching the left end does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TestEnemyGenerator : MonoBehaviour
{
	/// <summary>
	/// These inspector fields are copied one by one into an EnemyParameter by GetEnemyParameter.
	/// </summary>
	[UnityEngine.SerializeField]
	protected string _enemyID;
	
	[UnityEngine.SerializeField]
	private int _scientificPower;
	
	[UnityEngine.SerializeField]
	protected int _hitPoint;
	
	[UnityEngine.SerializeField]
	protected float _mass;
	
	[UnityEngine.SerializeField]
	protected int _attackPower;
	
	[UnityEngine.SerializeField]
	protected float _moveSpeed;
	
	[UnityEngine.SerializeField]
	protected Vector2 _attackRange;
	
	[UnityEngine.SerializeField]
	protected float _actionInterval;
	
	[UnityEngine.SerializeField]
	protected float _blowOffPower;
	
	[UnityEngine.SerializeField]
	protected int _rewardEnergy;
	
	[UnityEngine.SerializeField]
	protected string _actionData;
	
	[UnityEngine.SerializeField]
	protected string _attackData;
	
	[UnityEngine.SerializeField]
	protected string _downData;
	
	[UnityEngine.SerializeField]
	protected string _damageData;
	
	[UnityEngine.SerializeField]
	protected Vector3 _colliderSize;
	
	[UnityEngine.SerializeField]
	protected string _idleData;
	
	[UnityEngine.SerializeField]
	protected Vector2 _projectileColliderSize;
	
	[UnityEngine.SerializeField]
	protected float _projectileSpeed;
	
	[UnityEngine.SerializeField]
	protected float _projectileOffsetY;
	
	[UnityEngine.SerializeField]
	protected float _scale;
	
	/// <summary>
	/// Used as they are for the second and third enemies. Each enemyID also forms that enemy's
	/// asset URL and GameObject name.
	/// </summary>
	public DoctorParameter doctorParameter;
	
	public BossParameter bossParameter;
	
	private ServerAssets _serverAssets;
	
	[System.NonSerialized()]
	private static string ENEMY_ANIMATION_PREFAB_PATH = "GameMain/Enemy/EnemyAnimation";
	
	private EnemyManager _enemyManager;
	
	private SceneViewer _sceneViewer;
	
	public TestEnemyGenerator()
	{
	}

	public virtual void Start()
	{
		_enemyManager = EnemyManager.GetInstance();
		// Throws at Start if no object named GameMainViewer exists or it lacks a SceneViewer.
		_sceneViewer = GameObject.Find("GameMainViewer").GetComponent<SceneViewer>();
		StartCoroutine(WaitForLoadEnemy());
	}

	private IEnumerator WaitForLoadEnemy()
	{
		// Waits one frame at a time. It first waits for the viewer's load flag, then for
		// GetInstance to return a manager, then for the manager's load flag.
		while (!_sceneViewer.GetloadCompleteFlg()) 
			yield return null;
		
		while (_enemyManager==null)
		{
			_enemyManager = EnemyManager.GetInstance();
			yield return null;
		}
		while (!_enemyManager.loadCompleteFlg) 
			yield return null;
		
		StartCoroutine(GenerateTestEnemy());
	}

	private IEnumerator GenerateTestEnemy()
	{
		_serverAssets = GameObject.Find("ServerAssets").GetComponent<ServerAssets>();
		GameObject enemyAnimation = (GameObject)Resources.Load(ENEMY_ANIMATION_PREFAB_PATH, typeof(GameObject));
		GameObject lifeBar = (GameObject)Resources.Load("Common/ProgressBar", typeof(GameObject));
		EnemyParameter param = GetEnemyParameter();
		string enemyId = param.enemyID;
		// The URL is registered with ServerAssets first, then loaded by a coroutine that runs on
		// ServerAssets. Only then is mainAsset read.
		_serverAssets.AddAssetURL(ConstantValue.URL_ENEMY_ANIMATION + enemyId);
		yield return _serverAssets.StartCoroutine(_serverAssets.LoadTargetObject(ConstantValue.URL_ENEMY_ANIMATION + enemyId));
		GameObject animationObj = (GameObject)_serverAssets.GetTargetObject(ConstantValue.URL_ENEMY_ANIMATION + enemyId).mainAsset;
		GameObject enemyObject = NGUITools.AddChild(_enemyManager.gameObject, enemyAnimation);
		// For this enemy, Init completes before the callbacks are attached. The other two enemies
		// get their callbacks before Init.
		EnemyBase script = enemyObject.GetComponent<EnemySuper>();
		yield return script.StartCoroutine(script.Init(_enemyManager, param, animationObj));
		script.destroyedCallback = new DestroyedCallback(OnDestroyedEnemy);
		script.onReachedLeftEnd = new ReachedLeftEndDelegate(OnReachedLeftEnd);
		script.enemyType = EnemyType.ZOMBIE;
		enemyObject.name = param.enemyID;
		GameObject newLifeBar = NGUITools.AddChild(enemyObject, lifeBar);
		newLifeBar.name = "LifeBar";
		// Local positions under the manager are (500,0) for the first enemy, (400,100) for the
		// second and (400,-100) for the third.
		enemyObject.transform.localPosition = new Vector3(500, 0, 0);
		script.InitStatus();
		string enemyId2 = doctorParameter.enemyID;
		_serverAssets.AddAssetURL(ConstantValue.URL_ENEMY_ANIMATION + enemyId2);
		yield return _serverAssets.StartCoroutine(_serverAssets.LoadTargetObject(ConstantValue.URL_ENEMY_ANIMATION + enemyId2));
		GameObject animationObj2 = (GameObject)_serverAssets.GetTargetObject(ConstantValue.URL_ENEMY_ANIMATION + enemyId2).mainAsset;
		GameObject enemyObject02 = NGUITools.AddChild(_enemyManager.gameObject, enemyAnimation);
		enemyObject02.name = enemyId2;
		enemyObject02.transform.localPosition = new Vector3(400, 100, 0);
		GameObject newLifeBar02 = NGUITools.AddChild(enemyObject02, lifeBar);
		newLifeBar02.name = "LifeBar";
		// GetComponent by type also returns a component of a class derived from EnemyBase.
		EnemyBase script02 = (EnemyBase)enemyObject02.GetComponent(typeof(EnemyBase));
		script02.destroyedCallback = new DestroyedCallback(OnDestroyedEnemy);
		script02.onReachedLeftEnd = new ReachedLeftEndDelegate(OnReachedLeftEnd);
		yield return script02.StartCoroutine(script02.Init(_enemyManager, doctorParameter, animationObj2));
		script02.InitStatus();
		script02.enemyType = EnemyType.DOCTOR;
		string enemyId3 = bossParameter.enemyID;
		_serverAssets.AddAssetURL(ConstantValue.URL_ENEMY_ANIMATION + enemyId3);
		yield return _serverAssets.StartCoroutine(_serverAssets.LoadTargetObject(ConstantValue.URL_ENEMY_ANIMATION + enemyId3));
		GameObject animationObj3 = (GameObject)_serverAssets.GetTargetObject(ConstantValue.URL_ENEMY_ANIMATION + enemyId3).mainAsset;
		GameObject enemyObject03 = NGUITools.AddChild(_enemyManager.gameObject, enemyAnimation);
		enemyObject03.name = enemyId3;
		enemyObject03.transform.localPosition = new Vector3(400, -100, 0);
		EnemyBase script03 = (EnemyBase)enemyObject03.GetComponent(typeof(EnemyBase));
		script03.destroyedCallback = new DestroyedCallback(OnDestroyedEnemy);
		script03.onReachedLeftEnd = new ReachedLeftEndDelegate(OnReachedLeftEnd);
		yield return script03.StartCoroutine(script03.Init(_enemyManager, bossParameter, animationObj3));
		script03.InitStatus();
		script03.enemyType = EnemyType.BOSS;
	}

	public virtual void OnDestroyedEnemy(GameObject obj, int scientificPower)
	{
		// Deactivates the enemy together with its children, including its life bar. The scientific
		// power passed in is ignored.
		obj.SetActiveRecursively(false);
	}

	public virtual void OnReachedLeftEnd()
	{
	}

	public virtual EnemyParameter GetEnemyParameter()
	{
		EnemyParameter param = new EnemyParameter();
		param.enemyID = _enemyID;
		param.scientificPower = _scientificPower;
		param.hitPoint = _hitPoint;
		param.mass = _mass;
		param.attackPower = _attackPower;
		param.moveSpeed = _moveSpeed;
		param.attackRange = _attackRange;
		param.actionInterval = _actionInterval;
		param.blowOffPower = _blowOffPower;
		param.rewardEnergy = _rewardEnergy;
		param.actionData = _actionData;
		param.attackData = _attackData;
		param.downData = _downData;
		param.damageData = _damageData;
		param.colliderSize = _colliderSize;
		param.idleData = _idleData;
		param.projectileColliderSize = _projectileColliderSize;
		param.projectileSpeed = _projectileSpeed;
		param.projectileOffsetY = _projectileOffsetY;
		param.scale = _scale;
		// Item drops are always an empty array, never null.
		param.itemDrop = new EnemyItemDropData[0];
		return param;
	}
}
