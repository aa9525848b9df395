// Stand-in for NGUI's UILabel: keeps its text and font.
public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}
