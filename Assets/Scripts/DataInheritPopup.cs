/*
 * A single popup, made from its prefab on first use and reused after that, shows a text and one or
 * two CommonButtons. Each Draw overload first goes through Show, which activates the popup, sets
 * the text, hides button2 and re-enables both buttons. The overload then labels and places the
 * buttons and stores the callables and sounds that OnButton1 and OnButton2 use. A null label hides
 * its button. When button1 has no callable, pressing it just hides the popup.
 */
using Boo.Lang;
using UnityEngine;

/// <summary>
/// The popup of the new-install screen (the prefab WindowItems/DataInheritPopup): a text and up to two buttons, side
/// by side (Draw) or one over the other (DrawVertical). A button plays its sound and calls its callable.
/// </summary>
public class DataInheritPopup : MonoBehaviour
{
	static DataInheritPopup _instance;

	public UISprite smallBGSprite;
	public GameObject smallBackground;
	public Transform textTrans;
	public UILabel text;
	public CommonButton button1;
	public CommonButton button2;

	ICallable _callback1;
	ICallable _callback2;
	SoundEffect _soundEffect1;
	SoundEffect _soundEffect2;

	public static DataInheritPopup GetInstance()
	{
		// The check !_instance is also true for a popup that has been destroyed, because the
		// engine reports a destroyed object as null, so a new popup is made.
		if (!_instance)
			_instance = ((GameObject)Instantiate(Resources.Load("WindowItems/DataInheritPopup"))).GetComponent<DataInheritPopup>();
		return _instance;
	}

	/// <summary>The text's size: NGUI draws a label at its scale.</summary>
	public int textSize
	{
		get { return (int)textTrans.localScale.y; }
		set { textTrans.localScale = new Vector3(value, value, 1); }
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>A text with one button that closes the popup, or with no button.</summary>
	public void Draw(string text, bool withButton)
	{
		Show(text);
		// With no button only the text shows. With a button, its callable is null, so OnButton1
		// hides the popup.
		SetButton(button1, withButton ? Language.Get("COMMON_BTN_OK") : null, new Vector3(0, -100, 0));
		_callback1 = null;
		_soundEffect1 = SoundEffect.Positive;
	}

	public void Draw(ICallable callback, string label, SoundEffect se, string text)
	{
		Show(text);
		SetButton(button1, label, new Vector3(0, -100, 0));
		_callback1 = callback;
		_soundEffect1 = se;
	}

	public void Draw(ICallable callback1, string label1, SoundEffect se1, ICallable callback2, string label2, SoundEffect se2, string text)
	{
		DrawTwo(callback1, label1, se1, callback2, label2, se2, text, new Vector3(-120, -100, 0), new Vector3(120, -100, 0));
	}

	public void DrawVertical(ICallable callback1, string label1, SoundEffect se1, ICallable callback2, string label2, SoundEffect se2, string text)
	{
		DrawTwo(callback1, label1, se1, callback2, label2, se2, text, new Vector3(0, -60, 0), new Vector3(0, -140, 0));
	}

	public void EnableButton(bool enable)
	{
		foreach (CommonButton button in new[] { button1, button2 })
		{
			if (enable)
				button.EnableAction();
			else
				button.DisableAction();
		}
	}

	void DrawTwo(ICallable callback1, string label1, SoundEffect se1, ICallable callback2, string label2, SoundEffect se2, string text, Vector3 pos1, Vector3 pos2)
	{
		// Show hides button2, so button2 is labelled and placed only after this call returns.
		Draw(callback1, label1, se1, text);
		button1.transform.localPosition = pos1;
		SetButton(button2, label2, pos2);
		_callback2 = callback2;
		_soundEffect2 = se2;
	}

	void Show(string text)
	{
		gameObject.SetActive(true);
		this.text.text = text;
		SetButton(button2, null, Vector3.zero);
		EnableButton(true);
	}

	static void SetButton(CommonButton button, string label, Vector3 pos)
	{
		// A null label both hides the button and leaves its text empty.
		button.gameObject.SetActiveRecursively(label != null);
		button.label.text = label ?? "";
		button.transform.localPosition = pos;
	}

	void OnButton1()
	{
		SoundManager.GetInstance().PlaySE(_soundEffect1);
		if (_callback1 == null)
			Hide();
		else
			_callback1.Call(new object[0]);
	}

	void OnButton2()
	{
		SoundManager.GetInstance().PlaySE(_soundEffect2);
		// Button2 becomes visible only through DrawTwo, which also stores this callable.
		_callback2.Call(new object[0]);
	}
}
