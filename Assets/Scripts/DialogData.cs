using System;

/// <summary>
/// What a dialog shows: its type, texts, button labels and sounds, and the callbacks of its buttons. A callback that
/// takes strings gets the texts of the dialog's input fields, in order.
/// </summary>
public class DialogData
{
	public enum Type
	{
		OneButton,
		OneButtonDraggable,
		TwoButton,
		TwoTextTwoButton,
		Register,
		Login,
		Email,
		Text,
	}

	public Type type;
	public string mainText;
	public string leftText;
	public string rightText;
	public string leftButtonLabel;
	public string rightButtonLabel;
	public string centerButtonLabel;
	public SoundEffect leftButtonSoundEffect;
	public SoundEffect rightButtonSoundEffect;
	public SoundEffect centerButtonSoundEffect;
	public Delegate closeButtonCallback;
	public Delegate leftButtonCallback;
	public Delegate rightButtonCallback;
	public Delegate centerButtonCallback;
}
