using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the save data with the game's own key; the result is Base64 text.
/// </summary>
public static class AES {
	private static readonly byte[] key = Encoding.UTF8.GetBytes("CCommonSaveKey#0123456789abcdef!");
	private static readonly byte[] iv = Encoding.UTF8.GetBytes("SaveVector012345");

	public static string encrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			byte[] data = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.CreateEncryptor(key, iv).TransformFinalBlock(data, 0, data.Length));
		}
	}

	public static string decrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			byte[] data = Convert.FromBase64String(text);
			return Encoding.UTF8.GetString(aes.CreateDecryptor(key, iv).TransformFinalBlock(data, 0, data.Length));
		}
	}
}
