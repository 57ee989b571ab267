using System.Collections.Generic;
using System.Threading.Tasks;
using MobileClientObjectsShared.Caching;
using MobileResources;
using TinyIoC;
using Velroren.AvocetVM.Client.Mobile.Login;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
using Xunit;

namespace AvocetMobile.Tests.Client
{
    /// <summary>LoginService.DoLogin (J04, J05): null means logged in, otherwise the message shown.</summary>
    [Collection(AvocetMobile.Tests.Server.WebClientCollection.Name)]
    public class LoginServiceTests
    {
        /// <summary>The application list LoadApplicationIds leaves (E03), read as the login screen does.</summary>
        static LoginService NewLoginService()
        {
            ApplicationIdCache.ApplyApplicationIds(new List<StringPair> { new StringPair("DEMO", "Demo field") });
            var loginService = new LoginService();
            loginService.GetApplicationNames();
            return loginService;
        }

        /// <summary>The state a licensed online login of FIELD1 leaves (as DoLogin does after the licence check).</summary>
        static async Task AfterLicensedLoginAsync(ClientSession session)
        {
            await TinyIoCContainer.Current.Resolve<IOfflineAuthenticationService>().PersistOfflineUserAsync("DEMO", "FIELD1", "north-1",
                new AuthenticationState { AppId = "DEMO", PrincipalName = "FIELD1", SelectedCulture = "en-US", Guid = "6f1c2a9e-3b7d-4e52-9a61-0d4b8c7e2f11", UserProfileCode = "OPERATOR", PrincipalRoles = new[] { "FIELD_OPERATOR" } });
            session.Settings.LastApplicationId = new StringPair("DEMO", "Demo field");
            session.Settings.LastLoggedInUser = "FIELD1";
            session.Settings.LastSelectedCulture = "en-US";
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            using (var session = new ClientSession())
            {
                await session.ConnectAsync();

                Assert.Equal(AppResources.INVALID_USERNAME_PASSWORD, await NewLoginService().DoLogin("DEMO", "FIELD1", "wrong"));
            }
        }

        [Fact]
        public async Task GoodPasswordEndsAtTheLicenceGate()
        {
            using (var session = new ClientSession())
            {
                await session.ConnectAsync();

                Assert.Equal(AppResources.USER_NOT_LICENSED, await NewLoginService().DoLogin("DEMO", "FIELD1", "north-1"));
            }
        }

        [Fact]
        public async Task OfflineLoginOfTheLastUserOpensTheSession()
        {
            using (var session = new ClientSession())
            {
                await AfterLicensedLoginAsync(session);
                session.Settings.WorkOffline = true;

                Assert.Null(await NewLoginService().DoLogin("DEMO", "FIELD1", "north-1"));
            }
        }

        [Fact]
        public async Task OfflineLoginOfAnotherUserFindsNoCredentials()
        {
            using (var session = new ClientSession())
            {
                await AfterLicensedLoginAsync(session);
                session.Settings.WorkOffline = true;

                Assert.Equal(AppResources.OFFLINE_CREDENTIALS_NOT_FOUND, await NewLoginService().DoLogin("DEMO", "FIELD2", "south-2"));
            }
        }
    }
}
