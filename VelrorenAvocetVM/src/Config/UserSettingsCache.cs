/*
 * Keeps one user's settings as an in-memory XML document and reads and writes it through static
 * members. SetConfigDoc must be called first: it parses a supplied XML string or builds an empty
 * skeleton with preferences, screens, navigators and outboxtables containers, and GetConfigXml
 * turns the current tree back into text. Typed properties turn string preference values into
 * booleans, strings, dates and numbers, fill in built-in defaults, and for several settings fall
 * back to app-wide values from ConfigCache. Per-screen, per-navigator and outbox-table entries are
 * child elements keyed by an id attribute and are created on first write. Graph definitions,
 * pinned columns, favorites, hotkeys and change-interval settings live in their own sub-trees, and
 * a single ReaderWriterLockSlim guards reads and writes of the shared tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Threading;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;

using SharedInterfaces;
using SharedInterfaces.UI;

namespace Velroren.AvocetVM.Config
{

    /// <summary>
    /// All state is static, so every caller in the process shares one document. A preference is a
    /// child element of the preferences container, and its text is the stored value.
    /// </summary>
    public class UserSettingsCache
    {
        /// <summary>
        /// Element names used inside the XML document. Most are children of preferences;
        /// HistoryConfig, NavConfig and PinnedColumnList are used as setting names inside screen or
        /// navigator elements instead. Renaming a string here stops existing saved documents from
        /// being read under that key.
        /// </summary>
        class UserSettingsCacheKeys
        {
            internal const string ImpersonatedRoles = "ImpersonatedRoles";
            internal const  string NavFilterAutoFocus = "NavFilterAutoFocus";
            internal const string NavBehaviorOnLoad = "NavBehaviorOnLoad"; 
            internal const string NavConfig = "NavConfig";
            internal const string RestoreLastScreen = "RestoreLastScreen";
            internal const string PinnedColumnList = "PinnedColumnList";
            internal const string ItemNameAsTitle = "ItemNameAsTitle";
            internal const string ShowUTCOffset = "ShowUTCOffset";
            internal const string ShowDataSource = "ShowDataSource";
            internal const string ItemNameTypeLocation = "ItemNameTypeLocation";
            internal const string HistorySortOrder = "HistorySortOrder";
            internal const string HistoryConfig = "HistoryConfig";
            internal const string InputClickBehavior = "InputClickBehavior";
            internal const string ShowHistory = "ShowHistory";
            internal const string EnableAppServerPolling = "EnableAppServerPolling";
            internal const string UseItemUoms = "UseItemUoms";
            internal const string DefaultReportPath = "DefaultReportPath";
            internal const string NavigatorOnHomeTab = "NavigatorOnHomeTab";
            /// <summary>
            /// The stored element name is "HideAckErrors", not the constant's name, so saved
            /// documents use the short form.
            /// </summary>
            internal const string HideAcknowledgedErrors = "HideAckErrors";
            internal const string AutoLoadScreen = "AutoLoadScreen";
            internal const string ExpandSelectedItemGroup = "ExpandSelectedItemGroup";
            internal const string AutoRefreshNavItemEditor = "AutoRefreshNavItemEditor";
        }

        #region Caching Support

        /// <summary>
        /// Root of the settings tree; stays null until SetConfigDoc assigns it. With no document,
        /// value reads give "", node reads give null, and SetPreferenceValue and SetPreferenceNode
        /// write nothing.
        /// </summary>
        private static XElement _internalConfig = null;
        /// <summary>
        /// One lock for the whole tree. Callers take it in using blocks through ReaderLock and
        /// WriterLock, which scope how long it is held.
        /// </summary>
        private static ReaderWriterLockSlim _lock;
        /// <summary>
        /// Element names that make up the document skeleton built by SetConfigDoc and the
        /// collection lookups in _GetNodeCollectionName.
        /// </summary>
        private const string _rootElementName = "userDoc";
        private const string _preferencesElementName = "preferences";
        private const string _screensElementName = "screens";
        private const string _screenElement = "screen";
        private const string _navigatorsElementName = "navigators";
        private const string _navigatorElement = "navigator";
        private const string _outboxTablesElementName = "outboxtables";
        private const string _outboxTableElement = "type";
        /// <summary>
        /// Shared serializer store, passed to Deserialize when change-interval settings are read
        /// back.
        /// </summary>
        private static XmlSerializerCache _serializerCache;

        /// <summary>
        /// Builds the lock before anything else uses it, then creates the serializer cache under
        /// the write lock.
        /// </summary>
        static UserSettingsCache()
        {
            _lock = new ReaderWriterLockSlim();
            using (new WriterLock(_lock))
                _serializerCache = new XmlSerializerCache();
        }


        /// <summary>
        /// Evaluates an XPath relative to the root element and returns the matched element's Value,
        /// which joins the text of all its descendants. A missing element, an unassigned document
        /// or an invalid XPath all give "", so callers cannot tell "not stored" from "stored as
        /// empty".
        /// </summary>
        private static string _GetRawValueCore(string xPath)
        {
            string retVal = "";
            try
            {
                using (new ReaderLock(_lock))
                {
                    // When _internalConfig is null this call throws, and the catch below turns
                    // that into an empty result.
                    XElement element = _internalConfig.XPathSelectElement(xPath);
                    if (element != null)
                        retVal = element.Value;
                }
            }
            catch (Exception) // Ignore errors.
            {
                // Every failure yields an empty string rather than an exception, so property
                // getters can apply their defaults.
                retVal = "";
            }
            return retVal;
        }

        /// <summary>
        /// Returns the first element matching the XPath below the root, or null when the path is
        /// null, no document is assigned, nothing matches or the expression fails to evaluate.
        /// </summary>
        private static XElement _GetRawNodeCore(string xPath)
        {
            XElement retVal = null;
            if (xPath != null)
            {
                try
                {
                    if (_internalConfig != null)
                        retVal = _internalConfig.XPathSelectElement(xPath);
                }
                catch (Exception) // Ignore errors.
                {
                    retVal = null;
                }
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Raw user preference for the report folder; empty when the user never set one.
        /// </summary>
        public static string DefaultReportPath
        {
            get
            {
                return GetPreferenceValue(UserSettingsCacheKeys.DefaultReportPath);
            }
            set
            {
                // Writes only when the value changes. A null value still differs from the "" a
                // missing element reads as, so it reaches SetElementValue, which removes the
                // element.
                if (GetPreferenceValue(UserSettingsCacheKeys.DefaultReportPath) != value)
                    SetPreferenceValue(UserSettingsCacheKeys.DefaultReportPath, value);
            }
        }

        /// <summary>
        /// Uses the user's report path, and when that is empty the app-wide default for the current
        /// DataConfig.AppId.
        /// </summary>
        public static string DefaultReportPathResolved
        {
            get
            {
                string retVal = DefaultReportPath;
                // An empty stored value counts as "not set", since the raw reader returns "" for
                // both missing and empty elements.
                if (string.IsNullOrEmpty(retVal))
                    retVal = ConfigCache.GetDefaultReportPath(DataConfig.AppId);

                return retVal;
            }

        }

        /// <summary>
        /// Never returns an empty string: a missing or empty preference reads as
        /// "SelectFirstRowOnLoad".
        /// </summary>
        public static string NavBehaviorOnLoad
        {
            get
            {
                var retVal = GetPreferenceValue(UserSettingsCacheKeys.NavBehaviorOnLoad);

                if (string.IsNullOrEmpty(retVal))
                {
                    // Built-in default used when the user has no stored choice.
                    retVal = "SelectFirstRowOnLoad";
                }

                return retVal;
            }
            set
            {
                if (GetPreferenceValue(UserSettingsCacheKeys.NavBehaviorOnLoad) != value)
                    SetPreferenceValue(UserSettingsCacheKeys.NavBehaviorOnLoad, value);
            }
        }

        /// <summary>
        /// An empty user preference defers to the app-wide setting, then to the NavBehaviorOnLoad default.
        /// </summary>
        public static string NavBehaviorOnLoadResolved
        {
            get
            {
                // Reads the raw preference rather than the property, so an empty value can be told
                // apart before the app-wide setting is consulted.
                string retVal = GetPreferenceValue(UserSettingsCacheKeys.NavBehaviorOnLoad);
                if (string.IsNullOrEmpty(retVal))
                    retVal = ConfigCache.GetNavigatorOnLoad(DataConfig.AppId);
                // At this point the stored preference is empty, so reading NavBehaviorOnLoad gives
                // its built-in "SelectFirstRowOnLoad".
                if (string.IsNullOrEmpty(retVal))
                    retVal = NavBehaviorOnLoad;

                return retVal;
            }

        }
        /// <summary>
        /// Declared nullable but the getter never yields null: a missing, empty or unparsable value
        /// reads as true. bool.TryParse accepts "True" or "false" in any case.
        /// </summary>
        public static bool? NavFilterAutoFocus
        {
            get
            {
                bool retVal;
                if (!bool.TryParse(GetPreferenceValue(UserSettingsCacheKeys.NavFilterAutoFocus), out retVal))
                {
                    retVal = true;
                }
                return retVal;
            }
            set
            {
                // Null is stored as an empty string, which the getter reads back as true.
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                // GetPreferenceValue gives "" for a missing element, so setting null when nothing
                // is stored causes no write.
                if (GetPreferenceValue(UserSettingsCacheKeys.NavFilterAutoFocus) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.NavFilterAutoFocus, outValue);
            }
        }
        /// <summary>
        /// Same storage pattern as NavFilterAutoFocus: nullable type, but missing or unparsable
        /// text reads as true.
        /// </summary>
        public static bool? NavigatorOnHomeTab
        {
            get
            {
                string result = GetPreferenceValue(UserSettingsCacheKeys.NavigatorOnHomeTab);
                // bool.TryParse sets its out value to false when parsing fails, which is why the
                // true default is assigned again below.
                bool checkValue = true;
                if (!bool.TryParse(result, out checkValue))
                {
                    checkValue = true;
                }
                return checkValue;
            }
            set
            {
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.NavigatorOnHomeTab) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.NavigatorOnHomeTab, outValue);
            }
        }

        /// <summary>
        /// An empty preference defers to the app-wide RestoreLastScreen for the current app;
        /// otherwise the stored text goes through TypeConvertUtils.ToNullableBool.
        /// </summary>
        public static bool? RestoreLastScreen
        {
            get
            {
                string retVal = GetPreferenceValue(UserSettingsCacheKeys.RestoreLastScreen);
                // The initial false is always replaced by one of the two branches below.
                bool? converted = false;
                if (string.IsNullOrEmpty(retVal))
                    converted = ConfigCache.GetRestoreLastScreen(DataConfig.AppId);
                else
                    converted = TypeConvertUtils.ToNullableBool(retVal);

                return converted;
            }
            set
            {
                // Null is stored as "", which makes the getter fall back to the app-wide value
                // again; storing "False" instead pins the user's choice.
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.RestoreLastScreen) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.RestoreLastScreen, outValue);
            }
        }

        /// <summary>
        /// Follows the RestoreLastScreen pattern: a user value overrides, an empty one defers to
        /// the app-wide GetShowUTCOffset.
        /// </summary>
        public static bool? ShowUTCOffset
        {
            get
            {
                string retVal = GetPreferenceValue(UserSettingsCacheKeys.ShowUTCOffset);
                bool? converted = false;
                // Empty covers both a missing element and one cleared by setting null.
                if (string.IsNullOrEmpty(retVal))
                    converted = ConfigCache.GetShowUTCOffset(DataConfig.AppId);
                else
                    converted = TypeConvertUtils.ToNullableBool(retVal);

                return converted;
            }
            set
            {
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.ShowUTCOffset) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.ShowUTCOffset, outValue);
            }
        }

        /// <summary>
        /// User override with app-wide fallback through ConfigCache.GetItemNameAsTitle, using the
        /// same empty-means-inherit rule.
        /// </summary>
        public static bool? ItemNameAsTitle
        {
            get
            {
                string retVal = GetPreferenceValue(UserSettingsCacheKeys.ItemNameAsTitle);
                bool? converted = false;
                // Only a non-empty stored value is converted; anything else inherits the app
                // setting.
                if (string.IsNullOrEmpty(retVal))
                    converted = ConfigCache.GetItemNameAsTitle(DataConfig.AppId);
                else
                    converted = TypeConvertUtils.ToNullableBool(retVal);

                return converted;
            }
            set
            {
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.ItemNameAsTitle) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.ItemNameAsTitle, outValue);
            }
        }

        /// <summary>
        /// Read and written under the element name "HideAckErrors"; an empty value defers to
        /// ConfigCache.GetHideAckErrors for the current app.
        /// </summary>
        public static bool? HideAcknowledgedErrors
        {
            get
            {
                string retVal = GetPreferenceValue(UserSettingsCacheKeys.HideAcknowledgedErrors);
                bool? converted = false;
                // A null set stores "" and so restores the app-wide behaviour on the next read.
                if (string.IsNullOrEmpty(retVal))
                    converted = ConfigCache.GetHideAckErrors(DataConfig.AppId);
                else
                    converted = TypeConvertUtils.ToNullableBool(retVal);

                return converted;
            }
            set
            {
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.HideAcknowledgedErrors) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.HideAcknowledgedErrors, outValue);
            }
        }

        /// <summary>
        /// User override with app-wide fallback through ConfigCache.GetShowDataSource.
        /// </summary>
        public static bool? ShowDataSource
        {
            get
            {
                string retVal = GetPreferenceValue(UserSettingsCacheKeys.ShowDataSource);
                bool? converted = false;
                // Empty text means no user choice, so the application setting decides.
                if (string.IsNullOrEmpty(retVal))
                    converted = ConfigCache.GetShowDataSource(DataConfig.AppId);
                else
                    converted = TypeConvertUtils.ToNullableBool(retVal);

                return converted;
            }
            set
            {
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.ShowDataSource) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.ShowDataSource, outValue);
            }
        }

        /// <summary>
        /// User override with app-wide fallback through ConfigCache.GetEnableAppServerPolling.
        /// </summary>
        public static bool? EnableAppServerPolling
        {
            get
            {
                string retVal = GetPreferenceValue(UserSettingsCacheKeys.EnableAppServerPolling);
                bool? converted = false;
                // The app-wide value applies whenever the stored preference is empty.
                if (string.IsNullOrEmpty(retVal))
                    converted = ConfigCache.GetEnableAppServerPolling(DataConfig.AppId);
                else
                    converted = TypeConvertUtils.ToNullableBool(retVal);

                return converted;
            }
            set
            {
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.EnableAppServerPolling) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.EnableAppServerPolling, outValue);
            }
        }

        /// <summary>
        /// User override with app-wide fallback through ConfigCache.GetShowHistory.
        /// </summary>
        public static bool? ShowHistory
        {
            get
            {
                string retVal = GetPreferenceValue(UserSettingsCacheKeys.ShowHistory);
                bool? converted = false;
                // Same empty-means-inherit rule as the other nullable flags in this file.
                if (string.IsNullOrEmpty(retVal))
                    converted = ConfigCache.GetShowHistory(DataConfig.AppId);
                else
                    converted = TypeConvertUtils.ToNullableBool(retVal);

                return converted;
            }
            set
            {
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.ShowHistory) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.ShowHistory, outValue);
            }
        }

        /// <summary>
        /// AutoLoadScreen user preference to tells avoctools to load screens automatically upon navigation or when a device gets ready
        /// </summary>
        public static bool AutoLoadScreen
        {
            get
            {
                var outPutVal = TypeConvertUtils.ToNullableBool(GetPreferenceValue(UserSettingsCacheKeys.AutoLoadScreen));
                // Gives true only when the conversion gives true; a null or false result,
                // including for a missing preference, gives false.
                return (outPutVal == true) && outPutVal.HasValue;
            }
            set
            {
                // The non-nullable setter always stores "True" or "False", so once set this
                // preference never reads as empty.
                string outValue = value.ToString();
                if (GetPreferenceValue(UserSettingsCacheKeys.AutoLoadScreen) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.AutoLoadScreen, outValue);
            }
        }

        /// <summary>
        /// AutoRefreshNavItemEditor user preference to tells avoctools to refresh screens automatically when a navigator item is selected
        /// </summary>
        public static bool AutoRefreshNavItemEditor
        {
            // Defaults to true when the preference is missing or not a valid boolean string,
            // unlike AutoLoadScreen, which defaults to false.
            get
            {
                var prefValue = GetPreferenceValue(UserSettingsCacheKeys.AutoRefreshNavItemEditor);
                bool retVal;
                // On failure TryParse leaves retVal false, so the default must be set explicitly.
                if (!bool.TryParse(prefValue, out retVal))
                {
                    retVal = true;
                } 
                return retVal;
            }
            set
            {
                string outValue = value.ToString();
                if (GetPreferenceValue(UserSettingsCacheKeys.AutoRefreshNavItemEditor) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.AutoRefreshNavItemEditor, outValue);
            }
        }
        /// <summary>
        /// When item is selected on Navigator, App expands the containing group folder.
        /// </summary>
        public static bool ExpandSelectedItemGroup
        {
            get
            {
                var outPutVal = TypeConvertUtils.ToNullableBool(GetPreferenceValue(UserSettingsCacheKeys.ExpandSelectedItemGroup));
                // A null conversion result reads as false; otherwise Convert.ToBoolean unboxes the
                // stored bool.
                return outPutVal.HasValue ? Convert.ToBoolean(outPutVal) : false;
            }
            set
            {
                // Stored as "True" or "False" and written only when different from the current
                // text.
                string outValue = value.ToString();
                if (GetPreferenceValue(UserSettingsCacheKeys.ExpandSelectedItemGroup) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.ExpandSelectedItemGroup, outValue);
            }
        }

        /// <summary>
        /// Missing or empty preference reads as "left".
        /// </summary>
        public static string ItemNameTypeLocation
        {
            get
            {
                var nameType = GetPreferenceValue(UserSettingsCacheKeys.ItemNameTypeLocation);

                // The default is returned without being written, so the document stays unchanged
                // until the user picks a value.
                if (string.IsNullOrEmpty(nameType))
                    return "left";

                return nameType;
            }
            set
            {
                if (GetPreferenceValue(UserSettingsCacheKeys.ItemNameTypeLocation) != value)
                    SetPreferenceValue(UserSettingsCacheKeys.ItemNameTypeLocation, value);
            }
        }

        /// <summary>
        /// Three-level lookup: the user preference, then the app-wide default history sort order,
        /// then "asc".
        /// </summary>
        public static string HistorySortOrder
        {
            get
            {
                var sortOrder = GetPreferenceValue(UserSettingsCacheKeys.HistorySortOrder);

                if (string.IsNullOrEmpty(sortOrder))
                {
                    // Consulted only when the user has no stored order; the app value is not
                    // copied into the user document.
                    sortOrder = ConfigCache.GetDefaultHistorySortOrder(DataConfig.AppId);
                    if (string.IsNullOrEmpty(sortOrder))
                        return "asc";
                    else
                        return sortOrder;
                }

                return sortOrder;
            }
            set
            {
                if (GetPreferenceValue(UserSettingsCacheKeys.HistorySortOrder) != value)
                    SetPreferenceValue(UserSettingsCacheKeys.HistorySortOrder, value);
            }
        }

        /// <summary>
        /// Missing or empty preference reads as "CursorAtPointer".
        /// </summary>
        public static string InputClickBehavior
        {
            get
            {
                var clickBehavior = GetPreferenceValue(UserSettingsCacheKeys.InputClickBehavior);

                if (string.IsNullOrEmpty(clickBehavior))
                    return "CursorAtPointer";

                return clickBehavior;
            }
            set
            {
                if (GetPreferenceValue(UserSettingsCacheKeys.InputClickBehavior) != value)
                    SetPreferenceValue(UserSettingsCacheKeys.InputClickBehavior, value);
            }
        }

        /// <summary>
        /// No default or app-wide fallback: whatever TypeConvertUtils.ToNullableBool gives for the
        /// stored text, including empty text, is returned.
        /// </summary>
        public static bool? UseItemUoms
        {
            get
            {
                // Setting null stores "", so reads after a null set behave as if nothing was
                // stored.
                return TypeConvertUtils.ToNullableBool(GetPreferenceValue(UserSettingsCacheKeys.UseItemUoms));
            }
            set
            {
                string outValue = string.Empty;

                if (value != null)
                {
                    outValue = value.Value.ToString();
                }
                if (GetPreferenceValue(UserSettingsCacheKeys.UseItemUoms) != outValue)
                    SetPreferenceValue(UserSettingsCacheKeys.UseItemUoms, outValue);
            }
        }

        /// <summary>
        /// Stored as a serialized List&lt;string&gt; element nested inside the ImpersonatedRoles
        /// preference, not as text.
        /// </summary>
        public static List<string> ImpersonatedRoles
        {
            get
            {
                // GetPreferenceNode gives the first child element of the preference, which holds
                // the serialized list.
                var retVal = GetPreferenceNode(UserSettingsCacheKeys.ImpersonatedRoles).Deserialize<List<string>>(null, null);

                // An empty list stands in for a missing or undeserializable value, so callers can
                // iterate without a null check.
                if (retVal == null)
                    retVal = new List<string>();

                return retVal;
            }
            set
            {
                // A null assignment is stored as an empty list, so the preference element is
                // always written.
                var value2 = value;
                if (value2 == null)
                {
                    value2 = new List<string>();
                }

                // SetPreferenceNode replaces any earlier ImpersonatedRoles elements with one
                // wrapper holding this node.
                var node = value2.SerializeToElement();
                SetPreferenceNode(UserSettingsCacheKeys.ImpersonatedRoles, node);
            }
        }

        /// <summary>
        /// Plain text preference with no default; a missing element reads as "".
        /// </summary>
        public static string UomSetName
        {
            get
            {
                return GetPreferenceValue("UomSetName");
            }
            set
            {
                // Writes on every assignment, with no check whether the value changed.
                SetPreferenceValue("UomSetName", value);
            }
        }

        #region Node Centric Get

        /// <summary>
        /// Returns the payload element stored inside a preference, not the preference element
        /// itself. It pairs with SetPreferenceNode, which wraps a node in an element named after
        /// the setting.
        /// </summary>
        public static XElement GetPreferenceNode(string settingName)
        {
            // Path is relative to the root, for example "preferences/hotkeys"; the setting name
            // must be a valid element name since it becomes an XPath step.
            var item = _GetRawNodeCore(_preferencesElementName + "/" + settingName);

            XElement retVal = null;
            if (item != null)
            {
                // Only the first child element is returned; null when the preference is missing or
                // holds no elements.
                retVal = item.Elements().FirstOrDefault();
            }

            return retVal;
        }
        #endregion

        #region Get

        /// <summary>
        /// Text of preferences/&lt;settingName&gt;; "" when the element is missing, empty or no
        /// document is loaded.
        /// </summary>
        public static string GetPreferenceValue(string settingName)
        {
            return _GetRawValueCore(_preferencesElementName + "/" + settingName);
        }

        /// <summary>
        /// With no layout, the graph definition is read directly from the screen element.
        /// </summary>
        public static GraphDefinition GetGraphDefinition(string screenName)
        {
            return _GetGraphDefinition(screenName, null);
        }

        /// <summary>
        /// For the "default" layout, falls back to the "defaultTable" layout's definition when no
        /// "default" one is stored. Any other layout name is read as is and may give null.
        /// </summary>
        public static GraphDefinition GetGraphDefinition(string screenName, string layoutName)
        {
            GraphDefinition retVal = null;

            // Only the exact string "default" triggers the fallback; a null layout name reads
            // directly from the screen element.
            if (layoutName == "default")
            {
                retVal = _GetGraphDefinition(screenName, layoutName);
                if (retVal == null)
                {
                    // Fallback for screens whose graph was saved under "defaultTable".
                    GraphDefinition defualtTableGD = _GetGraphDefinition(screenName, "defaultTable");
                    if (defualtTableGD != null)
                    {
                        retVal = defualtTableGD;//String promotion would not be cool in this instance
                        retVal.SerializeToString();
                    }
                }
            }
            else
            {
                retVal = _GetGraphDefinition(screenName, layoutName);
            }

            return retVal;
        }

        /// <summary>
        /// Gets graph definition collection for a given screen name.
        /// </summary>
        /// <param name="screenName">The screen name.</param>
        /// <param name="screenConfigId">The screen config id</param>
        /// <param name="layoutName">The layout name</param>
        /// <returns></returns>
        public static List<GraphDefinition> GetGraphDefinitions(string screenName, string screenConfigId, string layoutName)
        {
            return _GetGraphDefinitions(screenName, screenConfigId, layoutName);
        }

        /// <summary>
        /// Same as the three-argument overload but reads graph definitions stored directly under
        /// the screen element.
        /// </summary>
        public static List<GraphDefinition> GetGraphDefinitions(string screenName, string screenConfigId)
        {
            return _GetGraphDefinitions(screenName, screenConfigId, null);
        }

        /// <summary>
        /// Collects every GraphDefinition element in the chosen layout whose SceenConfigId
        /// attribute equals screenConfigId and marks each enabled. When none match and no config id
        /// is given, the layout's first GraphDefinition is returned, flagged as the user default.
        /// </summary>
        private static List<GraphDefinition> _GetGraphDefinitions(string screenName, string screenConfigId, string layoutName)
        {
            var retVal = new List<GraphDefinition>();

            // Looked up before the read lock is taken; the lookup below runs under the lock.
            var screenNode = GetScreenNode(screenName);

            using (new ReaderLock(_lock))
            {
                if (screenNode != null)
                {
                    var layoutNode = screenNode;

                    // Names are put inside single quotes in the XPath, so a layout name containing
                    // an apostrophe cannot be matched.
                    if (!string.IsNullOrEmpty(layoutName))
                        layoutNode = screenNode.XPathSelectElement("Layout[@Id='" + layoutName + "']");

                    if (layoutNode != null)
                    {
                        // The attribute is spelled "SceenConfigId", matching what
                        // _SetGraphDefinition writes; both must change together. A null or empty
                        // id matches only elements whose attribute is present and empty.
                        foreach (var item in layoutNode.XPathSelectElements("GraphDefinition[@SceenConfigId='" + screenConfigId + "']"))
                        {
                            var itemGD = item.Deserialize<GraphDefinition>();
                            if (itemGD != null)
                            {
                                itemGD.IsEnabled = true;
                                retVal.Add(itemGD);
                            }
                        }

                        // The fallback applies only to a null or empty screenConfigId; a non-empty
                        // id with no matches gives an empty list.
                        if (retVal.Count == 0 && string.IsNullOrEmpty(screenConfigId))
                        {
                            var graph = _GetGraphDefinition(screenName, layoutName);
                            if (graph != null)
                            {
                                graph.IsEnabled = true;
                                graph.IsUserDefault = true;
                                retVal.Add(graph);
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        private static GraphDefinition _GetGraphDefinition(string screenName, string layoutName)
        {
            GraphDefinition retVal = null;

            var screenNode = _GetScreenNode(screenName);
            if (screenNode != null)
            {
                var layoutNode = screenNode;

                // A null or empty layout means the GraphDefinition sits directly under the screen
                // element.
                if (!String.IsNullOrEmpty(layoutName))
                    layoutNode = screenNode.XPathSelectElement("Layout[@Id='" + layoutName + "']");

                if (layoutNode != null)
                {
                    // Only the first direct child named GraphDefinition is read; any others in the
                    // layout are ignored here.
                    retVal = layoutNode.Element(nameof(GraphDefinition)).Deserialize<GraphDefinition>();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Stores a serialized graph definition for a screen, layout and screen config id,
        /// replacing one with the same Id.
        /// </summary>
        public static void SetGraphDefinition(string screenName, string screenConfigId, string layoutName, string serializedGraphDefinition)
        {
            _SetGraphDefinition(screenName, screenConfigId, layoutName, serializedGraphDefinition);
        }

        /// <summary>
        /// Makes sure the screen element exists, parses the XML, then under the write lock finds or
        /// creates the layout, removes stale entries and appends the new definition stamped with
        /// the config id.
        /// </summary>
        private static void _SetGraphDefinition(string screenName, string screenConfigId, string layoutName, string serializedGraphDefinition)
        {
            var screenNode = GetScreenNode(screenName);

            // A missing screen is created as a side effect of writing an "Exists" setting of
            // "True", which builds screens/screen[@id] through _SetNodeValue.
            if (screenNode == null)
            {
                SetScreenValue(screenName, "Exists", Boolean.TrueString);
                screenNode = GetScreenNode(screenName);
            }

            // Guards against the creation above not taking effect, for example when no document is
            // loaded.
            if (screenNode == null)
                throw new VmLogicalException("screenNode should not be null.");

            XElement graphDefinition = null;
            // A null or empty payload leaves the document untouched, apart from the screen element
            // created above.
            if (!string.IsNullOrEmpty(serializedGraphDefinition))
            {
                // Parsed before the lock is taken; malformed XML throws here and nothing is
                // changed.
                graphDefinition = XElement.Parse(serializedGraphDefinition);

                if (graphDefinition != null)
                {
                    using (new WriterLock(_lock))
                    {
                        var layoutNode = screenNode;

                        // A named layout is created on first use as <Layout Id="name"> under the
                        // screen.
                        if (!String.IsNullOrEmpty(layoutName))
                        {
                            layoutNode = screenNode.XPathSelectElement("Layout[@Id='" + layoutName + "']");
                            if (layoutNode == null)
                            {
                                layoutNode = new XElement("Layout");
                                layoutNode.SetAttributeValue("Id", layoutName);
                                screenNode.Add(layoutNode);
                            }
                        }

                        // Drops one GraphDefinition whose Id is empty (the first one in document
                        // order) before the new one is added.
                        var oldDefaultDefs = layoutNode.XPathSelectElement("GraphDefinition[@Id='']");
                        if (oldDefaultDefs != null)
                        {
                            oldDefaultDefs.Remove();
                        }

                        // Id of the incoming definition; used to find and replace an existing
                        // definition with the same Id.
                        var id = graphDefinition.SafeAttr("Id");

                        // The search descends through nested elements, so with no layout it also
                        // reaches GraphDefinition elements inside Layout children; only the first
                        // match is removed.
                        XElement subElement = EnumXelements(layoutNode, typeof(GraphDefinition).Name, x => x.SafeAttr("Id") == id);
                        if (subElement != null)
                        {
                            subElement.Remove();
                        }

                        // Stamps the config id that _GetGraphDefinitions filters on, using the
                        // same attribute spelling.
                        graphDefinition.SetAttributeValue("SceenConfigId", screenConfigId);
                        layoutNode.Add(graphDefinition);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search below root for the first element whose serialized form starts with
        /// "&lt;" plus elementType and that passes the test. An element of that type that fails the
        /// test is skipped together with its children; other elements are searched recursively.
        /// Returns null when nothing matches.
        /// </summary>
        private static XElement EnumXelements(XElement root, string elementType, Func<XElement, bool> test)
        {
            foreach (XElement elem in root.Elements())
            {
                // The type test compares the start of the element's markup, so any element whose
                // name starts with elementType also counts as a match.
                if (elem.ToString().StartsWith("<" + elementType))
                {
                    if (!test(elem))
                        continue;
                    else
                        return elem;
                }

                // Descends into elements that are not of the searched type before moving on to the
                // next sibling.
                XElement result = EnumXelements(elem, elementType, test);
                if (result != null)
                    return result;
            }

            return null;
        }
        /// <summary>
        /// Removes every GraphDefinition with the given Id from the chosen layout, or from the
        /// screen element and its nested elements when no layout is given. A missing named layout
        /// means nothing is removed.
        /// </summary>
        private static void _DeleteGraphDefinition(string screenName, string layoutName, string id)
        {
            var screenNode = GetScreenNode(screenName);

            // As when saving, a missing screen element is created first by writing the "Exists"
            // setting.
            if (screenNode == null)
            {
                SetScreenValue(screenName, "Exists", Boolean.TrueString);
                screenNode = GetScreenNode(screenName);
            }

            if (screenNode == null)
                throw new VmLogicalException("screenNode should not be null.");

            using (new WriterLock(_lock))
            {
                var layoutNode = screenNode;

                if (!String.IsNullOrEmpty(layoutName))
                    layoutNode = screenNode.XPathSelectElement("Layout[@Id='" + layoutName + "']");

                // When the named layout does not exist, nothing is normalized or removed.
                if (layoutNode != null)
                {
                    // all default must be set to default, as they were undocumented in prior versions and set to empty string
                    var defaultGds = layoutNode.XPathSelectElements("GraphDefinition").Where(element => element.SafeAttr("Id") == null);

                    foreach (var graphDef in defaultGds)
                    {
                        graphDef.Add(new XAttribute("Id", string.Empty));
                    }

                    // Each pass restarts the search and removes one match, so the loop ends once
                    // no element with this Id remains.
                    while (true)
                    {
                        // After the normalization above, passing an empty id removes the
                        // definitions that had no Id.
                        var subElement = EnumXelements(layoutNode, typeof(GraphDefinition).Name, x => x.SafeAttr("Id") == id);
                        if (subElement == null)
                            break;

                        subElement.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes from a named layout of the screen.
        /// </summary>
        public static void DeleteGraphDefinition(string screenName, string layoutName, string id)
        {
            _DeleteGraphDefinition(screenName, layoutName, id);
        }

        /// <summary>
        /// Deletes starting at the screen element itself, which with the recursive search also
        /// reaches definitions inside its Layout elements.
        /// </summary>
        public static void DeleteGraphDefinition(string screenName, string id)
        {
            _DeleteGraphDefinition(screenName, null, id);
        }

        #endregion

        #region Screens SubTree
        /// <summary>
        /// Text of a named setting inside the screen's element, or null when the screen or setting
        /// is missing.
        /// </summary>
        public static string GetScreenValue(string screenName, string settingName)
        {
            return _GetNodeValue(_screenElement, screenName, settingName);
        }

        /// <summary>
        /// Shared reader for screens and navigators: locate the keyed node, then read one child
        /// setting from it.
        /// </summary>
        private static string _GetNodeValue(string nodeType, string nodeName, string settingName)
        {
            string result = null;

            var node = _GetNode(nodeType, nodeName);

            // A missing node or an empty setting name gives null rather than "", unlike the
            // preference readers.
            if (node != null && !string.IsNullOrEmpty(settingName))
            {
                // Reads the setting with a null default, so a missing child element also gives
                // null.
                result = node.SafeSelectSingle(settingName, null);
            }

            return result;
        }

        /// <summary>
        /// Returns the live element for a screen; changes made to it go straight into the shared
        /// document.
        /// </summary>
        public static XElement GetScreenNode(string screenName)
        {
            return _GetScreenNode(screenName);
        }

        private static XElement _GetScreenNode(string screenName)
        {
            return _GetNode(_screenElement, screenName);
        }

        private static XElement _GetNode(string nodeType, string nodeName)
        {
            XElement result = null;

            if (!String.IsNullOrEmpty(nodeName))
            {
                string nodeCollectionName = _GetNodeCollectionName(nodeType);
                // The name is embedded in single quotes, so it must not contain an apostrophe.
                result = _GetRawNodeCore(nodeCollectionName + "/" + nodeType + "[@id='" + nodeName + "']");

                // The element-name fallback applies only to screens; navigators and outbox types
                // are found by id alone.
                if (result == null && nodeType.Equals(_screenElement))
                {
                    // If no screen by the window name, try to find by screeName
                    result = _GetRawNodeCore(nodeCollectionName + "/" + nodeName);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps an entry element name to its container: screen to screens, navigator to navigators,
        /// type to outboxtables; any other name gives null.
        /// </summary>
        private static string _GetNodeCollectionName(string nodeType)
        {
            string retVal = null;
            switch (nodeType)
            {
                case _screenElement:
                    retVal = _screensElementName;
                    break;
                case _navigatorElement:
                    retVal = _navigatorsElementName;
                    break;
                // The outbox entry element name is "type".
                case _outboxTableElement:
                    retVal = _outboxTablesElementName;
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Creates the screen element and its screens container when missing, then sets the named
        /// child element's text.
        /// </summary>
        public static void SetScreenValue(string screenName, string settingName, string newValue)
        {
            _SetNodeValue(_screenElement, screenName, settingName, newValue);
        }

        /// <summary>
        /// Removes one setting element from a screen or navigator node; a missing node is a no-op.
        /// </summary>
        private static void _ClearNodeValue(string nodeType, string nodeName, string settingName)
        {
            var node = _GetNode(nodeType, nodeName);
            if (node != null)
            {
                try
                {
                    // SetElementValue with a null value removes the child element instead of
                    // leaving it empty.
                    using (new WriterLock(_lock))
                        node.SetElementValue(settingName, null);
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("Failed to clear {0} setting : {1} : {2}", nodeType, nodeName, settingName), e);
                }
            }
        }

        /// <summary>
        /// Ensures the keyed node exists, creating the container and the node with an id attribute
        /// if needed, then sets the named child element. A node type with no known container
        /// throws.
        /// </summary>
        private static void _SetNodeValue(string nodeType, string nodeName, string settingName, string newValue)
        {
            var node = _GetNode(nodeType, nodeName);

            /*
             * If the node does not exist, lets create all the needy parents. We don't have to worry about the children so no need for a recursive 
             * logic to create intermediate nodes  
             * 
             */
            if (node == null)
            {
                // Only screens, navigators and outbox types can be created; others reach the
                // exception below.
                string nodeCollectionName = _GetNodeCollectionName(nodeType);
                if (!string.IsNullOrEmpty(nodeCollectionName))
                {
                    // The container is created under the root when the document lacks it, for
                    // example in a document parsed from older XML.
                    var parentNode = _GetRawNodeCore(nodeCollectionName);
                    if (parentNode == null)
                    {
                        using (new WriterLock(_lock))
                        {
                            parentNode = new XElement(nodeCollectionName);
                            _internalConfig.Add(parentNode);
                        }
                    }

                    if (parentNode != null)
                    {
                        try
                        {
                            using (new WriterLock(_lock))
                            {
                                // New entries carry their name in an "id" attribute, the form
                                // _GetNode looks up first.
                                node = new XElement(nodeType);
                                node.SetAttributeValue("id", nodeName);
                                parentNode.Add(node);
                            }
                        }
                        catch (Exception e)
                        {
                            throw new Exception(string.Format("Failed to create node for {0} : {1}", nodeType, nodeName), e);
                        }
                    }
                }
                else
                {
                    throw new Exception(string.Format("Failed to create node for {0} : {1}", nodeType, nodeName));
                }
            }
            // Reached for both found and newly created nodes; a null value removes the setting
            // element rather than storing it.
            if (node != null)
            {
                try
                {
                    // SetElementValue creates the child on first write and replaces its text
                    // afterwards.
                    using (new WriterLock(_lock))
                        node.SetElementValue(settingName, newValue);
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("Failed to create {0} setting : {1} : {2}", nodeType, nodeName, settingName), e);
                }
            }
        }
        #endregion

        #region Clear Methods
        /// <summary>
        /// Removes every child of preferences but keeps the container, so later SetPreferenceValue
        /// calls still work. Node-valued preferences such as hotkeys, favorites and change-interval
        /// settings are removed too.
        /// </summary>
        public static void ClearAllPreferences()
        {
            var node = _GetRawNodeCore(_preferencesElementName);
            using (new WriterLock(_lock))
            {
                if (node != null)
                {
                    // A missing preferences container is left missing.
                    node.RemoveNodes();
                }
            }
        }

        /// <summary>
        /// Removes all screen entries, including their graph definitions and pinned columns,
        /// keeping the screens container.
        /// </summary>
        public static void ClearAllScreenPreferences()
        {
            var node = _GetRawNodeCore(_screensElementName);
            using (new WriterLock(_lock))
            {
                if (node != null)
                {
                    node.RemoveNodes();
                }
            }
        }

        /// <summary>
        /// Removes all navigator entries and their grid configs, keeping the navigators container.
        /// </summary>
        public static void ClearAllNavigatorPreferences()
        {
            var node = _GetRawNodeCore(_navigatorsElementName);
            using (new WriterLock(_lock))
            {
                if (node != null)
                {
                    node.RemoveNodes();
                }
            }
        }

        /// <summary>
        /// Removes every recorded outbox table type, keeping the outboxtables container.
        /// </summary>
        public static void ClearAllOutBoxTablesPreferences()
        {
            var node = _GetRawNodeCore(_outboxTablesElementName);
            using (new WriterLock(_lock))
            {
                if (node != null)
                {
                    node.RemoveNodes();
                }
            }
        }

        /// <summary>
        /// Empties all four containers one after another; each takes the write lock separately.
        /// </summary>
        public static void ClearAll()
        {
            ClearAllPreferences();
            ClearAllScreenPreferences();
            ClearAllNavigatorPreferences();
            ClearAllOutBoxTablesPreferences();
        }

        #endregion

        #region Set

        /// <summary>
        /// Replaces every preference element named settingName with one new wrapper holding the
        /// given node. Creates the preferences container when missing; does nothing when no
        /// document is loaded.
        /// </summary>
        public static void SetPreferenceNode(string settingName, XElement node)
        {
            // Looked up outside the lock; creation and replacement happen under the write lock
            // below.
            var parentNode = _GetRawNodeCore(_preferencesElementName);

            try
            {
                using (new WriterLock(_lock))
                {
                    // Only creates the container when a document is assigned, so an unloaded
                    // document makes this call write nothing.
                    if (parentNode == null && _internalConfig != null)
                    {
                        parentNode = new XElement(_preferencesElementName);
                        _internalConfig.Add(parentNode);
                    }

                    if (parentNode != null)
                    {
                        XElement currentNode;

                        // ToList copies the matches before removal, since removing while
                        // enumerating the live sequence would change it mid-loop.
                        foreach (var item in parentNode.Elements(settingName).ToList())
                        {
                            item.Remove();
                        }

                        // Wrapper named after the setting; GetPreferenceNode later returns its
                        // first child, the node passed in here.
                        currentNode = new XElement(settingName);
                        currentNode.Add(node);

                        parentNode.Add(currentNode);
                    }

                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Failed to create screen setting : {0}", settingName), e);
            }
        }

        /// <summary>
        /// Sets the text of preferences/&lt;settingName&gt;, creating the element when missing; a
        /// null value removes it. Nothing happens when the preferences container or the document is
        /// missing.
        /// </summary>
        public static void SetPreferenceValue(string settingName, string newValue)
        {
            var node = _GetRawNodeCore(_preferencesElementName);
            // Unlike SetPreferenceNode, this method does not create a missing preferences
            // container.
            if (node != null)
            {
                try
                {
                    // Write lock covers only the update itself; the container lookup above runs
                    // without it.
                    using (new WriterLock(_lock))
                        node.SetElementValue(settingName, newValue);
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("Failed to create screen setting : {0}", settingName), e);
                }
            }
        }
        #endregion

        #region Time Window
        /// <summary>
        /// Start date chosen from DefaultDateMethod; an empty or unrecognized method gives today's
        /// date.
        /// </summary>
        public static DateTime DefaultDate
        {
            get
            {
                switch (DefaultDateMethod)
                {
                    // For example, any time on a given day gives midnight of the previous day.
                    case "YESTERDAY":
                        return DateTime.Now.Date.AddDays(-1);

                    // Gives the day before the date BeginningOfMonth returns for the current
                    // moment.
                    case "ENDOFLASTMONTH":
                        return DateUtils.BeginningOfMonth(DateTime.Now).AddDays(-1);

                    // Uses the last stored date when it parses; otherwise today's date.
                    case "LASTDATEENTERED":
                        return LastEnteredDate.HasValue ? LastEnteredDate.Value : DateTime.Today;

                    // Falls through to the TODAY case, so any other text gives today's date at
                    // midnight.
                    default: // Today (default)
                    case "TODAY":
                        return DateTime.Now.Date;
                }
            }
        }

        /// <summary>
        /// Raw method name that DefaultDate switches on; compared case-sensitively there, so only
        /// upper-case names match.
        /// </summary>
        public static string DefaultDateMethod
        {
            get
            {
                return GetPreferenceValue("DefaultDateMethod");
            }
            set
            {
                // Null is stored as "", which matches what a missing element reads as, so no write
                // happens.
                var outVal = value ?? string.Empty;
                if (GetPreferenceValue("DefaultDateMethod") != outVal)
                    SetPreferenceValue("DefaultDateMethod", outVal);
            }
        }

        /// <summary>
        /// Stored as text in the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, which carries no offset
        /// or time zone.
        /// </summary>
        public static DateTime? LastEnteredDate
        {
            get
            {
                var sLastEnteredDate = GetPreferenceValue("LastEnteredDate");

                DateTime d;
                // A new DateTimeFormatInfo is culture-independent, so parsing does not depend on
                // the user's locale.
                var provider = new DateTimeFormatInfo();
                // Only an exact "s" match parses; an empty or differently formatted value gives
                // null.
                if (DateTime.TryParseExact(sLastEnteredDate, "s", provider, DateTimeStyles.None, out d))
                    return d;

                return null;
            }
            set
            {
                string dateString = String.Empty;
                if (value.HasValue)
                {
                    // Null is stored as "", which the getter reads back as null.
                    dateString = value.Value.ToString("s");
                }
                if (GetPreferenceValue("LastEnteredDate") != dateString)
                    SetPreferenceValue("LastEnteredDate", dateString);
            }
        }

        /// <summary>
        /// An unparsable value falls back to one month; a parsed negative is returned as is.
        /// </summary>
        public static int HistoryMonths
        {
            // For example "3" gives 3 and "abc" gives 1.
            get
            {
                int months = 1;
                if (Int32.TryParse(GetPreferenceValue("HistoryMonths"), out months))
                    return months;

                // TryParse sets months to zero on failure, so the one-month default is restored
                // here.
                months = 1;
                return Math.Abs(months);
            }
            set
            {
                SetPreferenceValue("HistoryMonths", value.ToString());
            }
        }

        /// <summary>
        /// A missing or unparsable value falls back to true.
        /// </summary>
        public static bool HistoryToEndOfMonth
        {
            // Stored as "True" or "False"; the setter writes on every assignment.
            get
            {
                bool result = true;
                if (!Boolean.TryParse(GetPreferenceValue("HistoryToEndOfMonth"), out result))
                    result = true;
                return result;
            }
            set
            {
                SetPreferenceValue("HistoryToEndOfMonth", value.ToString());
            }
        }

        /// <summary>
        /// Computes a history start date from a given setting; a null setting throws.
        /// </summary>
        public static DateTime GetHistoryStartDateTime(DateTime currDate, ChangeIntervalSetting setting)
        {
            return _GetHistoryStartDateTime(currDate, setting);
        }

        /// <summary>
        /// Prefers the user's stored ChangeIntervalSetting for this interval and falls back to the
        /// built-in default setting.
        /// </summary>
        public static DateTime GetHistoryStartDateTime(DateTime currDate, string changeInterval)
        {
            // Returns null when the user has not saved an override for this interval.
            ChangeIntervalSetting setting = GetChangeIntervalSetting(changeInterval);
            if (setting == null)
            {
                // Built-in fallback; if it is also null, the core method throws the "Date Ranges
                // have not been defined" error.
                setting = ChangeIntervalSettingDefault.GetSetting(changeInterval);
            }

            return _GetHistoryStartDateTime(currDate, setting);
        }

        /// <summary>
        /// Shifts currDate by StartOffset in the interval's unit, then snaps back to the start of
        /// that unit. For example, WEEK with offset -2 moves back 14 days and then to the beginning
        /// of that week.
        /// </summary>
        private static DateTime _GetHistoryStartDateTime(DateTime currDate, ChangeIntervalSetting setting)
        {
            DateTime startDate = currDate;
            if (setting != null)
            {
                switch (setting.StartInterval)
                {
                    // FIXED, EVENT, DAY and HOUR all treat the offset as days and snap to
                    // midnight; an offset of -1 gives the start of the previous day.
                    case "FIXED":
                    case "EVENT":
                    case "DAY":
                    case "HOUR":
                        startDate = startDate.AddDays(Convert.ToDouble(setting.StartOffset));
                        startDate = DateUtils.BeginningOfDay(startDate);
                        break;
                    // The offset counts weeks, so it is multiplied by 7 before adding days.
                    case "WEEK":
                        startDate = startDate.AddDays(Convert.ToDouble(setting.StartOffset * 7));
                        startDate = DateUtils.BeginningOfWeek(startDate);
                        break;
                    // MONTH with offset -3 moves back three months, then to the first of that
                    // month.
                    case "MONTH":
                        startDate = startDate.AddMonths(Convert.ToInt32(setting.StartOffset));
                        startDate = DateUtils.BeginningOfMonth(startDate);
                        break;
                    // The offset here is in months, not quarters: -3 moves back three months, then
                    // snaps to the start of that quarter.
                    case "QUARTER":
                        startDate = startDate.AddMonths(Convert.ToInt32(setting.StartOffset));
                        startDate = DateUtils.BeginningOfQuarter(startDate);
                        break;
                    // Offset in years, then snaps to the start of that year.
                    case "YEAR":
                        startDate = startDate.AddYears(Convert.ToInt32(setting.StartOffset));
                        startDate = DateUtils.BeginningOfYear(startDate);
                        break;
                    // Any interval name not listed above throws instead of returning currDate
                    // unchanged.
                    default:
                        throw new Exception(string.Format("User Settings: Unhandled Change Interval detected."));
                }
            }
            else
            {
                throw new Exception("User Settings: Date Ranges have not been defined. Select Tools -> Options -> Date Ranges to set them.");
            }

            return startDate;
        }

        /// <summary>
        /// Saves or replaces the user override for one change interval, keyed by its ChangeInterval
        /// attribute; a null setting is ignored.
        /// </summary>
        public static void SetChangeIntervalSetting(ChangeIntervalSetting setting)
        {
            if (setting != null)
            {
                // Creates the ChangeIntervalSettings container on first save.
                XElement changeIntervalSettingsNode = _GetChangeIntervalSettingsNode(true);

                if (changeIntervalSettingsNode != null)
                {
                    XElement settingNode = null;

                    XElement newNode = setting.SerializeToElement();

                    // The existing entry is found under a read lock; the swap happens under a
                    // separate write lock afterwards.
                    using (new ReaderLock(_lock))
                    {
                        settingNode = changeIntervalSettingsNode.XPathSelectElement("ChangeIntervalSetting[@ChangeInterval='" + setting.ChangeInterval + "']");
                    }

                    // Remove then add, so at most one saved entry exists per interval through this
                    // method.
                    using (new WriterLock(_lock))
                    {
                        if (settingNode != null)
                            settingNode.Remove();

                        if (newNode != null)
                            changeIntervalSettingsNode.Add(newNode);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the user's saved override for an interval, or null when none is stored or the
        /// container is missing.
        /// </summary>
        public static ChangeIntervalSetting GetChangeIntervalSetting(string changeInterval)
        {
            ChangeIntervalSetting setting = null;

            // Passing false means reading never adds an empty container to the document.
            var changeIntervalSettingsNode = _GetChangeIntervalSettingsNode(false);

            if (changeIntervalSettingsNode != null)
            {
                var settingNode = changeIntervalSettingsNode.XPathSelectElement("ChangeIntervalSetting[@ChangeInterval='" + changeInterval + "']");

                if (settingNode != null)
                {
                    // Uses the shared serializer cache created in the static constructor.
                    using (new ReaderLock(_lock))
                    {
                        setting = settingNode.Deserialize<ChangeIntervalSetting>(null, _serializerCache);
                    }
                }
            }

            return setting;
        }

        /// <summary>
        /// Returns the live ChangeIntervalSettings element, creating and storing it when asked. It
        /// ends up nested as preferences/ChangeIntervalSettings/ChangeIntervalSettings because
        /// SetPreferenceNode wraps the node in an element named after the setting.
        /// </summary>
        private static XElement _GetChangeIntervalSettingsNode(bool doCreateIfMissing)
        {
            XElement result = null;

            // GetPreferenceNode gives the inner element, so entries are added and searched there.
            result = GetPreferenceNode("ChangeIntervalSettings");

            if ((result == null) && doCreateIfMissing)
            {
                // This new element has no parent yet, so SetPreferenceNode attaches it as is and
                // the caller gets the live node.
                result = new XElement("ChangeIntervalSettings");
                SetPreferenceNode("ChangeIntervalSettings", result);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Replaces the whole settings tree; earlier nodes returned by GetScreenNode or
        /// GetPreferenceNode no longer belong to the current document.
        /// </summary>
        public static void SetConfigDoc(string xml)
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    // Null or empty XML starts a fresh document with all four containers, named
                    // after the current principal id.
                    if (string.IsNullOrEmpty(xml))
                    {
                        _internalConfig = new XElement(_rootElementName,
                                            new XAttribute("name", Principal.CurrentId),
                                            new XElement(_preferencesElementName),
                                            new XElement(_screensElementName),
                                            new XElement(_navigatorsElementName),
                                            new XElement(_outboxTablesElementName)
                                        );
                    }
                    else
                    {
                        // The parsed root is used as is; containers missing from it are created
                        // later on first write where the code supports that.
                        _internalConfig = XElement.Parse(xml);
                    }
                }
            }
            catch (Exception e)
            {
                // Parse failures are wrapped; the previous document stays in place since the
                // assignment never ran.
                throw new Exception("Invalid user config", e);
            }
        }

        /// <summary>
        /// Returns True if the config has been assigned, otherwise false.
        /// </summary>
        public static bool IsConfigDocAssigned
        {
            get
            {
                return (_internalConfig != null);
            }
        }

        /// <summary>
        /// Returns the current tree as XML text for saving; with no document loaded the null
        /// reference error is rethrown.
        /// </summary>
        public static string GetConfigXml()
        {
            string retVal = "";

            try
            {
                // XElement.ToString gives indented XML without an XML declaration.
                using (new ReaderLock(_lock))
                    retVal = _internalConfig.ToString();
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// Defaults to not preserving whitespace when deserializing.
        /// </summary>
        private static GridStyleOptions GetGridStyleOptions(string nodeType, string nodeName, string configType)
        {
            return GetGridStyleOptions(nodeType, nodeName, configType, false);
        }

        /// <summary>
        /// Reads a GridStyleOptions stored as serialized XML text inside a screen or navigator
        /// setting; empty names or no stored text give null.
        /// </summary>
        private static GridStyleOptions GetGridStyleOptions(string nodeType, string nodeName, string configType, bool preserveWhitespace)
        {
            GridStyleOptions retVal = null;
            if (!string.IsNullOrEmpty(nodeName) && !string.IsNullOrEmpty(configType))
            {
                var value = _GetNodeValue(nodeType, nodeName, configType);

                if (!string.IsNullOrEmpty(value))
                {
                    // The stored value is XML held as text, so it is deserialized from a string
                    // rather than from a child element.
                    retVal = value.Deserialize<GridStyleOptions>(preserveWhitespace);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Serializes the options to a string and stores it as the setting's text, creating the
        /// keyed node if needed. Null options or empty names do nothing.
        /// </summary>
        private static void SetGridStyleOptions(string nodeType, string nodeName, string configType, GridStyleOptions gso)
        {
            if (!string.IsNullOrEmpty(nodeName) && !string.IsNullOrEmpty(configType) && gso != null)
            {
                // Stored as text, so the markup is escaped inside the setting element rather than
                // nested as elements.
                var gsoValue = gso.SerializeToString();
                _SetNodeValue(nodeType, nodeName, configType, gsoValue);
            }
        }

        /// <summary>
        /// Removes the stored options element; empty names or a missing node do nothing.
        /// </summary>
        private static void ClearGridStyleOptions(string nodeType, string nodeName, string configType)
        {
            if (!string.IsNullOrEmpty(nodeName) && !string.IsNullOrEmpty(configType))
            {
                _ClearNodeValue(nodeType, nodeName, configType);
            }
        }

        /// <summary>
        /// History grid layout stored per screen under the HistoryConfig setting.
        /// </summary>
        public static GridStyleOptions GetHistoryConfig(string screenName)
        {
            return GetGridStyleOptions(_screenElement, screenName, UserSettingsCacheKeys.HistoryConfig);
        }

        public static void SetHistoryConfig(string screenName, GridStyleOptions gso)
        {
            SetGridStyleOptions(_screenElement, screenName, UserSettingsCacheKeys.HistoryConfig, gso);
        }

        public static void ClearHistoryConfig(string screenName)
        {
            ClearGridStyleOptions(_screenElement, screenName, UserSettingsCacheKeys.HistoryConfig);
        }

        /// <summary>
        /// Grid layout stored per navigator under the NavConfig setting, in the navigators
        /// container.
        /// </summary>
        public static GridStyleOptions GetNavConfig(string navigatorName)
        {
            return GetGridStyleOptions(_navigatorElement, navigatorName, UserSettingsCacheKeys.NavConfig);
        }

        public static void SetNavConfig(string navigatorName, GridStyleOptions navConfig)
        {
            SetGridStyleOptions(_navigatorElement, navigatorName, UserSettingsCacheKeys.NavConfig, navConfig);
        }

        public static void ClearNavConfig(string navigatorName)
        {
            ClearGridStyleOptions(_navigatorElement, navigatorName, UserSettingsCacheKeys.NavConfig);
        }

        /// <summary>
        /// Pinned columns are kept on a screen entry named "&lt;screen&gt;.&lt;layout&gt;", for
        /// example "Main.default", as a "|"-joined string. For the "default" layout, an empty value
        /// falls back to "&lt;screen&gt;.defaultTable" and copies what it finds under "default".
        /// </summary>
        public static List<string> GetPinnedColumns(string screenName, string layoutName)
        {
            // With no layout the plain screen name is the key.
            var pinnedColumnsString = GetScreenValue(screenName + (string.IsNullOrEmpty(layoutName) ? "" : "." + layoutName), UserSettingsCacheKeys.PinnedColumnList);
            bool isDefaultTable = false;
            // Only the "default" layout has the defaultTable fallback, and only when it has no
            // pinned columns of its own.
            if (layoutName == "default" && string.IsNullOrEmpty(pinnedColumnsString))
            {
                var result = GetScreenValue(screenName + ".defaultTable", UserSettingsCacheKeys.PinnedColumnList);
                if (!string.IsNullOrEmpty(result))
                {
                    pinnedColumnsString = result;
                    isDefaultTable = true;
                }
            }

            var retVal = new List<string>();

            if (!string.IsNullOrEmpty(pinnedColumnsString))
            {
                // "A|B" gives ["A", "B"]; an empty stored string gives an empty list rather than
                // [""].
                retVal.AddRange(pinnedColumnsString.Split("|".ToCharArray()));
            }

            // Copies the fallback columns to the "default" entry, so later reads find them there
            // directly.
            if (isDefaultTable)
                SetPinnedColumns(screenName, layoutName, retVal);

            return retVal;
        }

        /// <summary>
        /// Joins the columns with "|" and stores them on the "&lt;screen&gt;.&lt;layout&gt;" entry,
        /// creating it when missing. Null or empty input stores "", which reads back as an empty
        /// list.
        /// </summary>
        public static void SetPinnedColumns(string screenName, string layoutName, List<string> pinnedColumns)
        {
            var outString = String.Empty;

            // Column names should not contain "|", since GetPinnedColumns splits on it.
            if (pinnedColumns != null && pinnedColumns.Count > 0)
            {
                outString = String.Join("|", pinnedColumns.ToArray());
            }

            SetScreenValue(screenName + (string.IsNullOrEmpty(layoutName) ? "" : "." + layoutName), UserSettingsCacheKeys.PinnedColumnList, outString);
        }

        /// <summary>
        /// Rewrites the whole treeFavorites preference: the given favorites for appName plus all
        /// stored favorites of other apps. The caller's list is extended in place with those
        /// entries. Each entry becomes a node element whose text is ItemId.
        /// </summary>
        public static void SetTreeFavorites(List<FavoriteTreeNode> favorites, string appName)
        {
            // All stored favorites, unfiltered, since no app name is passed.
            var existingFavs = GetFavoritesTree();

            //Do not remove database items from favorites
            favorites.AddRange(existingFavs.Where(node => node.AppName != appName));

            // XAttribute rejects null values, so ParentId, Text, Type and AppName must be non-null
            // for every entry.
            var itemElements = favorites.Select(
                item =>
                    new XElement("node", item.ItemId, new XAttribute("SortOrder", item.OrderId), new XAttribute("ParentId", item.ParentId),
                            new XAttribute("Text", item.Text), new XAttribute("Type", item.Type), new XAttribute("IsCustomFolder", item.IsCustomFolder),
                            new XAttribute("AppName", item.AppName)));

            // The list of nodes goes inside a treeFavs element, which SetPreferenceNode then wraps
            // in a treeFavorites element.
            var root = new XElement("treeFavs", itemElements);

            // Replaces the previous treeFavorites content, including any written by the id-only
            // overload.
            SetPreferenceNode("treeFavorites", root);
        }

        /// <summary>
        /// Reads every node element of the stored favorites and returns them ordered by SortOrder,
        /// optionally only those of one app. No stored favorites gives an empty list.
        /// </summary>
        public static List<FavoriteTreeNode> GetFavoritesTree(string appName = null)
        {
            List<FavoriteTreeNode> retVal = new List<FavoriteTreeNode>();

            var screenNode = GetPreferenceNode("treeFavorites");

            if (screenNode != null)
            {
                var tempVal = new List<FavoriteTreeNode>();

                // Descendants finds node elements at any depth below treeFavs.
                foreach (var item in screenNode.Descendants("node"))
                {
                    var node = new FavoriteTreeNode
                    {
                        ItemId = item.Value,
                        ParentId = item.ParseAttributeString("ParentId", ""),
                        OrderId = item.ParseAttributeInt("SortOrder"),
                        Text = item.ParseAttributeString("Text", ""),
                        IsCustomFolder = item.ParseAttributeBool("IsCustomFolder"),
                        Type = item.ParseAttributeString("Type", ""),
                        AppName = item.ParseAttributeString("AppName", "")
                    };

                    // A null or empty appName returns favorites of all apps.
                    if (!string.IsNullOrEmpty(appName))
                    {
                        if (node.AppName == appName)
                            tempVal.Add(node);
                    }
                    else //do not filter;
                    {
                        tempVal.Add(node);
                    }
                }

                // OrderBy is stable, so entries with equal SortOrder keep their document order.
                retVal.AddRange(tempVal.OrderBy(a => a.OrderId));
            }


            return retVal;
        }

        /// <summary>
        /// Stores a flat favorites list of ids only, with SortOrder from their position (ids
        /// "a","b" give 0 and 1). This replaces the whole treeFavorites preference, including
        /// entries written by the app-aware overload.
        /// </summary>
        public static void SetTreeFavorites(IEnumerable<string> favoritesIds)
        {
            // The counter advances only as the XElement constructor below enumerates the sequence,
            // which happens once.
            var ix = 0;
            var itemElements = favoritesIds.Select(id =>
            {
                return new { id, sortOrder = ix++, };
            })
            .Select(a => new { id = a.id, sortOrder = a.sortOrder })
            .Select(item => new XElement("node", item.id, new XAttribute("SortOrder", item.sortOrder)));

            var root = new XElement("treeFavs", itemElements);

            // Same preference name as the app-aware overload, so the two formats overwrite each
            // other.
            SetPreferenceNode("treeFavorites", root);
        }

        /// <summary>
        /// Returns stored favorite ids sorted by their SortOrder attribute; an empty list when the
        /// preference is missing.
        /// </summary>
        public static List<string> GetTreeFavorites()
        {
            var screenNode = GetPreferenceNode("treeFavorites");
            if (screenNode == null)
            {
                return new List<string>(0);
            }
            // Attributes beyond SortOrder are ignored here, so this reads either favorites format
            // as plain ids.
            return screenNode.Descendants("node")
                .Select(element => new { element, value = element.Value })
                .Select(a => new { ti = a, sortOrder = a.element.ParseAttributeInt("SortOrder") })
                .OrderBy(a => a.sortOrder)
                .Select(a => a.ti.value)
                .ToList();
        }

        /// <summary>
        /// Binds a tool to a hotkey, optionally scoped to a screen config id. An earlier entry for
        /// the same tool, and one using the same key in the same scope, are removed before the new
        /// entry is added.
        /// </summary>
        public static void SetHotKeys(string toolname, string hotkey, string screenConfigId = "")
        {
            var hotKeysNode = GetPreferenceNode("hotkeys");

            var hotKeysNodeNew = new XElement("toolname", toolname,
                                              new XAttribute("hotkey", hotkey),
                                              new XAttribute("screenConfigId", screenConfigId)
                                              );

            // With no hotkeys preference yet, the new entry is stored as its content and the live
            // element is fetched back.
            if (hotKeysNode == null) //doesnt exist, make it and fetch it again
            {
                SetPreferenceNode("hotkeys", hotKeysNodeNew);
                hotKeysNode = GetPreferenceNode("hotkeys");
            }

            // Clears conflicts before appending, so a tool is not listed twice and a key in one
            // scope is not bound to two tools.
            _DeleteExistingKeys(toolname, hotkey, hotKeysNode, screenConfigId);
            hotKeysNode.Add(hotKeysNodeNew);
        }

        /// <summary>
        /// Scans every toolname entry below xml and remembers the last one for toolId and the last
        /// other one with the same non-empty hotkey and screenConfigId, then removes those. With
        /// entries Zoom=F2 and Pan=F3, assigning F2 to Pan removes both.
        /// </summary>
        private static void _DeleteExistingKeys(string toolId, string hotkey, XElement xml, string screenConfigId = "")
        {
            XElement existingToolNode = null;
            XElement existingKeyNode = null;
            // Only the last match of each kind is kept, so at most two entries are removed per
            // call.
            foreach (var item in xml.Descendants("toolname"))
            {
                var toolname = item.Value;
                var keycode = item.ParseAttributeString("hotkey", "");
                var screenConfigIdParsed = item.ParseAttributeString("screenConfigId", "");
                // A tool match is never also tested as a key match, because of the else below.
                if (toolname.Equals(toolId))
                {
                    existingToolNode = item;
                }
                else if (!string.IsNullOrEmpty(hotkey) && hotkey.Equals(keycode) && screenConfigIdParsed == screenConfigId)
                {
                    existingKeyNode = item;
                }
            }

            // Removal happens after the scan, so the loop never enumerates a changing tree.
            if (existingToolNode != null)
            {
                existingToolNode.Remove();
            }

            if (existingKeyNode != null)
            {
                existingKeyNode.Remove();
            }
        }

        /// <summary>
        /// Removes a tool's entry and any other entry using the same key with an empty screen
        /// config id; a missing hotkeys preference means nothing to do.
        /// </summary>
        public static void DeleteExistingKeys(string toolId, string hotkey)
        {
            var hotKeysNode = GetPreferenceNode("hotkeys");

            if (hotKeysNode == null)
            {
                return; //nothing to delete
            }

            // Passing "" scopes the key match to entries whose parsed screenConfigId is empty.
            _DeleteExistingKeys(toolId, hotkey, hotKeysNode, "");
        }

        /// <summary>
        /// Returns the hotkey bound to a tool, or null when no hotkeys are stored or the tool has
        /// no entry.
        /// </summary>
        public static string GetHotKeyByToolId(string toolId)
        {
            var hotKeysNode = GetPreferenceNode("hotkeys");

            if (hotKeysNode == null)
            {
                return null;
            }

            // First entry in document order whose text equals the tool id; screen config scope is
            // not considered.
            var tools = hotKeysNode.Descendants("toolname").FirstOrDefault(elem => elem.Value == toolId);
            if (tools == null)
            {
                return null;
            }

            return tools.ParseAttributeString("hotkey", "");
        }

        /// <summary>
        /// Reverse lookup: the tool name bound to a key, or null when none.
        /// </summary>
        public static string GetHotKeyByHotkey(string hotkey)
        {
            var hotKeysNode = GetPreferenceNode("hotkeys");

            if (hotKeysNode == null)
            {
                return null;
            }

            // Takes the first entry using the key, whatever its screen config id.
            var key = hotKeysNode.Descendants("toolname").FirstOrDefault(elem => elem.ParseAttributeString("hotkey", "") == hotkey);
            if (key == null)
            {
                return null;
            }

            return key.Value;
        }

        /// <summary>
        /// Adds an outbox type entry for each table name; existing entries stay and none are
        /// removed. A null list throws on enumeration.
        /// </summary>
        public static void SetOutboxPushedTableTypes(List<string> tablesNameList)
        {
            // Duplicate names are harmless, since _SetNode skips names that already exist.
            foreach (var tableName in tablesNameList)
            {
                _SetNode(_outboxTableElement, tableName);
            }
        }

        /// <summary>
        /// Creates an empty keyed entry, with its container when needed, if it does not exist yet.
        /// Unlike _SetNodeValue, an unknown node type is ignored rather than thrown.
        /// </summary>
        private static void _SetNode(string nodeType, string nodeName)
        {
            var nodeParent = _GetNode(nodeType, nodeName);

            /*
             * If the node does not exist, lets create all the needy parents. We don't have to worry about the children so no need for a recursive 
             * logic to create intermediate nodes  
             * 
             */
            if (nodeParent == null)
            {
                string nodeCollectionName = _GetNodeCollectionName(nodeType);
                // Unknown node types have no container and fall through without creating anything.
                if (!string.IsNullOrEmpty(nodeCollectionName))
                {
                    var parentNode = _GetRawNodeCore(nodeCollectionName);
                    if (parentNode == null)
                    {
                        using (new WriterLock(_lock))
                        {
                            parentNode = new XElement(nodeCollectionName);
                            _internalConfig.Add(parentNode);
                        }
                    }

                    if (parentNode != null)
                    {
                        try
                        {
                            using (new WriterLock(_lock))
                            {
                                nodeParent = new XElement(nodeType);
                                nodeParent.SetAttributeValue("id", nodeName);
                                parentNode.Add(nodeParent);
                            }
                        }
                        catch (Exception e)
                        {
                            throw new Exception(string.Format("Failed to create node for {0} : {1}", nodeType, nodeName), e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the id attributes of all type elements under outboxtables.
        /// </summary>
        public static List<string> GetOutboxPushedTableTypes()
        {
            var outboxRoot = _GetRawNodeCore(_GetNodeCollectionName(_outboxTableElement));
            // The path is relative to the container, so it selects the id attribute of each direct
            // type child.
            return XUtils.GetListFromXPathAttr(outboxRoot, "type/@id");
        }
    }
}
