/*
 * Hashes one fixed string with each supported algorithm name; because the salt is null,
 * ComputeHash picks a random salt, so the outputs differ on every run.
 */
namespace Velroren.AvocetVM.Utilities
{
    public class SimpleSaltHashTest
    {
        public static void TestHashes()
        {
            string pw = "myP@5sw0rd";

            var md5 = SimpleSaltHash.ComputeHash(pw, "MD5", null);
            var sha1 = SimpleSaltHash.ComputeHash(pw, "SHA1", null);
            var sha256 = SimpleSaltHash.ComputeHash(pw, "SHA256", null);
            var sha384 = SimpleSaltHash.ComputeHash(pw, "SHA384", null);
            var sha512 = SimpleSaltHash.ComputeHash(pw, "SHA512", null);
        }
    }
}
