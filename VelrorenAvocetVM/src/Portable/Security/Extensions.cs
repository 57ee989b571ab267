/*
 * Adds two BouncyCastle helpers: one fills a buffer with random bytes that are all nonzero, and
 * one hashes a whole byte array through an IDigest in one call.
 */
using System;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;

namespace Velroren.AvocetVM.Portable.Security
{
    public static class Extensions
    {
        public static void GetNonZeroBytes(this SecureRandom rng, byte[] bytes)
        {
            rng.NextBytes(bytes);

            byte[] oneByte = new byte[1];
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each zero byte is replaced by drawing single bytes until one is nonzero, so
                // every value ends up in 1..255.
                if (bytes[i] == 0)
                {
                    oneByte[0] = 0;
                    while (oneByte[0] == 0)
                    {
                        rng.NextBytes(oneByte);
                    }
                    bytes[i] = oneByte[0];
                }
            }
        }


        public static byte[] ComputeHash( this IDigest digest, byte[] inputBytes)
        {
            if (digest == null)
            {
                throw new Exception("Digest is null!");
            }
            if (inputBytes == null)
            {
                throw new Exception("Input bytes are null");
            }
            // The output buffer is sized to the digest length, and DoFinal writes the hash and
            // resets the digest for reuse.
            var hash = new byte[digest.GetDigestSize()];
            digest.BlockUpdate(inputBytes, 0, inputBytes.Length);
            digest.DoFinal(hash, 0);
            return hash;
        }
    }
}
