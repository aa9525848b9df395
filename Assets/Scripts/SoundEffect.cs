/// <summary>
/// The common button sounds. Each plays the clip of its own name from Resources/Sounds.
/// </summary>
[System.Serializable]
public enum SoundEffect
{
	Positive,
	Negative,
}
