using System;
using System.IO;
using System.Threading.Tasks;
using AvocetMobile.Server;
using AvocetMobile.Services;
using AvocetMobile.Shell.Services;
using Caliburn.Micro;
using MobileClientObjectsShared.Offline;
using MobileClientObjectsShared.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using TinyIoC;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Web;

namespace AvocetMobile.Tests.Client
{
    /// <summary>
    /// The server replacement on 127.0.0.1 and the services BootStrap.Register puts in the
    /// container, with the settings of an earlier run cleared.
    /// </summary>
    internal sealed class ClientSession : IDisposable
    {
        public readonly ServerHost Server = ServerHost.Start(0, Path.Combine(AppContext.BaseDirectory, "ServerData"));

        public readonly ISettingsService Settings;

        public ClientSession()
        {
            // What an earlier test (an app, the core tests' caches) left in static fields goes first.
            AvocetMobile.Tests.App.AppHarness.ResetProcess();
            TinyIoCContainer.Current.Register<IEventAggregator>(new EventAggregator());
            TinyIoCContainer.Current.Register<INetworkConnectionService>(new NetworkConnectionService());
            Settings = new SettingsService();
            Settings.Reset();
            TinyIoCContainer.Current.Register<ISettingsService>(Settings);
            TinyIoCContainer.Current.Register<IChangeIntervalSetting>(new ChangeIntervalSetting());
            TinyIoCContainer.Current.Register<IOfflineAuthenticationService>(new OfflineAuthenticationService(new SecureStorageService()));
            TinyIoCContainer.Current.Register<CultureChangeBase>(new CultureChangeAndroid());
            WebApiClient.RegisterMimeSerializerConverters("application/json",
                new JsonConverter[] { new StringEnumConverter(), new AvocetObjectMemberConverter(), new Velroren.AvocetVM.Serialization.DataSetConverter(), new Velroren.AvocetVM.Serialization.DataTableConverter(), new DatedObjectConverter(), new ItemExplicitConverter(), new ItemLinkExplicitConverter(), new ItemPropertyConverter(), new TypeClassConverter(), new XElementConverter() });
        }

        /// <summary>What ServerConfigActivity does with the server URL (E01, E02).</summary>
        public async Task ConnectAsync()
        {
            WebApiClientService.ResetAuthInfoAndSwaggerModel();
            await WebApiClientService.Initialize(Server.BaseUrl, EnforceSSLCheck: false);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
