/// <summary>
/// An item an enemy may drop.
/// </summary>
[System.Serializable]
public class EnemyItemDropData
{
	public string itemID;
	public float rate;
}
