/// <summary>
/// Shows the player's funds on the header of the common view.
/// </summary>
public static class UserFund
{
	public static void UpdateGem(int gem)
	{
		CommonViewManager.GetInstance().gemLabel.text = gem.ToString();
	}

	public static void UpdateEnergy(int energy)
	{
		CommonViewManager.GetInstance().energyLabel.text = energy.ToString();
	}
}
