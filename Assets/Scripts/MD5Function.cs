using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The MD5 digest of a file's bytes as lower-case hex, the key part of an uploaded save.
/// </summary>
public static class MD5Function
{
	public static string Md5Sum(byte[] bytes)
	{
		StringBuilder hex = new StringBuilder();
		foreach (byte b in MD5.HashData(bytes))
			hex.Append(b.ToString("x2"));
		return hex.ToString();
	}
}
