/*
 * Prepares the app for a given activity: it initializes Xamarin.Essentials and the dialog library,
 * then registers shared singleton instances in TinyIoC's current container. It must run before any
 * code resolves these services; ScreenHost, for example, resolves the event aggregator and network
 * service in its constructor. Last, it registers the JSON converters the web API client uses for
 * application/json.
 */
using Acr.UserDialogs;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AvocetMobile.Shell.DataModels;
using Caliburn.Micro;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Velroren.Avocet.Android.ClientObjects;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using VersionManager = Velroren.Avocet.Android.ClientObjects.Versioning.VersionManager;
using Velroren.AvocetVM.Client;
using Velroren.AvocetVM.Client.Mobile;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Config.UiConfig;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Web;
using System.Resources;
using Plugin.Connectivity;
using TinyIoC;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using AvocetMobile.Services;
using System.Security.Principal;
using MobileClientObjectsShared.Settings;
using Velroren.AvocetVM.Client.Mobile.Login;
using MobileClientObjectsShared.Caching;
using MobileClientObjectsShared.Versioning;
using MobileClientObjectsShared.Offline;
using MobileClientObjectsShared.Utilities;
using AvocetMobile.Shell.Services;

namespace AvocetMobile.Shell
{
    public static class BootStrap
    {
        public static void Register(Activity activity, Bundle savedInstanceState = null)
        {
            // Both platform libraries receive the activity and its saved state first, before any
            // service is created.
            Xamarin.Essentials.Platform.Init((activity), savedInstanceState);
            UserDialogs.Init(activity);

            TinyIoCContainer.Current.Register<IEventAggregator>(new EventAggregator());
            TinyIoCContainer.Current.Register<INetworkConnectionService>(new NetworkConnectionService());
            // One settings instance is both registered and handed to ApplicationData, so both read
            // the same settings object.
            var settingsService = new SettingsService();
            TinyIoCContainer.Current.Register<ISettingsService>(settingsService);
            TinyIoCContainer.Current.Register<IApplicationData>(new ApplicationData(settingsService));

            TinyIoCContainer.Current.Register<IChangeIntervalSetting>(new ChangeIntervalSetting());
            // The offline authentication service gets its own secure storage instance, which is
            // not registered in the container.
            TinyIoCContainer.Current.Register<IOfflineAuthenticationService>(new OfflineAuthenticationService(new AvocetMobile.Shell.Services.SecureStorageService()));

            TinyIoCContainer.Current.Register<MemoryTraceListener>(new MemoryTraceListener());
            TinyIoCContainer.Current.Register<CultureChangeBase>(new CultureChangeAndroid()); 
            TinyIoCContainer.Current.Register<ILoginService>(new LoginService());

            TinyIoCContainer.Current.Register<ITypeDefCacheProvider>(new ItemTypeDefCacheProvider());
            TinyIoCContainer.Current.Register<IItemFilterDef>(new ItemFilterDef());
            TinyIoCContainer.Current.Register<IFeatureSettings>(new FeatureSettings());
            TinyIoCContainer.Current.Register<ISourceColorCache>(new SourceColorCache());
            // Version details are read from the named asset file in the activity's assets.
            TinyIoCContainer.Current.Register<IVersionManager>(new VersionManager(activity.Assets, "VersionInfo.xml"));
            // Two different ResMgr types are registered, each over its own ResourceManager for the
            // same resource base name and assembly.
            TinyIoCContainer.Current.Register<ResMgr>(new ResMgr(new ResourceManager("MobileResources.AppResources", typeof(MobileResources.AppResources).Assembly)));
            TinyIoCContainer.Current.Register<Velroren.AvocetVM.Client.Resources.ResMgr>(new Velroren.AvocetVM.Client.Resources.ResMgr(new ResourceManager("MobileResources.AppResources", typeof(MobileResources.AppResources).Assembly)));
            // Every JSON converter in this list is registered for application/json.
            Velroren.AvocetVM.Web.WebApiClient.RegisterMimeSerializerConverters("application/json",
                new JsonConverter[] { new StringEnumConverter(), new AvocetObjectMemberConverter(), new Velroren.AvocetVM.Serialization.DataSetConverter(), new Velroren.AvocetVM.Serialization.DataTableConverter(), new DatedObjectConverter(), new ItemExplicitConverter(), new ItemLinkExplicitConverter(), new ItemPropertyConverter(), new TypeClassConverter(), new XElementConverter() });
        }
    }
}
