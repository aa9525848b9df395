/// <summary>
/// The common enemy, which every enemy animation prefab carries.
/// </summary>
public class EnemySuper : EnemyBase
{
}
