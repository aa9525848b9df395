/*
 * Keeps a pool of projectile GameObjects per Resources path, all children of one manager object. A
 * special attack reuses an inactive pooled instance or instantiates a new one. An instance becomes
 * reusable once it is inactive, and GetActiveGameObject lists those of a path that are still
 * active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The battle's projectiles, kept per prefab path for reuse.
/// </summary>
public class ProjectileManager : MonoBehaviour
{
	static ProjectileManager _instance;

	readonly Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();

	public static ProjectileManager GetInstance()
	{
		// Unity's bool test treats a destroyed manager as missing, so a new one is found in the
		// scene or created.
		if (!_instance)
		{
			_instance = FindObjectOfType(typeof(ProjectileManager)) as ProjectileManager;
			if (_instance == null)
				_instance = new GameObject("ProjectileManager").AddComponent<ProjectileManager>();
		}
		return _instance;
	}

	public GameObject[] GetActiveGameObject(string path)
	{
		List<GameObject> list;
		// Destroyed entries compare equal to null and are skipped; an unknown path gives an empty
		// array, not null.
		return _pool.TryGetValue(path, out list) ? list.Where(go => go != null && go.active).ToArray() : new GameObject[0];
	}

	/// <summary>Fires the character's special attack, the projectile ConstantValue.PROJECTILE_PATH + "Special/SP_" + id, at
	/// its place; the projectile's Init switches it on, or refuses.</summary>
	public ProjectileBase FireSpecialAttack(Character character)
	{
		string path = ConstantValue.PROJECTILE_PATH + "Special/SP_" + character.characterParameter.characterID;
		if (!_pool.ContainsKey(path))
			_pool[path] = new List<GameObject>();
		// The list only grows: a new instance is added only when none of that path is inactive.
		GameObject go = _pool[path].FirstOrDefault(p => p != null && !p.active);
		if (go == null)
		{
			go = NGUITools.AddChild(gameObject, (GameObject)Resources.Load(path));
			_pool[path].Add(go);
		}
		ProjectileBase projectile = go.GetComponent<ProjectileBase>();
		CharacterAttackParam attackParam = new CharacterAttackParam();
		attackParam.effectiveTime = character.characterParameter.specialEffectiveTime;
		// The attacker and effective time must be set before Init, the call that decides whether
		// the projectile switches on.
		projectile.SetAttacker(character, attackParam);
		projectile.Init(character.transform.localPosition);
		return projectile;
	}
}
