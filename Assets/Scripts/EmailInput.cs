using UnityEngine;

/// <summary>
/// The e-mail form that asks for the password-reset mail.
/// </summary>
public class EmailInput : MonoBehaviour
{
	public UIInput emailInputField;
	public UIInput emailConfirmInputField;
}
