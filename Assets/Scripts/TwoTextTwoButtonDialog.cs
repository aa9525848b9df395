/// <summary>
/// The dialog with a text over each of its two buttons, the top one (left in its data) and the bottom one (right).
/// </summary>
public class TwoTextTwoButtonDialog : DialogBase
{
	public CommonButton topButton;
	public CommonButton bottomButton;
}
