/// <summary>
/// The values of a boss enemy.
/// </summary>
[System.Serializable]
public class BossParameter : EnemyParameter
{
}
