using UnityEngine;

/// <summary>
/// Counts down to a date: the whole days, hours and minutes left.
/// </summary>
public class TimeKeeper : MonoBehaviour
{
	double _secondsLeft;

	public int days { get { return (int)(_secondsLeft / 86400); } }

	public int hours { get { return (int)(_secondsLeft % 86400 / 3600); } }

	public int minutes { get { return (int)(_secondsLeft % 3600 / 60); } }

	public void Init(string target, string now)
	{
		_secondsLeft = System.Math.Max(TimeManager.DiffBetweenTwoDateTimesInSecond(target, now), 0);
	}

	public void Update()
	{
		_secondsLeft = System.Math.Max(_secondsLeft - Time.deltaTime, 0);
	}
}
