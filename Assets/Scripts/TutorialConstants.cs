/// <summary>
/// The tutorial's steps, as stored in the save's tutorial status.
/// </summary>
public static class TutorialConstants
{
	public static string STATUS_DEFAULT = "Default";
	public static string STATUS_GAME_MANAGER = "GameManager";
	public static string STATUS_GAME_WON = "GameWon";
	public static string STATUS_SCOUT = "Scout";
	public static string STATUS_ENHANCEMENT = "Enhancement";
	public static string STATUS_COMBINATION = "Combination";
	public static string STATUS_MAIN_MENU = "MainMenu";
	public static string STATUS_AREA_SELECT = "AreaSelect";
	public static string STATUS_TEAM_CONFIRM = "TeamConfirm";
}
