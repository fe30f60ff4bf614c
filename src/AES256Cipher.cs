using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-256 (CBC, PKCS7) with the game's fixed key and IV; cipher text is Base64. An empty string
/// maps to an empty string both ways.
/// </summary>
public static class AES256Cipher
{
	private static readonly byte[] key = Encoding.ASCII.GetBytes ("bc21-dressup-date-save-key-2016!");
	private static readonly byte[] iv = Encoding.ASCII.GetBytes ("bc21-save-iv-16b");

	public static string AES_encrypt (string plain)
	{
		if (string.IsNullOrEmpty (plain))
			return string.Empty;

		using (Aes aes = create ()) {
			byte[] bytes = Encoding.UTF8.GetBytes (plain);
			return Convert.ToBase64String (aes.CreateEncryptor ().TransformFinalBlock (bytes, 0, bytes.Length));
		}
	}

	public static string AES_decrypt (string cipher)
	{
		if (string.IsNullOrEmpty (cipher))
			return string.Empty;

		using (Aes aes = create ()) {
			byte[] bytes = Convert.FromBase64String (cipher);
			return Encoding.UTF8.GetString (aes.CreateDecryptor ().TransformFinalBlock (bytes, 0, bytes.Length));
		}
	}

	private static Aes create ()
	{
		Aes aes = Aes.Create ();
		aes.Key = key;
		aes.IV = iv;
		return aes;
	}
}
