using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Velroren.AvocetVM.Client.Security
{
	/// <summary>
	/// Encrypts and decrypts strings with AES under a shared key. The random IV is written in
	/// front of the cipher text, and the whole is Base64 text, so DecryptString with the same key
	/// reverses EncryptString.
	/// </summary>
	public static class SymmetricCryptographer
	{
		public static string EncryptString(string plainText, byte[] key)
		{
			if (plainText == null)
			{
				return null;
			}

			using (var aes = Aes.Create())
			{
				aes.Key = key;
				aes.GenerateIV();
				using (var output = new MemoryStream())
				{
					output.Write(aes.IV, 0, aes.IV.Length);
					using (var cryptoStream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						var plainBytes = Encoding.UTF8.GetBytes(plainText);
						cryptoStream.Write(plainBytes, 0, plainBytes.Length);
					}
					return Convert.ToBase64String(output.ToArray());
				}
			}
		}

		public static string DecryptString(string cipherText, byte[] key)
		{
			if (cipherText == null)
			{
				return null;
			}

			var cipherBytes = Convert.FromBase64String(cipherText);
			using (var aes = Aes.Create())
			{
				aes.Key = key;
				var iv = new byte[aes.BlockSize / 8];
				Array.Copy(cipherBytes, iv, iv.Length);
				aes.IV = iv;
				using (var input = new MemoryStream(cipherBytes, iv.Length, cipherBytes.Length - iv.Length))
				using (var cryptoStream = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
				using (var reader = new StreamReader(cryptoStream, Encoding.UTF8))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}
}
