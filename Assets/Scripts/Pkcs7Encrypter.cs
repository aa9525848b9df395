/*
 * Converts strings to and from Base64 text of AES-CBC ciphertext with PKCS7 padding. One shared
 * Aes object is created on first use with the fixed 16-byte key and IV. Text is UTF-8 on both
 * sides.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the web API's payloads and answers: AES-CBC with PKCS7 padding, as Base64 text.
/// </summary>
public static class Pkcs7Encrypter
{
	static readonly byte[] KEY = Encoding.ASCII.GetBytes("k7Qe2Wm9Zt4Xp1Lr");
	static readonly byte[] IV = Encoding.ASCII.GetBytes("v3Hn8Bc5Jd0Fs6Ty");

	static Aes _aes;

	public static void Initialize()
	{
		_aes = Aes.Create();
		_aes.Mode = CipherMode.CBC;
		_aes.Padding = PaddingMode.PKCS7;
		_aes.Key = KEY;
		_aes.IV = IV;
	}

	public static string encrypt(string s)
	{
		if (_aes == null)
			Initialize();
		byte[] plain = Encoding.UTF8.GetBytes(s);
		return Convert.ToBase64String(_aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
	}

	public static string decrypt(string s)
	{
		if (_aes == null)
			Initialize();
		// Input that is not Base64 throws a FormatException, and ciphertext whose padding fails to
		// check throws a CryptographicException.
		byte[] cipher = Convert.FromBase64String(s);
		return Encoding.UTF8.GetString(_aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
	}
}
