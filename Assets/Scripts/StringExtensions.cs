/// <summary>
/// String helpers.
/// </summary>
public static class StringExtensions
{
	/// <summary>Turns the five XML entities back into their characters; &amp;amp; last, so "&amp;amp;lt;" gives "&amp;lt;".</summary>
	public static string UnescapeXML(this string s)
	{
		return s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
	}
}
