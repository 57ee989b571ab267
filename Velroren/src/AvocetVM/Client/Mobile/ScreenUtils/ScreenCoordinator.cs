namespace Velroren.AvocetVM.Client.Mobile.ScreenUtils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Velroren.AvocetVM.Client.Mobile.Caching;
    using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
    using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
    using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
    using Velroren.AvocetVM.Client.Mobile.Screens;
    using Velroren.AvocetVM.Client.Screens;
    using Velroren.AvocetVM.Config;
    using Velroren.AvocetVM.Config.UiConfig;
    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.UI;

    using TinyIoC;

    /// <summary>
    /// Coordinate the creation, and caching of screen controllers as well as their associated screens.
    /// </summary>
    public class ScreenCoordinator
    {
        /// <summary>
        /// Build a string representing the Screen.
        /// </summary>
        /// <param name="screenParams">parameters to build screen controllers</param>
        /// <returns>a string representing the Screen</returns>
        public static string BuildScreenId(ScreenParams screenParams)
        {
            // Example: item "A1" and screen def "S2" give "A1-S2";
            // ScreenControllerCache.GetCacheKeys(stop) relies on this shape.
            return screenParams.ItemSelection.ItemId
                   + "-"
                   + screenParams.MobileScreenDef.Id;
        }

        /// <summary>
        /// Build a string representing the linked screen.
        /// </summary>
        /// <param name="screenParams">parameters to build screen controllers</param>
        /// <returns>a string representing the linked screen</returns>
        public static string BuildLinkHostId(ScreenParams screenParams)
        {
            return BuildScreenId(screenParams) + "-LINKHOST";
        }

        /// <summary>
        /// Looks up the interval settings for the app first and falls back to the built-in EVENT,
        /// FIXED or MONTH defaults; any other type not configured throws.
        /// </summary>
        public static void GetChangeInterval(DateTime date, string changeIntervalType, string appID, out DateTime fromDate, out DateTime toDate)
        {
            ChangeIntervalSetting changeIntervalSetting;

            Dictionary<string, ChangeIntervalSetting> intervals = ConfigCache.GetChangeIntervalSettings(appID);
            if (intervals != null && intervals.ContainsKey(changeIntervalType))
                changeIntervalSetting = intervals[changeIntervalType];
            else
            {
                switch (changeIntervalType)
                {
                    case "EVENT":
                        changeIntervalSetting = ChangeIntervalSettingDefault.GetSetting("EVENT");
                        break;

                    case "FIXED":
                        changeIntervalSetting = ChangeIntervalSettingDefault.GetSetting("FIXED");
                        break;

                    case "MONTH":
                        changeIntervalSetting = ChangeIntervalSettingDefault.GetSetting("MONTH");
                        break;

                    default:
                        throw new ArgumentException("Unsupported changeIntervalType parameter: " + changeIntervalType);

                }
            }

            // Both bounds are marked UTC without conversion; toDate is the inclusive end of the
            // interval containing date.
            fromDate = DateTime.SpecifyKind(changeIntervalSetting.GetStart(date), DateTimeKind.Utc);
            toDate = DateTime.SpecifyKind(changeIntervalSetting.GetEndInclusive(date), DateTimeKind.Utc);
        }

        /// <summary>
        /// Pieces together a list of screen parameters from the list of item selections
        /// toBuild screen controller.
        /// </summary>
        /// <param name="stopItemSelections">list of item selections that will be used to gather screen parameters</param>
        /// <param name="screenDefs">list of screen defintions that will be used to gather screen parameters</param>
        /// <param name="routeId">the route id to associate with the screen parameters</param>
        /// <param name="stopId">the stop id to associate with the screen parameters</param>
        /// <param name="fromDate">lower change interval bound.</param>
        /// <param name="toDate">upper change interval bound</param>
        /// <param name="asOfDate">date for as of value</param>
        /// <param name="screenDate">the date value entered in the navigationdate control used by the screen</param>
        /// <returns>a screen parameter list</returns>
        public static async Task<List<ScreenParams>> BuildScreenParamsList(List<ItemSelection> stopItemSelections, IReadOnlyCollection<MobileScreenDef> screenDefs,
                                                                  string routeId, string stopId, DateTime fromDate,
                                                                  DateTime toDate, DateTime asOfDate, DateTime screenDate)
        {
            var screenParamsList = new List<ScreenParams>();

            if (stopItemSelections == null || screenDefs == null || screenDefs.Count <= 0)
            {
                return screenParamsList;
            }

            ScreensDataManager screensDataManager = TinyIoCContainer.Current.Resolve<ScreensDataManager>();

            // Need the raw data cache to filter the screens
            var cacheKey = new StopCacheKey(stopId);
            // The raw stop data decides which screens exist for each item; without it no screens
            // are built.
            var rawStopsItemDataCacheKeys = await screensDataManager.ScreenDataMemoryCache.GetValue(cacheKey, false).ConfigureAwait(false);

            if (rawStopsItemDataCacheKeys == null)
            {
                return screenParamsList;
            }

            foreach (var item in stopItemSelections)
            {
                // Screen defs are matched by item type first, then by screen id against the raw
                // data for this item.
                var itemScreenDefs = screenDefs.Where(screenDef => screenDef.ItemType == item.ItemType).ToList();
                if (itemScreenDefs.Count > 0)
                {
                    // Only use the screens that are configured for this item type and this item id from the raw data cache.
                    var screens = rawStopsItemDataCacheKeys
                        .Where(screen => screen.ItemId == item.ItemId)
                        .OrderBy(screen => itemScreenDefs.FindIndex(screenDef => screenDef.Id == screen.ScreenId)).ToList();

                    foreach (var screen in screens)
                    {
                        var screenDef = itemScreenDefs.FirstOrDefault(def => def.Id == screen.ScreenId);
                        if (screenDef == null)
                        {
                            continue;
                        }

                        // screenDate is accepted but not passed on, so ScreenParams carries no
                        // screen date.
                        ScreenParams screenParams = BuildScreenParams(item, screenDef, routeId, stopId, fromDate,
                                                                      toDate, asOfDate, screenDate);
                        screenParamsList.Add(screenParams);
                    }
                }
            }
            return screenParamsList;
        }

        /// <summary>
        /// Builds a screen parameter object from the provide parameters.
        /// </summary>
        /// <param name="itemSelection">the item selection to associate with the screen parameter object</param>
        /// <param name="screenDef">the screen definitionto associate with the screen parameter object</param>
        /// <param name="routeId">the route id to associate with the screen parameter object</param>
        /// <param name="stopId">the stop id to associate with the screen parameter object</param>
        /// <param name="fromDate">lower change interval bound.</param>
        /// <param name="toDate">upper change interval bound</param>
        /// <param name="asOfDate">date for as of value</param>
        /// <param name="screenDate">the date value entered in the navigationdate control used by the screen</param>
        /// <returns>a screen params object</returns>
        public static ScreenParams BuildScreenParams(ItemSelection itemSelection, MobileScreenDef screenDef,
                                                    string routeId, string stopId, DateTime fromDate,
                                                    DateTime toDate, DateTime asOfDate, DateTime screenDate)
        {
            // Without a transaction type the screen cannot be bound to a transaction, so a missing
            // attribute fails fast with the screen id in the message.
            if (screenDef.TransactionType == null)
            {
                throw new ArgumentException(
                    "Missing transactionType='TransactionType' attribute definition in the <screen> element of " +
                    screenDef.Id + " screen configuration.", "TransactionType");
            }
            var result = new ScreenParams
                             {
                                 ItemSelection = itemSelection,                                 
                                 MobileScreenDef = screenDef,
                                 RouteId = routeId,
                                 StopId = stopId,
                                 FromDate = fromDate,
                                 ToDate = toDate,
                                 AsOfDate = asOfDate,
                                 ChangeIntervalType = screenDef.ChangeInterval,
                                 PrimaryTransactionType = screenDef.TransactionType,
                           
                             };

            return result;
        }

        /// <summary>
        /// Remove screens from the screen controller cache that fall outside the 1 day before and 1 day after bounds of the screen date.
        /// Should also dispose the controllers themselves.
        /// </summary>
        /// <param name="screenDate">Date for the screen</param>
        /// <param name="previousNavigationDate">previous date in the navigation control</param>
        /// <param name="offset">Offset amounf of num days to remove xml node</param>
        public static void RemoveOldScreens(DateTime screenDate, DateTime previousNavigationDate, int offset = 1)
        {
            // With the default offset of 1 and a screen date of the 10th, controllers dated before
            // the 9th or after the 11th are removed.
            DateTime lowerBound = screenDate.AddDays(-offset);
            DateTime upperBound = screenDate.AddDays(offset);

            // Works on a key snapshot, so deleting entries inside the loop does not disturb the
            // iteration.
            var keys = ScreenControllerCache.GetCacheKeys();
            foreach (var key in keys)
            {
                var controller = ScreenControllerCache.GetController(key);
                var screen = ScreenCache.GetScreen(key);

                // Kept are controllers with unsaved changes, the one on the previous navigation
                // date, and any still initializing.
                if (controller != null && !controller.HasDataChanged() && controller.NavigationDate != previousNavigationDate && controller.InitStatus != ScreenControllerInitStates.Initializing)
                {
                    if (controller.NavigationDate < lowerBound || controller.NavigationDate > upperBound)
                    {
                        // Entries leave both caches before disposal so no other lookup can return
                        // a disposed object.
                        ScreenCache.DeleteScreen(key);
                        ScreenControllerCache.DeleteController(key);
                        screen?.Dispose();
                        controller.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a navigation params object from the provide parameters.
        /// </summary>
        /// <param name="screenParams">screen params instance to use to build the navigation param instance</param>
        /// <param name="screenHost">the screen host used to build the navigation param instance</param>
        /// <param name="initialScreenDate">the initial screen date used to build the navigation param instance</param>
        /// <returns>a navigation params instance</returns>
        public static NavigationParams BuildScreenNavigationParams(ScreenParams screenParams, IScreenHost screenHost, 
                                                                   DateTime initialScreenDate)
        {
            XElement screenConfig;

            try
            {
                // A missing screen node or a failing XPath returns null instead of throwing;
                // callers must check for null.
                screenConfig =
                    UiConfigCache.GetScreenNode(screenParams.MobileScreenDef.Id, true)
                                 .XPathSelectElement("screenConfig");
            }
            catch (Exception)
            {
                return null;
            }

            // The screen def id is passed twice, once for each of two parameters of
            // NavigationParams.
            var navParams = new NavigationParams(screenHost, 
                                                 screenParams.PrimaryTransactionType, 
                                                 screenConfig, 
                                                 screenParams.MobileScreenDef.Id,
                                                 screenParams.MobileScreenDef.Id,
                                                 new List<ItemSelection>() {screenParams.ItemSelection},
                                                 null,
                                                 initialScreenDate);
            
            
            return navParams;
        }

        /// <summary>
        /// Gets a screen and screen controller. Only ns_primitive screen types are currently supported.
        /// </summary>
        /// <param name="screenId">a screen Id used to retrieve from the cache</param>
        /// <param name="screenDef">screen defintion used to create a screen and a screen controller</param>
        /// <param name="context">application context</param>
        /// <param name="screen">cached or created screen</param>
        /// <param name="controller">cached or created screen controller</param>
        /// <param name="cachingDisabled">give an option to retreive for either cached or a newly created instance</param>
        public static void GetScreenAndController(string screenId, MobileScreenDef screenDef, global::Android.App.Activity context,
                                                  out IScreen screen, out IScreenController controller, bool cachingDisabled = false)
        {
            // Outs start null so that with caching disabled both objects are freshly created.
            screen = null;
            controller = null;

            if (!cachingDisabled)
            {
                screen = ScreenCache.GetScreen(screenId);
                controller = ScreenControllerCache.GetController(screenId);
            }

            if (controller == null)
            {
                // The factory returns null on failure, in which case assigning Screen below
                // throws.
                controller = ScreenControllerFactory.CreateScreenController(screenDef, screenId, null);
            }

            if (screen == null)
                screen = ScreenFactory.CreateScreen(screenDef, context, screenId, controller);

            // Cached screen and controller are re-linked every time, so a fresh controller points
            // at a reused screen.
            controller.Screen = screen;

            if (!cachingDisabled)
            {
                // Forced replace so the pair just linked overwrites whatever was cached under this
                // id.
                ScreenControllerCache.LoadController(controller, true);
                ScreenCache.LoadScreen(screen, true);
            }
        }

        /// <summary>
        /// Gets a screen controller. Only ns_primitive screen controllers type are currently supported.
        /// </summary>
        /// <param name="screenId">a screen Id used to retrieve from the cache</param>
        /// <param name="screenDef">screen defintion used to create a screen controllers</param>
        /// <returns>created screen controller</returns>
        public static IScreenController GetController(string screenId, MobileScreenDef screenDef)
        {
            var controller = ScreenControllerCache.GetController(screenId);
            if (controller == null)
            {
                controller = ScreenControllerFactory.CreateScreenController(screenDef, screenId);
                // Forced replace; LoadController throws if the new controller has an empty
                // ScreenId and fails on a null controller.
                ScreenControllerCache.LoadController(controller, true);
            }

            return controller;
        }

        /// <summary>
        /// Clear all caches used to store screens, types of screens and the composed pieces needed to make a screen.
        /// </summary>
        public static void ClearAllScreenCaches()
        {
            // Hosts are cleared first, then controllers, then screens, each disposing its entries.
            ScreenHostCache.ClearCache();
            ScreenControllerCache.ClearCache();
            ScreenCache.ClearCache();
        }

    }
}
