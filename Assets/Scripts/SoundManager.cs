/*
 * Plays named one-shot sound effects from Resources/Sounds on one AudioSource of a manager object
 * that is found or created on demand. The enum overload uses the member's name as the clip name.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects: clips loaded from Resources/Sounds through one AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
	static SoundManager _instance;

	AudioSource _audioSource;

	public static SoundManager GetInstance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			if (_instance == null)
				_instance = new GameObject("SoundManager").AddComponent<SoundManager>();
		}
		return _instance;
	}

	public void PlaySE(string name)
	{
		if (_audioSource == null)
			_audioSource = gameObject.GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
		_audioSource.PlayOneShot(Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip);
	}

	public void PlaySE(SoundEffect se)
	{
		PlaySE(se.ToString());
	}
}
