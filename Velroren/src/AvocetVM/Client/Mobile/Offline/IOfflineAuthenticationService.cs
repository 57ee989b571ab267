using System.Threading.Tasks;
using Velroren.AvocetVM.Web;

namespace Velroren.AvocetVM.Client.Mobile.Offline
{
    /// <summary>
    /// Lets users sign in without a connection, using credentials stored after a successful online
    /// login.
    /// </summary>
    public interface IOfflineAuthenticationService
    {
        /// <summary>
        /// Persists the offline user.
        /// </summary>
        /// <returns>An error string if there is a problem, otherwise an empty string.</returns>
        /// <param name="appId">App identifier.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        /// <param name="authState">Authentication state.</param>
        Task<string> PersistOfflineUserAsync(string appId, string username, string password, AuthenticationState authState);

        /// <summary>
        /// Authenticates the offline user.
        /// </summary>
        /// <returns>An error string if there is a problem, otherwise an empty string.</returns>
        /// <param name="appId">App identifier.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        Task<string> AuthenticateOfflineUserAsync(string appId, string username, string password);

        /// <summary>
        /// Recovers the saved password asynchronously.
        /// </summary>
        /// <returns>An error string if there is a problem, otherwise the password.</returns>
        /// <param name="appId">The application identifier.</param>
        /// <param name="username">The username.</param>
        Task<string> RecoverSavedPasswordAsync(string appId, string username);
    }
}
