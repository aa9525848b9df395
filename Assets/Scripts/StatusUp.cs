using UnityEngine;

/// <summary>
/// A power-up on a character: raises its power rate by rate for time seconds (not counted while paused).
/// </summary>
public class StatusUp : MonoBehaviour
{
	Character _character;
	float _rate;
	float _timeLeft;

	public void Init(Character character, float rate, float time)
	{
		_character = character;
		_rate = rate;
		_timeLeft = time;
		_character.powerRate += rate;
	}

	public void Update()
	{
		if (_character == null)
			return;
		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0)
			Destroy(gameObject);
	}

	public void OnDestroy()
	{
		if (_character != null)
			_character.powerRate -= _rate;
		_character = null;
	}

	/// <summary>A paused power-up is switched off, so its time does not run.</summary>
	public void Pause()
	{
		enabled = false;
	}

	public void Resume()
	{
		enabled = true;
	}
}
