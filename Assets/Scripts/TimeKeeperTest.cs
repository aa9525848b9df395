/*
 * At Start, waits for TimeManager to fetch the current time. If DiffBetweenTwoDateTimesInSecond
 * from a fixed timestamp to that time is positive, it adds a TimeKeeper initialized with both
 * values. Update then logs the TimeKeeper's days, hours and minutes every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TimeKeeperTest : MonoBehaviour
{
	private TimeKeeper _timeKeeper;
	private string _timeLeft;
	
	public TimeKeeperTest()
	{
	}

	public virtual IEnumerator Start()
	{
		TimeManager timeManager = TimeManager.GetInstance();
		yield return StartCoroutine(timeManager.GetCurrentTime());
		// If the fetch leaves lastestTime null, no TimeKeeper is added and Update logs nothing.
		if (timeManager.lastestTime != null && TimeManager.DiffBetweenTwoDateTimesInSecond("2013-05-23-22-00-00", timeManager.lastestTime) > 0)
		{
			_timeKeeper = gameObject.AddComponent<TimeKeeper>();
			_timeKeeper.Init("2013-05-23-22-00-00", timeManager.lastestTime);
		}
	}

	public virtual void Update()
	{
		if (_timeKeeper != null)
		{
			_timeLeft = _timeKeeper.days + "D " + _timeKeeper.hours + "H " + _timeKeeper.minutes + "M";
			DebugLogger.Log(_timeLeft);
		}
	}
}
