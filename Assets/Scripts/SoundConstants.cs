/// <summary>
/// Names of the sound effect clips under Resources/Sounds.
/// </summary>
public static class SoundConstants
{
	public static string COMMON_SE_RECOVER = "common_se_recover";
	public static string COMMON_SE_MAXIMUM = "common_se_maximum";
	public static string MENU_SE_ENHANCE_ENERGY_CIRCULAR = "menu_se_enhance_energy_circular";
	public static string MENU_SE_ENHANCE_LIGHT_ICON = "menu_se_enhance_light_icon";
	public static string MENU_SE_ENHANCE_ICON_FIRE = "menu_se_enhance_icon_fire";
}
