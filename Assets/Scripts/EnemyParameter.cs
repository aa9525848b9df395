using UnityEngine;

/// <summary>
/// An enemy's values: its life, power and movement, its animations and what it drops.
/// </summary>
[System.Serializable]
public class EnemyParameter
{
	public string enemyID;
	public int scientificPower;
	public int hitPoint;
	public float mass;
	public int attackPower;
	public float moveSpeed;
	public Vector2 attackRange;
	public float actionInterval;
	public float blowOffPower;
	public int rewardEnergy;
	public string actionData;
	public string attackData;
	public string downData;
	public string damageData;
	public Vector3 colliderSize;
	public string idleData;
	public Vector2 projectileColliderSize;
	public float projectileSpeed;
	public float projectileOffsetY;
	public float scale = 1;
	public EnemyItemDropData[] itemDrop = new EnemyItemDropData[0];
}
