using System;
using System.Text;
using Org.BouncyCastle.Crypto;
using Velroren.AvocetVM.Portable.Security;

namespace Velroren.AvocetVM.Utilities
{
	public class SimpleSaltHash
    {
		// Random number generator for salts
		static Org.BouncyCastle.Security.SecureRandom Rng = new Org.BouncyCastle.Security.SecureRandom(Org.BouncyCastle.Security.SecureRandom.GetSeed(20));


		/// <summary>
        /// Computes a salted hash of the plain text, generating a salt when none is given
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="hashAlgorithm"></param>
        /// <param name="saltBytes"></param>
        /// <returns></returns>
		public static string ComputeHash(string plainText, string hashAlgorithm, byte[] saltBytes = null)
		{
			// If salt is not specified, generate it.
			if (saltBytes == null)
			{
				// Define min and max salt sizes.
				int minSaltSize = 4;
				int maxSaltSize = 8;

				// Generate a random size for the salt and fill it with non-zero random bytes.
                saltBytes = new byte[Rng.Next(minSaltSize, maxSaltSize)];
                Rng.GetNonZeroBytes(saltBytes);
			}

			// Convert plain text into a byte array.
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

			// Allocate array, which will hold plain text and salt.
			byte[] plainTextWithSaltBytes = new byte[plainTextBytes.Length + saltBytes.Length];

			// Copy plain text bytes into resulting array.
			for (int i = 0; i < plainTextBytes.Length; i++)
				plainTextWithSaltBytes[i] = plainTextBytes[i];

			// Append salt bytes to the resulting array.
			for (int i = 0; i < saltBytes.Length; i++)
				plainTextWithSaltBytes[plainTextBytes.Length + i] = saltBytes[i];

			if (hashAlgorithm == null)
				hashAlgorithm = "";

			// Compute hash value of our plain text with appended salt.
			byte[] hashBytes = null;
			IDigest hash = null;

			switch (hashAlgorithm.ToUpper())
			{
				case "SHA1":
					hash = new Org.BouncyCastle.Crypto.Digests.Sha1Digest();
					break;
				case "SHA256":
					hash = new Org.BouncyCastle.Crypto.Digests.Sha256Digest();
					break;
				case "SHA384":
					hash = new Org.BouncyCastle.Crypto.Digests.Sha384Digest();
					break;
				case "SHA512":
					hash = new Org.BouncyCastle.Crypto.Digests.Sha512Digest();
					break;
				default:
					hash = new Org.BouncyCastle.Crypto.Digests.MD5Digest();
					break;
			}

			hashBytes = hash.ComputeHash(plainTextWithSaltBytes);

			// Create array which will hold hash and original salt bytes.
			byte[] hashWithSaltBytes = new byte[hashBytes.Length + saltBytes.Length];

			// Copy hash bytes into resulting array.
			for (int i = 0; i < hashBytes.Length; i++)
				hashWithSaltBytes[i] = hashBytes[i];

			// Append salt bytes to the result.
			for (int i = 0; i < saltBytes.Length; i++)
				hashWithSaltBytes[hashBytes.Length + i] = saltBytes[i];

			// Convert result into a base64-encoded string.
			string hashValue = Convert.ToBase64String(hashWithSaltBytes);

			// Return the result.
			return hashValue;
		}

		public static byte[] GetSaltHash(string hashAlgorithm, string hashString)
		{
			// Ignore invalid/non-existent strings.
			if(hashString == null)
				return null;

			// Convert base64-encoded hash value into a byte array.
			byte[] hashWithSaltBytes = Convert.FromBase64String(hashString);

			// We must know size of hash (without salt).
			if (hashAlgorithm == null)
				hashAlgorithm = "";

			int hashSizeInBits, hashSizeInBytes;
			switch (hashAlgorithm.ToUpper())
			{
				case "SHA1":
					hashSizeInBits = 160;
					break;
				case "SHA256":
					hashSizeInBits = 256;
					break;
				case "SHA384":
					hashSizeInBits = 384;
					break;
				case "SHA512":
					hashSizeInBits = 512;
					break;
				default:            // Must be MD5
					hashSizeInBits = 128;
					break;
			}

			// Convert size of hash from bits to bytes.
			hashSizeInBytes = hashSizeInBits / 8;

			// Make sure that the specified hash value is long enough.
			if (hashWithSaltBytes.Length < hashSizeInBytes)
				return null;

			// Allocate array to hold original salt bytes retrieved from hash.
			byte[] saltBytes = new byte[hashWithSaltBytes.Length - hashSizeInBytes];

			// Copy salt from the end of the hash to the new array.
			for (int i = 0; i < saltBytes.Length; i++)
				saltBytes[i] = hashWithSaltBytes[hashSizeInBytes + i];

			return saltBytes;
		}

		
		/// <summary>
		/// Compute hash for plain text and verify it with its hashed value
		/// </summary>
		/// <param name="plainText"></param>
		/// <param name="hashAlgorithm"></param>
		/// <param name="hashString"></param>
		/// <returns></returns>
		public static bool VerifyHash(string plainText, string hashAlgorithm, string hashString)
        {
			// Get original salt bytes, that were used to create the hash, from the hash
			byte[] saltBytes = GetSaltHash(hashAlgorithm, hashString);

			// Compute a new hash string by using the original salt with the plaintext
			string expectedHashString = ComputeHash(plainText, hashAlgorithm, saltBytes);

			// If the computed hash matches the specified hash, the plain text value must be correct.
			return (hashString == expectedHashString);
		}
	}
}
