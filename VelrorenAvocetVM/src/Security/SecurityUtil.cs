/*
 * Hashes passwords with SHA512 through SimpleSaltHash, produces plain MD5 hex digests, and creates
 * and checks a session token on VmAuthHeader. GenAuth hashes a concatenation of header fields and
 * a fixed string into CallerAuthPrime. VerifyAuth checks CallerAuthPrime against the same
 * concatenation. Both must build the text in the same field order, or every verification fails.
 */
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Concurrent;
using System.Security;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Xml.XPath;

namespace Velroren.AvocetVM.Security
{
    public class SecurityUtil
    {
        const string MachineKeyPurpose = "AvocetWeb:Username:{0},AppId:{1}";
        const string Anonymous = "<anonymous>";
        const string UtcStringFormat = "O";
        const string buffer = "<AUTH_SALT_PLACEHOLDER>";

        #region Passwords
        static SecurityUtil()
        {
        }

        /// <summary>
        /// Creates a SHA512 hash for the given password.
        /// </summary>
        /// <param name="password">The password to be encrypted.</param>
        public static string CreateHash(string password, string salt = null)
        {
            string algorithm;
            string hash;
            GetHashAndAlgorithm(password, salt, out hash, out algorithm);
            return hash;
        }

        public static void GetHashAndAlgorithm(string password, string salt, out string hash, out string algorithm)
        {
            algorithm = "SHA512";
            hash = CreateHashForAlgorithm(password, algorithm, salt);
        }

        /// <summary>
        /// A non-empty salt is first turned into salt bytes by SimpleSaltHash.GetSaltHash for the
        /// same algorithm; a null or empty salt passes null instead.
        /// </summary>
        public static string CreateHashForAlgorithm(string password, string algorithm, string salt = null)
        {
            byte[] saltBytes = !String.IsNullOrEmpty(salt) ? SimpleSaltHash.GetSaltHash(algorithm, salt) : null;
            return SimpleSaltHash.ComputeHash(password, algorithm, saltBytes);
        }


        public static string CreateUnsaltedMD5Hash(string text)
        {
            string hashString;

            // Compute MD5
            using (var md5 = MD5.Create())
            {
                // BitConverter yields text such as 9E-10-7D; removing the dashes leaves 32
                // uppercase hex characters. A null text throws from Encoding.GetBytes.
                hashString = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
            }

            return hashString;
        }
        #endregion

        #region RASession    

        private static string GetMachineKeyPurpose(string userId, string appId)
        {
            // Example: a null userId with appId X gives AvocetWeb:Username:<anonymous>,AppId:X.
            return String.Format(MachineKeyPurpose, userId ?? Anonymous, appId ?? "");
        }

        private static string GetMachineKeyPurpose(VmAuthHeader header)
        {
            return GetMachineKeyPurpose(header.UserId, header.AppId);
        }

        public static bool VerifyPassword(string password, string hpass, string algorithm = "")
        {
            return SimpleSaltHash.VerifyHash(password, algorithm, hpass);
        }

        public static bool VerifyAuth(VmAuthHeader VmAuthHeader)
        {

            // Never returns false: a missing token and a mismatch both throw with the localized
            // invalid-session message.
            if ((VmAuthHeader.CallerAuthPrime == "") || (VmAuthHeader.CallerAuthPrime == null))
                throw new Exception(ResMgr.GetString("Security.InvalidSession", "Session is invalid"));

            bool isValid = SimpleSaltHash.VerifyHash(String.Format("{0}{1}{2}{3}{4}", VmAuthHeader.ServerSessionId, VmAuthHeader.CallerAuth, VmAuthHeader.CallerId, buffer, VmAuthHeader.UserId), "SHA512", VmAuthHeader.CallerAuthPrime);
            if (!isValid)
                throw new Exception(ResMgr.GetString("Security.InvalidSession", "Session is invalid"));

            return true;
        }

        public static VmAuthHeader GenAuth(VmAuthHeader VmAuthHeader)
        {
            // Null fields concatenate as empty strings, as they do in the String.Format of
            // VerifyAuth, so both sides build the same text. The header is changed in place and
            // the same instance is returned.
            string callerAuth = VmAuthHeader.ServerSessionId + VmAuthHeader.CallerAuth + VmAuthHeader.CallerId + buffer + VmAuthHeader.UserId;
                VmAuthHeader.CallerAuthPrime = SimpleSaltHash.ComputeHash(callerAuth, "SHA512");

            return VmAuthHeader;
            
        }
        #endregion
    }

    internal class NamespaceDoc
    {
    }
}
