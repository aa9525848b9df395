/// <summary>
/// Called when an enemy reaches the left end of the battle field.
/// </summary>
public delegate void ReachedLeftEndDelegate();
