/// <summary>
/// Where a banner ad is placed on the screen.
/// </summary>
public enum AdPosition
{
	CenterCenter,
	LeftBottom,
	CenterBottom,
}
