using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one dialog at a time: Open shows a dialog at once when none is open and queues it otherwise; Complete closes
/// the current one and shows the next queued. Each type's dialog is the prefab Dialogs/&lt;type&gt;.
/// </summary>
public class DialogManager : MonoBehaviour
{
	static DialogManager _instance;

	readonly Queue<KeyValuePair<DialogData, bool>> _queue = new Queue<KeyValuePair<DialogData, bool>>();

	public DialogBase currentDialog;

	public static DialogManager GetInstance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType(typeof(DialogManager)) as DialogManager;
			if (_instance == null)
				_instance = new GameObject("DialogManager").AddComponent<DialogManager>();
		}
		return _instance;
	}

	/// <summary>Opens data's dialog; showBackground darkens and blocks the screen behind it.</summary>
	public void Open(DialogData data, bool showBackground)
	{
		if (currentDialog != null)
		{
			_queue.Enqueue(new KeyValuePair<DialogData, bool>(data, showBackground));
			return;
		}
		GameObject prefab = Resources.Load("Dialogs/" + data.type) as GameObject;
		currentDialog = ((GameObject)Instantiate(prefab)).GetComponent<DialogBase>();
		currentDialog.Show(data, showBackground);
	}

	public void Complete()
	{
		if (currentDialog != null)
			Destroy(currentDialog.gameObject);
		currentDialog = null;
		if (_queue.Count > 0)
		{
			KeyValuePair<DialogData, bool> next = _queue.Dequeue();
			Open(next.Key, next.Value);
		}
	}

	/// <summary>A dialog with two buttons; closeCallback, when given, also shows the close button.</summary>
	public void OpenDialog(string text, Delegate leftCallback, string leftLabel, SoundEffect leftSE, Delegate rightCallback, string rightLabel, SoundEffect rightSE, Delegate closeCallback = null)
	{
		DialogData data = new DialogData();
		data.type = DialogData.Type.TwoButton;
		data.mainText = text;
		data.leftButtonCallback = leftCallback;
		data.leftButtonLabel = leftLabel;
		data.leftButtonSoundEffect = leftSE;
		data.rightButtonCallback = rightCallback;
		data.rightButtonLabel = rightLabel;
		data.rightButtonSoundEffect = rightSE;
		data.closeButtonCallback = closeCallback;
		Open(data, false);
	}

	/// <summary>A dialog with one button.</summary>
	public void OpenDialog(string text, Delegate centerCallback, string centerLabel, SoundEffect centerSE, Delegate closeCallback, bool showBackground)
	{
		DialogData data = new DialogData();
		data.type = DialogData.Type.OneButton;
		data.mainText = text;
		data.centerButtonCallback = centerCallback;
		data.centerButtonLabel = centerLabel;
		data.centerButtonSoundEffect = centerSE;
		data.closeButtonCallback = closeCallback;
		Open(data, showBackground);
	}
}
