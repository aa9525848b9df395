using UnityEngine;

/// <summary>
/// A character in battle: its master values (by characterID), the grid cell it stands on and its state. Its power
/// rate is raised while power-ups are on it.
/// </summary>
public class Character : MonoBehaviour
{
	public string characterID;
	public int myCell;
	public float powerRate = 1f;
	public CharacterParameter characterParameter;
	public CharacterState state;

	public void Awake()
	{
		characterParameter = CharacterParameterMst.GetInstance().GetParameter(characterID, 1);
	}

	public void ChangeState(CharacterState newState)
	{
		state = newState;
	}

	/// <summary>Fires the character's special attack.</summary>
	public void SpecialAttack()
	{
		ChangeState(CharacterState.SPECIAL);
		ProjectileManager.GetInstance().FireSpecialAttack(this);
	}
}
