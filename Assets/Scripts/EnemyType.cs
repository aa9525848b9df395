/// <summary>
/// The kinds of enemy.
/// </summary>
public enum EnemyType
{
	ZOMBIE,
	DOCTOR,
	BOSS,
}
