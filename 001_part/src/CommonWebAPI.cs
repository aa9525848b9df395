/// <summary>
/// The web API's base URL and the log requests that several screens send.
/// </summary>
public static class CommonWebAPI
{
	public static string GetWebApiString()
	{
		return ConstantValue.WEB_API_URL;
	}
}
