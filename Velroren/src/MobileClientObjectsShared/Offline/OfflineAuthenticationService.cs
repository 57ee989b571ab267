/*
 * Signs a user in from an account record that is kept in the storage service under "Avocet-" plus
 * the app id. PersistOfflineUserAsync stores the user name, password, guid, profile code and
 * roles, sets the current principal, and returns a hash of the user name and app id.
 * AuthenticateOfflineUserAsync reads that record back through _GetAccountDetails, checks the
 * credentials, rebuilds the principal with the same roles, and returns the same hash.
 * RecoverSavedPasswordAsync reads the same record for a matching user. Each record is one Account
 * serialised as XML.
 */
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace MobileClientObjectsShared.Offline
{
    public class OfflineAuthenticationService : IOfflineAuthenticationService
    {
        ISecureStorageService _secureStorageService;

        public OfflineAuthenticationService(ISecureStorageService secureStorageService)
        {
            _secureStorageService = secureStorageService;
        }

        public async Task<string> AuthenticateOfflineUserAsync(string appId, string username, string password)
        {

            var account = await _GetAccountDetails(appId);

            // No stored record, or a record for a different user (names compared
            // case-insensitively), returns null rather than throwing; only a matching user with
            // the wrong password throws.
            if (account != null && account.Properties["UserName"].ToLowerInvariant() == username.ToLowerInvariant())
            {
                // The password comparison is case-sensitive, unlike the user name check.
                if (account.Properties["Password"].Equals(password))
                {
                    // Both parts are lower-cased, so the hash matches the one
                    // PersistOfflineUserAsync returned for the same user and app in any letter
                    // case. Example: "User1" and "App1" are hashed as "user1|app1".
                    var hashedId = SecurityUtil.CreateUnsaltedMD5Hash(string.Format("{0}|{1}", username.ToLowerInvariant(), appId.ToLowerInvariant()));

                    if (!string.IsNullOrWhiteSpace(hashedId))
                    {
                        var principal = new Principal(new Identity(username, username, account.Properties["Guid"], "vmauth", account.Properties["UserProfileCode"]));
                        // Roles were stored joined with ';', so splitting restores the list
                        // written by PersistOfflineUserAsync; an empty role string gives a single
                        // empty role.
                        var roles = account.Properties["PrincipalRoles"].Split(';');
                        ThreadUtils.CurrentPrincipal = principal.AddRoles(roles.ToList());
                    }

                    return hashedId;
                }
                throw new ArgumentException("Invalid username/password");
            }

            return null;
        }

        public async Task<string> PersistOfflineUserAsync(string appId, string username, string password, AuthenticationState authState)
        {
            // Any null or empty argument skips both storing and setting the principal, and ends in
            // the ArgumentException below.
            if (!string.IsNullOrEmpty(appId)
               && !string.IsNullOrEmpty(username)
               && !string.IsNullOrEmpty(password)
               && authState != null)
            {
                try
                {
                    var account = new Account(new Dictionary<string, string>
                    {
                        { "UserName", username },
                        { "Password", password },
                        { "Guid", authState.Guid },
                        { "UserProfileCode", authState.UserProfileCode },
                        { "PrincipalRoles", String.Join(";", authState.PrincipalRoles) }
                    });

                    var serializedAccount = account.Serialize();

                    if (_secureStorageService != null)
                    {
                        // Uses the same key format that _GetAccountDetails reads. With no storage
                        // service nothing is saved, but the principal is still set and the hash
                        // returned.
                        await _secureStorageService.SetAsync("Avocet-" + appId, serializedAccount);
                    }
                }
                catch { }

                //Set current prinipal
                var p = new Principal(new Identity(authState.PrincipalName, authState.PrincipalName, authState.Guid, "vmauth", authState.UserProfileCode));
                // The principal takes its name from authState.PrincipalName, while the returned
                // hash uses the username argument.
                ThreadUtils.CurrentPrincipal = p.AddRoles(authState.PrincipalRoles.ToList());

                return SecurityUtil.CreateUnsaltedMD5Hash(string.Format("{0}|{1}", username.ToLowerInvariant(), appId.ToLowerInvariant()));
            }
            throw new ArgumentException("The authenticated user information cannot be persisted.", username);
        }

        public async Task<string> RecoverSavedPasswordAsync(string appId, string username)
        {
            var account = await _GetAccountDetails(appId);

            if (account != null && account.Properties["UserName"].ToLowerInvariant() == username.ToLowerInvariant())
            {
                // Returns the stored password only for a matching user; otherwise the method
                // returns null.
                return account.Properties.GetValueSafe("Password");
            }

            return null;
        }

        /// <summary>
        /// Returns null when there is no storage service or nothing is stored for the app id;
        /// otherwise it deserialises the stored XML.
        /// </summary>
        async Task<Account> _GetAccountDetails(string appId)
        {
            Account retVal = null;
            string serializedAccount = null;
            if (_secureStorageService != null)
            {
                serializedAccount = await _secureStorageService.GetAsync("Avocet-" + appId);
            }

            if (!String.IsNullOrEmpty(serializedAccount))
            {
                retVal = Account.Deserialize(serializedAccount);
            }

            return retVal;
        }
    }

    /// <summary>
    /// Persisted account record: a string dictionary whose keys UserName, Password, Guid,
    /// UserProfileCode and PrincipalRoles are written by PersistOfflineUserAsync and read back by
    /// the other methods.
    /// </summary>
    [DataContract]
    [Serializable]
    public class Account
    {
        public Account(IDictionary<string, string> properties)
        {
            Properties = properties;
        }

        [DataMember]
        public IDictionary<string, string> Properties { get; set; }

        public string Serialize()
        {
            return SerializationUtils.SerializeToString(this, Velroren.AvocetVM.Data.SerializationTypeEnum.Xml);
        }

        public static Account Deserialize(string serializedAccount)
        {
            return SerializationUtils.DeserializeFromString<Account>(serializedAccount, Velroren.AvocetVM.Data.SerializationTypeEnum.Xml);
        }
    }
}
