using System.Collections.Generic;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Security;
using Velroren.AvocetVM.Web;
using MobileClientObjectsShared.Utilities;

namespace Velroren.AvocetVM.Client.Mobile.Login
{
    /// <summary>
    /// Login and credential handling for each configured application, plus encryption of locally
    /// stored strings.
    /// </summary>
    public interface ILoginService
    {
        /// <summary>
        /// Encrypts the string.
        /// </summary>
        /// <returns>The encrypted string.</returns>
        /// <param name="str">Str.</param>
        string EncryptString(string str);

        /// <summary>
        /// Decrypts the string.
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="str">Str.</param>
        string DecryptString(string str);

        /// <summary>
        /// Gets the application names.
        /// </summary>
        /// <returns>The application names.</returns>
        List<string> GetApplicationNames();

        /// <summary>
        /// Loads the login data.
        /// </summary>
        /// <returns>The login data.</returns>
        LoginData LoadLoginData();

        /// <summary>
        /// Saving a password can be turned off for each application, so check this before storing
        /// one.
        /// </summary>
        bool IsPasswordSaveAllowed(string appId);

        /// <summary>
        /// Gets the application identifier.
        /// </summary>
        /// <returns>The application identifier.</returns>
        /// <param name="name">Name.</param>
        string GetApplicationId(string name);

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <returns>The application name.</returns>
        /// <param name="database">Database.</param>
        string GetApplicationName(string database);

        /// <summary>
        /// Dos the login.
        /// </summary>
        /// <returns>The login.</returns>
        /// <param name="appId">Application identifier.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        /// <param name="overlay">Overlay.</param>
        Task<string> DoLogin(string appId, string username, string password, IOverlay overlay = null);

        /// <summary>
        /// Clears the known application list so it is reloaded on next use.
        /// </summary>
        void ResetApplications();

        /// <summary>
        /// Makes the next login for this application verify the server certificate.
        /// </summary>
        void SetEnforceSSLCheck(string appId);
    }
}
