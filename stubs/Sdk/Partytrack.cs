// Stand-in for the Partytrack tracking SDK: prints each call.
using System;

public static class Partytrack
{
	public static string ClientID = "client_id";

	/// <summary>
	/// Only prints, while the SDK starts tracking here.
	/// </summary>
	public static void start(int app_id, string app_key)
	{
		Console.WriteLine("Partytrack.start " + app_id + " " + app_key);
	}

	public static void setConfigure(string name, string value)
	{
		Console.WriteLine("Partytrack.setConfigure " + name + " " + value);
	}

	public static void sendEvent(int event_id)
	{
		Console.WriteLine("Partytrack.sendEvent " + event_id);
	}
}
