/*
 * Plays a sound effect for a UI button, either on click or on press-down as chosen by _trigger.
 * _type chooses whether the sound comes from the _audioName string or from the _soundEffect value.
 * The SoundManager is fetched on the first play and cached in _soundManager for later calls.
 */
using System;
using UnityEngine;

[Serializable]
public class UIButtonSE : MonoBehaviour
	{
	public Type _type;

	public string _audioName;

	public SoundEffect _soundEffect;

	public Trigger _trigger;

	private SoundManager _soundManager;

	[Serializable]
	public enum Type
	{
		AudioName = 0,
		SoundEffect = 1,
	}

	[Serializable]
	public enum Trigger
	{
		OnClick = 0,
		OnPress = 1,
	}

	/// <summary>
	/// By these defaults a new component plays _audioName on click. Values set in the Inspector
	/// replace them when the object is loaded.
	/// </summary>
	public UIButtonSE()
	{
		_type = Type.AudioName;
		_trigger = Trigger.OnClick;
	}

	public virtual void OnClick()
	{
		if (_trigger != Trigger.OnClick)
		{
			return;
		}
		if (_soundManager == null)
		{
			_soundManager = SoundManager.GetInstance();
		}
		if (_type == Type.AudioName)
		{
			_soundManager.PlaySE(_audioName);
			DebugLogger.Log("PlaySE : " + _audioName);
		}
		else if (_type == Type.SoundEffect)
		{
			_soundManager.PlaySE(_soundEffect);
			DebugLogger.Log("PlaySE : " + _soundEffect);
		}
	}

	public virtual void OnPress(bool isPressed)
	{
		// Only the press-down event plays, so one press and release sounds once, not twice.
		if (!isPressed || _trigger != Trigger.OnPress)
		{
			return;
		}
		if (_soundManager == null)
		{
			_soundManager = SoundManager.GetInstance();
		}
		if (_type == Type.AudioName)
		{
			_soundManager.PlaySE(_audioName);
			DebugLogger.Log("PlaySE : " + _audioName);
		}
		else if (_type == Type.SoundEffect)
		{
			_soundManager.PlaySE(_soundEffect);
			DebugLogger.Log("PlaySE : " + _soundEffect);
		}
	}
}
