using UnityEngine;

/// <summary>
/// The game's log: every message goes to the engine's console.
/// </summary>
public static class DebugLogger
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
