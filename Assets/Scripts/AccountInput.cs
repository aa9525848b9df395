using UnityEngine;

/// <summary>
/// The e-mail and password form of the new-install screen.
/// </summary>
public class AccountInput : MonoBehaviour
{
	public UILabel title;
	public UIInput emailInputField;
	public UILabel emailLabel;
	public UIInput passwordInputField;
	public UILabel passwordLabel;
	public UIInput passwordConfirmInputField;
	public UILabel passwordConfirmLabel;
}
