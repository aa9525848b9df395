using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A dialog on screen: shows a DialogData's texts and buttons (a button without a label is hidden, the close button
/// without a callback too), and calls the data's callback when one of its buttons sends OnLeftButton, OnRightButton,
/// OnCenterButton or OnCloseButton.
/// </summary>
public class DialogBase : MonoBehaviour
{
	public UILabel mainText;
	public UILabel leftText;
	public UILabel rightText;
	public CommonButton leftButton;
	public CommonButton rightButton;
	public CommonButton centerButton;
	public CommonButton closeButton;
	public UIInput[] inputs = new UIInput[0];
	public GameObject background;

	DialogData _data;

	public virtual void Show(DialogData data, bool showBackground)
	{
		_data = data;
		SetText(mainText, data.mainText);
		SetText(leftText, data.leftText);
		SetText(rightText, data.rightText);
		SetButton(leftButton, data.leftButtonLabel);
		SetButton(rightButton, data.rightButtonLabel);
		SetButton(centerButton, data.centerButtonLabel);
		if (closeButton != null)
			closeButton.gameObject.SetActiveRecursively(data.closeButtonCallback != null);
		if (background != null)
			background.SetActiveRecursively(showBackground);
	}

	static void SetText(UILabel label, string text)
	{
		if (label != null)
			label.text = text ?? "";
	}

	static void SetButton(CommonButton button, string label)
	{
		if (button == null)
			return;
		button.gameObject.SetActiveRecursively(label != null);
		button.label.text = label ?? "";
	}

	void OnLeftButton()
	{
		Press(_data.leftButtonCallback, _data.leftButtonSoundEffect);
	}

	void OnRightButton()
	{
		Press(_data.rightButtonCallback, _data.rightButtonSoundEffect);
	}

	void OnCenterButton()
	{
		Press(_data.centerButtonCallback, _data.centerButtonSoundEffect);
	}

	void OnCloseButton()
	{
		if (_data.closeButtonCallback != null)
			_data.closeButtonCallback.DynamicInvoke();
	}

	void Press(Delegate callback, SoundEffect se)
	{
		SoundManager.GetInstance().PlaySE(se);
		if (callback != null)
			callback.DynamicInvoke(inputs.Take(callback.Method.GetParameters().Length).Select(i => (object)i.text).ToArray());
	}
}
