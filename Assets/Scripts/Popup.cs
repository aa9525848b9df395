/// <summary>
/// The popup service of the battle-start screen.
/// </summary>
public class Popup
{
	static Popup _instance;

	public static Popup GetInstance()
	{
		if (_instance == null)
			_instance = new Popup();
		return _instance;
	}
}
