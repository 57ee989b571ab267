// Replacement of the app's server, for running and testing the app here: authentication calls.
// Users are checked by HTTP Basic against the stored users. The licence check always refuses:
// nothing passes it (the app's licence gate stays in force).
using System;
using System.Linq;
using Velroren.AvocetVM.Web;

namespace AvocetMobile.Server
{
    public class AuthApi
    {
        /// <summary>The scheme the client's WebApiClientService.Login handles with HTTP Basic.</summary>
        const string WindowsAuthentication = "Windows";

        public object AuthenticationInfo(ApiCall call)
        {
            return new AuthenticationInfo { Type = WindowsAuthentication, Tenant = string.Empty, Audience = string.Empty };
        }

        /// <summary>The Basic credentials have been checked by the host; the app must be one of the user's.</summary>
        public object Login(ApiCall call)
        {
            var user = call.RequireUser();
            var requested = call.Query("appId");
            var appId = user.Apps.FirstOrDefault(a => string.Equals(a, requested, StringComparison.OrdinalIgnoreCase));
            if (appId == null)
            {
                throw new ApiException(403, $"User {user.Name} has no access to application {requested}.");
            }
            var culture = call.Query("culture");
            call.Store.SetLogin(user, appId, string.IsNullOrEmpty(culture) ? user.Culture : culture);
            return true;
        }

        /// <summary>The licence server is not rebuilt: this check always refuses.</summary>
        public object VerifyLicensing(ApiCall call)
        {
            throw new ApiException(401, "The user is not licensed.");
        }

        public object AuthenticationState(ApiCall call)
        {
            var user = call.RequireUser();
            var login = call.Store.GetLogin(user);
            return new AuthenticationState
            {
                PrincipalName = user.Name,
                PrincipalRoles = user.Roles,
                AppId = login.Item1,
                SelectedCulture = login.Item2,
                Guid = user.Guid,
                UserProfileCode = user.ProfileCode
            };
        }
    }
}
