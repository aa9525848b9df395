/// <summary>
/// The values of a doctor enemy.
/// </summary>
[System.Serializable]
public class DoctorParameter : EnemyParameter
{
}
