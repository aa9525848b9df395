using UnityEngine;

/// <summary>
/// An attack in battle, fired by a character through ProjectileManager.
/// </summary>
public class ProjectileBase : MonoBehaviour
{
	protected Character _character;
	protected CharacterAttackParam _characterAttackParam;
	protected bool _isPaused;

	public Character character { get { return _character; } }

	/// <summary>Sets who fires it and for how long; ProjectileManager calls this before Init.</summary>
	public void SetAttacker(Character character, CharacterAttackParam attackParam)
	{
		_character = character;
		_characterAttackParam = attackParam;
	}

	public virtual void Init(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public virtual bool CheckValidation()
	{
		return true;
	}

	public virtual void Update()
	{
	}

	public virtual void OnHitCharacter(Collider other)
	{
	}

	public virtual void Pause()
	{
		_isPaused = true;
	}

	public virtual void Resume()
	{
		_isPaused = false;
	}
}
