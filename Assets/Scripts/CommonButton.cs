using UnityEngine;

/// <summary>
/// A labelled button that can be switched off: a disabled button takes no taps and is shown grey.
/// </summary>
public class CommonButton : MonoBehaviour
{
	public UILabel label;

	public void EnableAction()
	{
		SetAction(true, Color.white);
	}

	public void DisableAction()
	{
		SetAction(false, Color.gray);
	}

	void SetAction(bool enable, Color color)
	{
		collider.enabled = enable;
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
			sprite.color = color;
	}
}
