/*
 * Holds the application configuration as one static XML tree whose root contains application
 * elements identified by an id attribute, and turns lookups in it into typed settings with
 * defaults. Most getters build an XPath of the form application[@id = '...']/path and pass it to
 * GetUnknownParamSafe or GetRawValueSafeOrUnsafe. Those first consult configHash, keyed by the
 * full XPath string; on a miss they query _configXml under the write lock and store the text, or
 * an empty string when nothing matched. One ReaderWriterLockSlim guards the tree, configHash and
 * the manual config directory, while the screen-config lookups and the per-app BlobConfig cache
 * sit beside them and are filled lazily. SetConfig installs a copy of a tree with a fresh value
 * cache, the Add and Remove methods edit application nodes in place and purge that app's cached
 * values, and the GetClean methods return copies with the NodesToClean children taken out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities;
using System.Xml.XPath;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Data;
using System.Xml.Serialization;
using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Layer;
using Wintellect.PowerCollections;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Threading;
using System.Collections.Concurrent;

namespace Velroren.AvocetVM.Config
{
    /// <summary>
    /// Config is an easy to use singleton class to handle retrieval and cahcing of settings
    /// in the Avocet XML file
    /// </summary>
    public class ConfigCache
    {
        /// <summary>
        /// Live desktop tree; every query reads this field, and the edit methods change it in place
        /// under _lock. While it is null, readers that select from it without a null check throw
        /// NullReferenceException. The non-throwing variants turn that into null or false, and the
        /// others wrap it in a new Exception that carries the XPath.
        /// </summary>
        private static XElement _configXml = null;
        /// <summary>
        /// Mobile tree, passed by reference only to _GetCleanXmlConfig with the Mobile target;
        /// ResetConfig and ClearCache set it back to null together with _configXml.
        /// </summary>
        private static XElement _mobileConfigXml = null;
        private static List<string> _configXmlErrors = null;

        private static Dictionary<string, string> configHash = new Dictionary<string, string>();
        /// <summary>
        /// Single lock for the tree, configHash and configDir. It is created with the default
        /// no-recursion policy, so a method must not acquire it again while already holding it.
        /// That is why AddOrReplaceAppNode calls RemoveAppId and _GetRawElementSafe before entering
        /// its own writer block instead of inside it.
        /// </summary>
        private static ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();

        /// <summary>
        /// Maps a screenConfig id to the ids of the VM tree nodes whose config lists it. It is
        /// built by _LoadTreeNodesLookup, either on first use or through
        /// SetVmConfigForScreenConfigLookups, and ClearCache and SetConfig leave it as it is.
        /// </summary>
        private static Dictionary<string, List<string>> _treeNodesLookup;
        /// <summary>
        /// Maps a screenConfig id to every (screen, screen config, toolbar item) that links to it.
        /// It is built by _LoadScreenLinksLookup in the same lazy way as _treeNodesLookup and is
        /// likewise untouched by ClearCache.
        /// </summary>
        private static Dictionary<string, List<ScreenLinkData>> _screenLinksLookup;

        /// <summary>
        /// Becomes true only through the ManualConfigDir setter, which stores configDir in the same
        /// writer section; ManualConfigDirIsSet reports it under the read lock.
        /// </summary>
        private static bool configDirIsManuallySet = false;
        private static string configDir = "";

        private static DateTime _configLoadedTimeUTC = DateTime.MinValue;
        private static DateTime _configLoadedTimeExpiryUTC = DateTime.MinValue;

        /// <summary>
        /// Do not allow vm config objects or data source configuration objects stored in the configuration to reach the mobile client.
        /// </summary>
        private static readonly string[] NodesToClean = { "connectString", "readOnlyConnectString", "connectStringForSsas", "database", "ssasDatabase", "alarms" };

        /// <summary>
        /// Per-app cache of the BlobConfig element filled by GetBlobConfig. A null result is stored
        /// as well, so an app without BlobConfig is not queried again. No method in this class
        /// removes entries, so edits made later through SetConfig or AddOrReplaceAppNode are not
        /// seen here.
        /// </summary>
        private static ConcurrentDictionary<string, XElement> _blobConfigs = new ConcurrentDictionary<string, XElement>();
        /// <summary>
        /// Created on the first grid style override that needs deserializing in
        /// GetCultureGridStyleOverrides and then reused for every later call.
        /// </summary>
        private static XmlSerializer fontAppearanceSer = null;

        /// <summary>
        /// Each nullable flag here backs a public property. While the flag is null, the getter
        /// reads the setting from configuration on every call. Once the setter assigns a value,
        /// that value is returned instead and configuration is no longer read, since nothing in
        /// this class sets the field back to null.
        /// </summary>
        private static bool? _enableSPSavesFake;
        private static bool? _useHintForOracleEventTransactionFake;
        private static bool? _isHistLatestDaigEditorFake;
        private static bool? _UTCOffsetForEmailTemplate;
        private static bool? _showHistoryRange;
        private static bool? _gorAllocCalcFromConstant;
        private static bool? _enablePerformanceTrace;
        /// <summary>
        /// Returned by PerformanceTraceDir only while _enablePerformanceTrace holds a value;
        /// otherwise the getter reads traceDir from configuration.
        /// </summary>
        private static string _performanceTraceDir;

        public class ReservedPaths
        {
            /// <summary>
            /// The XPath that indicates the Sql Syntax for the application.
            /// </summary>
            public static string SqlSyntax = "database/sqlsyntax";
        }

        /// <summary>
        /// A mechanism for clearing the loaded config.
        /// </summary>
        /// <remarks>This is not widely used and was added to cover situations where the app.config was
        /// being changed behind the scenes and updated config needed to be loaded.  Typically this is being used in
        /// a console app that updates license information and then tries to work with that license</remarks>
        public static void ResetConfig()
        {
            // Neither step takes _lock or clears configHash, so the value getters keep returning
            // values cached before the reset; ClearCache does both under the writer lock.
            _configXml = null;
            _mobileConfigXml = null;
        }

        /// <summary>
        /// Loads an XML list of supported Avocet applications, sorted by their ID
        /// Sample empty XML list: <root />
        /// Sample XML list: <root><application><id>myid</id></application></root>
        /// </summary>
        public static string GetApplicationsListXml()
        {
            // The ids and descriptions are appended as escaped text. For two visible apps "a" and "b"
            // the result is
            // <root><application><id>a</id><description>..</description></application>...</root>.
            StringPair[] apps = GetApplicationsList();
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<root>");
            for (int i = 0; i < apps.Length; i++)
            {
                sb.Append(@"<application>");
                sb.Append(@"<id>");
                // XText.ToString escapes markup characters, so a description such as R&D is
                // written as R&amp;D and the result stays well formed XML; a null key or value
                // becomes an empty element.
                sb.Append(new XText(apps[i].Key ?? string.Empty).ToString());
                sb.Append(@"</id>");
                sb.Append(@"<description>");
                sb.Append(new XText(apps[i].Value ?? string.Empty).ToString());
                sb.Append(@"</description>");
                sb.Append(@"</application>");
            }
            sb.Append(@"</root>");

            return sb.ToString();
        }

        /// <summary>
        /// Supplies collected error messages from Validations of the appconfig file.
        /// </summary>
        /// <returns></returns>
        public static List<string> GetApplicationConfigErrors()
        {
            // Hands back the field itself rather than a copy, so it is null until something
            // assigns the list, and callers see later changes to it.
            return _configXmlErrors;
        }

        /// <summary>
        /// Loads a list of change intervals for an application, sorted by their ChangeInterval property.
        /// </summary>
        /// <param name="appId">The ID of the application to load the list for.</param>
        public static Dictionary<string, ChangeIntervalSetting> GetChangeIntervalSettings(string appId)
        {
            Dictionary<string, ChangeIntervalSetting> list = new Dictionary<string, ChangeIntervalSetting>();
            // For appId "main" the expression is application[@id = 'main']/ChangeIntervalSetting,
            // evaluated relative to the root, so it matches ChangeIntervalSetting children of that
            // application element.
            string xpath = String.Format("application[@id = '{0}']/ChangeIntervalSetting", appId);
            try
            {
                EnsureConfigLoad();
                using (new ReaderLock(_lock))
                {
                    // The selection is copied into a List while the read lock is held, so
                    // deserialization works on a fixed set of nodes. Nothing here goes into
                    // configHash, so every call queries the tree again.
                    List<XElement> nodes = new List<XElement>(_configXml.XPathSelectElements(xpath));
                    foreach (XElement node in nodes)
                    {
                        // Each matching element becomes a ChangeIntervalSetting through
                        // XUtils.SimpleDeserializeElement, and its ChangeInterval property is the
                        // dictionary key.
                        ChangeIntervalSetting setting = Velroren.AvocetVM.Utilities.XUtils.SimpleDeserializeElement<ChangeIntervalSetting>(node);

                        // Dictionary.Add throws ArgumentException for a second setting with the
                        // same ChangeInterval. The catch below turns that into an Invalid config
                        // file exception, so the result is keyed by interval and never sorted.
                        list.Add(setting.ChangeInterval, setting);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try ends up here: an XPath error, a null tree, a
                // deserialization error or a duplicate key. It leaves the method as a new
                // Exception naming the XPath, with the cause as InnerException; no partial
                // dictionary is returned.
                throw new Exception(String.Format("Invalid config file : xpath : {0}", xpath), ex);
            }

            return list;
        }

        /// <summary>
        /// Queries the config file, sorted by the description.
        /// </summary>
        public static StringPair[] GetApplicationsList()
        {
            List<StringPair> list = new List<StringPair>();
            string xpath = @"application";
            try
            {
                EnsureConfigLoad();
                using (new ReaderLock(_lock))
                {
                    // Direct application children of the root, in document order; there is no
                    // further sorting, so the returned array keeps that order.
                    List<XElement> elements = new List<XElement>(_configXml.XPathSelectElements(xpath));
                    for (int i = 0; i < elements.Count; i++)
                    {
                        // An application is skipped only when its hidden attribute text is exactly
                        // "true"; "True" or "1" leaves it listed. The Add*AppId methods below
                        // always write hidden="true".
                        if (elements[i].SafeAttr("hidden", "") != "true")
                        {
                            // The key is the id attribute and the value is the description child,
                            // with the id passed as the fallback. An application element without
                            // an id attribute throws NullReferenceException, which is reported as
                            // an Invalid config file exception.
                            list.Add(new StringPair(
                                    elements[i].Attribute("id").Value,
                                    XUtils.SafeSelectSingle(elements[i], "description", elements[i].Attribute("id").Value)));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Invalid config file : xpath : {0}", xpath), ex);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Builds, for each application element not marked hidden="true", a pair of its id and a
        /// list of name/value settings. The list holds description (the id is the fallback), then
        /// allowSavePassword ("true" is the fallback), then one entry per child of mobileFeatures.
        /// For example &lt;application
        /// id="a"&gt;&lt;mobileFeatures&gt;&lt;camera&gt;false&lt;/camera&gt;&lt;/mobileFeatures&gt;&lt;/application&gt;
        /// yields ("a", [description=a, allowSavePassword=true, camera=false]). Entries follow
        /// document order, and failures are rethrown wrapped with the XPath.
        /// </summary>
        public static KeyValuePair<string, List<KeyValuePair<string, string>>>[] GetAppIdsWithFeatres()
        {
            List<KeyValuePair<string, List<KeyValuePair<string, string>>>> list = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();
            string xpath = @"application";
            try
            {
                EnsureConfigLoad();
                using (new ReaderLock(_lock))
                {
                    List<XElement> elements = new List<XElement>(_configXml.XPathSelectElements(xpath));
                    for (int i = 0; i < elements.Count; i++)
                    {
                        // A fresh list is created for every application, but it is added to the
                        // result only when the application is not hidden.
                        List<KeyValuePair<string, string>> inner = new List<KeyValuePair<string, string>>();
                        if (elements[i].SafeAttr("hidden", "") != "true")
                        {
                            inner.Add(new KeyValuePair<string, string>("description", XUtils.SafeSelectSingle(elements[i], "description", elements[i].Attribute("id").Value)));
                            inner.Add(new KeyValuePair<string, string>("allowSavePassword", XUtils.SafeSelectSingle(elements[i], "allowSavePassword", "true")));
                            // Only the first mobileFeatures child is used; each of its child
                            // elements becomes one entry in the order written.
                            XElement features = elements[i].XPathSelectElement("mobileFeatures");
                            if (features != null)
                            {
                                foreach (var feature in features.Elements())
                                {
                                    // XName.ToString includes the namespace in braces when the
                                    // feature element has one, so the key is the bare element name
                                    // only for elements without a namespace.
                                    inner.Add(new KeyValuePair<string, string>(feature.Name.ToString(), Convert.ToString(feature.Value) ?? "false"));
                                }
                            }
                            list.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(
                                    elements[i].Attribute("id").Value, inner));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Invalid config file : xpath : {0}", xpath), ex);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Cleans a node of any sensitive settings.
        /// </summary>
        /// <param name="nodeToClean"></param>
        private static void CleanNode(XElement nodeToClean)
        {
            // Walks NodesToClean in its declared order, removing from the given application
            // element, which is always a copy made by the callers, never the cached tree.
            foreach (string nodeName in NodesToClean)
            {
                // Each name is tried on its own, so an exception for one name is swallowed and the
                // remaining names are still removed.
                try
                {
                    // The name is used as a relative XPath, so this finds the first direct child
                    // element with that name, for example the database child for "database", which
                    // takes its nested connect strings with it.
                    XElement node = nodeToClean.XPathSelectElement(nodeName);
                    if (node != null)
                    {
                        node.Remove();
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Returns the cleaned version of the mobile config as a string (containing the XML contents).
        /// </summary>
        public static string GetCleanMobileXmlConfigAsString()
        {
            string configContents = string.Empty;

            // The mobile field is passed by reference, so _EnsureConfigLoad and the copy step work
            // on the static _mobileConfigXml itself.
            XElement configXml = _GetCleanXmlConfig(ref _mobileConfigXml, AppConfigPlatformTarget.Mobile);

            if (configXml != null)
            {
                // XElement.ToString writes indented XML text of the copy; an empty string is
                // returned only when no tree came back.
                configContents = configXml.ToString();
            }
            return configContents;
        }

        /// <summary>
        /// Returns the cleaned version of the config as a string (containing the XML contents).
        /// </summary>
        public static string GetCleanXmlConfigAsString()
        {
            string configContents = string.Empty;

            // Goes through the desktop tree with every application kept; the app-filtered overload
            // is separate.
            XElement configXml = GetCleanXmlConfig();

            if (configXml != null)
            {
                configContents = configXml.ToString();
            }
            return configContents;
        }

        /// <summary>
        /// Returns the cleaned version of the config (with sensitive settings removed).
        /// </summary>
        public static XElement GetCleanXmlConfig()
        {            
            // The desktop field is passed by reference so _EnsureConfigLoad acts on the static
            // _configXml; the return value is a deep copy with NodesToClean removed from every
            // application.
            return _GetCleanXmlConfig(ref _configXml, AppConfigPlatformTarget.Desktop);
        }

        /// <summary>
        /// Returns the cleaned version of the config (with sensitive settings removed).
        /// </summary>
        public static XElement GetCleanXmlConfig(string appId)
        {
            // Produces a copy of the whole desktop tree with only the matching application left
            // and its NodesToClean children removed; global and other non-application elements
            // stay in the copy.
            XElement cleanRoot = null;

            try
            {
                // Called directly with the desktop field rather than through EnsureConfigLoad,
                // which has the same effect.
                _EnsureConfigLoad(ref _configXml, AppConfigPlatformTarget.Desktop);

                using (new ReaderLock(_lock))
                {
                    // The copy keeps the cached tree intact while other applications are removed
                    // from it. Only application elements whose id equals appId (ordinal) remain.
                    // NodesToClean is then applied to the remaining application.
                    cleanRoot = new XElement(_configXml);
                    // With a null appId, Equals(null) is false for every id, so every application
                    // is removed. An application element without an id attribute makes the lambda
                    // throw, which is reported as Error cleaning config.
                    cleanRoot.Elements(@"application").Where(x => !x.Attribute("id").Value.Equals(appId)).Remove();
                    // Normally at most one application remains, but duplicate ids would all
                    // survive the filter and each would have NodesToClean removed.
                    foreach (XElement node in cleanRoot.Elements(@"application"))
                    {
                        CleanNode(node);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, such as a null tree or an application without an id attribute,
                // surfaces as an Exception with the message Error cleaning config and the cause as
                // InnerException.
                throw new Exception(String.Format("Error cleaning config"), ex);
            }

            return cleanRoot;

        }

        /// <summary>
        /// Generic safe implementation for retrieving the cleaned version of a XML based configuration.
        /// </summary>
        /// <param name="configXml"></param>
        /// <returns></returns>
        private static XElement _GetCleanXmlConfig(ref XElement configXml, AppConfigPlatformTarget target)
        {
            XElement cleanRoot = null;
            try
            {
                // The by-reference parameter lets the same routine serve _configXml and
                // _mobileConfigXml; any assignment made inside lands in the static field the
                // caller passed.
                _EnsureConfigLoad (ref configXml, target);

                using (new ReaderLock(_lock))
                {
                    // The XElement copy constructor makes a deep copy, so CleanNode removes
                    // children only from the copy while the cached tree keeps its connect strings
                    // for the value getters.
                    cleanRoot = new XElement(configXml);
                    // Only direct application children of the root are passed to CleanNode;
                    // NodesToClean names appearing elsewhere in the tree are kept.
                    IEnumerable<XElement> elements = cleanRoot.Elements(@"application");

                    foreach (XElement node in elements)
                    {
                        CleanNode(node);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Error cleaning config"), ex);
            }

            return cleanRoot;
        }

        /// <summary>
        /// Retrieve a value from the cache - (if it exists)
        /// </summary>
        /// <param name="xpath"></param>
        /// <returns></returns>
        private static string _GetCacheValue(string xpath)
        {
            // Read-locked look-up in configHash. A miss returns null, which callers read as "not
            // looked up yet", whereas a stored empty string is the marker left by an earlier
            // failed lookup; the two cases must stay distinct.
            string val = null;

            using (new ReaderLock(_lock))
            {
                if (!configHash.TryGetValue(xpath, out val))
                {
                    val = null;
                }
            }

            return val;
        }

        /// <summary>
        /// Sets the value in the local cache
        /// </summary>
        /// <param name="xpath"></param>
        /// <param name="value"></param>
        private static void _SetCacheValue(string xpath, string value)
        {
            // Acquire write:exclusive lock
            using (new WriterLock(_lock))
            {
                // The indexer overwrites an existing key, unlike the ContainsKey-then-Add pattern
                // in the readers. SetLicensePath uses this to seed a value that need not exist in
                // the tree.
                configHash[xpath] = value;
            } // Release write:exclusive lock
        }

        /// <summary>
        /// Safely retrieve a value under Application
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="xPath"></param>
        /// <returns>The matching value not caching yet. If there is an architecture change occuring please 
        /// keep in mind this is a static and not a per thread instance. ie, be aware of multi threading implications.</returns>
        public static string GetUnknownParam(string appId, string xPath)
        {
            // Passes a null default to the non-throwing path, so a missing setting gives null
            // instead of an exception, both on the first call and on later calls that hit the
            // empty marker.
            return GetUnknownParamSafe(appId, xPath, (string)null);
        }

        public static string GetUnknownParamSafe(string xPath, string defaultValue)
        {
            // Uses the current application from DataConfig.AppId; the three-argument overload does
            // the work.
            return GetUnknownParamSafe(DataConfig.AppId, xPath, defaultValue);
        }

        public static string GetUnknownParamSafe(string appId, string xPath, string defaultValue)
        {
            // For appId "main" and xPath "database/driver" this becomes application[@id =
            // 'main']/database/driver. That full string is also the configHash key, so each app's
            // values are cached separately.
            xPath = string.Format(@"application[@id = '{0}']/{1}", appId, xPath);
            return GetRawValueSafe(xPath, defaultValue);
        }

        public static string GetUnknownAttrParamSafe(string appId, string xPath, string attribute, string defaultValue)
        {
            // Same as GetUnknownAttrParam except that a missing element or attribute yields
            // defaultValue instead of a ConfigurationException.
            return GetUnknownAttrParamSafeOrUnsafe(appId, xPath, attribute, defaultValue, true /* don't throw */);
        }

        /// <summary>
        /// Reads one attribute of an element under an application, with the same cache rules as
        /// GetRawValueSafeOrUnsafe. The cache key is the whole predicate expression built below, so
        /// the same element read for two attributes produces two cache entries.
        /// </summary>
        private static string GetUnknownAttrParamSafeOrUnsafe(string appId, string xPath, string attribute, string defaultValue, bool beSafe)
        {
            string val = null;

            // For appId "main", xPath "database" and attribute "timeout" the expression is
            // application[@id = 'main']/database[@timeout]. The predicate only selects elements
            // that carry the attribute.
            xPath = String.Format(@"application[@id = '{0}']/{1}[@{2}]", appId, xPath, attribute);

            // First check our local hash - if found there we dont need to do
            // file load of configXml file etc
            val = _GetCacheValue(xPath);

            // An empty cached string means an earlier lookup found nothing. The non-throwing
            // variant returns its default at once; the throwing variant falls through and returns
            // the empty string as a plain cached value.
            if (val == "" && beSafe == true)
                return defaultValue;    // Safe retrieval was needed - (correct)

            // Any other cached text is returned without touching the tree or the writer lock.
            if (val != null)
                return val;

            // Happens outside the lock; the null check that follows decides whether a lookup can
            // be made at all.
            EnsureConfigLoad();

            // When the tree is still null, val stays null, nothing is cached, and null is returned
            // even for the throwing variant.
            if (_configXml != null)
            {
                // Miss in local hash so we need to retrieve & cache value found
                using (new WriterLock(_lock))
                {
                    // Selection and caching share one exclusive section. Because the predicate
                    // requires the attribute, an element that exists without it is not selected
                    // and goes down the node == null branch.
                    XElement node = _configXml.XPathSelectElement(xPath);
                    if ((node == null) && (beSafe == false))
                        throw new ConfigurationException(String.Format("Node not found : XPath : {0}", xPath));

                    if (node == null)
                    {
                        val = defaultValue;

                        // Another thread may have stored this key between the read-locked cache
                        // check above and this writer section, and Dictionary.Add would throw on
                        // the duplicate. The check keeps whichever value arrived first.
                        if (configHash.ContainsKey(xPath) == false)
                            configHash.Add(xPath, "");

                        return val;
                    }

                    // With the predicate in the XPath the attribute is normally present here; the
                    // null checks repeat the throw-or-default rule used for a missing node.
                    XAttribute attr = node.Attribute(attribute);
                    if ((attr == null) && (beSafe == false))
                        throw new ConfigurationException(String.Format("Attribute not found : XPath : {0} : Attr : {1}", xPath, attr));
                    if (attr == null)
                    {
                        val = defaultValue;

                        if (configHash.ContainsKey(xPath) == false)
                            configHash.Add(xPath, "");

                        return val;
                    }

                    // Recored value in hash & return
                    val = attr.Value;
                    // Stores the attribute text under the full predicate XPath so the next call
                    // for the same app, element and attribute is answered from configHash.
                    if (configHash.ContainsKey(xPath) == false)
                        configHash.Add(xPath, val);
                }
            }

            // Reached with a real value after caching, or with null when the tree was unavailable.
            return (val);
        }

        public static string GetUnknownAttrParam(string appId, string xPath, string attribute) // throws
        {
            // Throws ConfigurationException when the element or attribute is missing, but only on
            // a cache miss; after an earlier non-throwing miss it returns the cached empty string.
            return GetUnknownAttrParamSafeOrUnsafe(appId, xPath, attribute, null, false /* throw */);
        }

        /// <summary>
        /// Safely retrieve an XML Element under Application
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="xPath"></param>
        /// <returns></returns>
        public static XElement GetUnknownNode(string appId, string xPath) // throws
        {
            XElement node = null;

            // Element lookups are never stored in configHash; each call selects from the tree
            // again.
            xPath = String.Format(@"application[@id = '{0}']/{1}", appId, xPath);

            // Miss in local hash so we need to retrieve & cache value found
            if (node == null)
            {
                try
                {
                    EnsureConfigLoad();
                    using (new ReaderLock(_lock))
                    {
                        // Returns the live element, not a copy, so changes a caller makes to it
                        // change the cached tree. ReplaceDatabaseConnectString relies on this.
                        // Values already in configHash for that element are not refreshed by such
                        // edits.
                        node = _configXml.XPathSelectElement(xPath);
                    }
                }
                catch (Exception ex)
                {
                    // A missing element is not an error: XPathSelectElement gives null and null is
                    // returned. Only failures such as a null tree or a malformed XPath reach this
                    // wrap, which names the appId and XPath.
                    throw new Exception(String.Format("Application ID not found : {0} : xpath : {1}", appId, xPath), ex);
                }
            }

            return (node);
        }

        public static XElement GetUnknownNodeSafe(string xPath)
        {
            // Looks under DataConfig.AppId; every failure becomes a null result.
            return GetUnknownNodeSafe(DataConfig.AppId, xPath);
        }

        public static XElement GetUnknownNodeSafe(string appId, string xPath)
        {
            XElement node = null;

            // Same prefixed XPath as GetUnknownNode; the difference is only in how failures are
            // reported.
            xPath = String.Format(@"application[@id = '{0}']/{1}", appId, xPath);

            // Miss in local hash so we need to retrieve & cache value found
            if (node == null)
            {
                try
                {
                    EnsureConfigLoad();
                    using (new ReaderLock(_lock))
                    {
                        node = _configXml.XPathSelectElement(xPath);
                    }
                }
                catch (Exception)
                {
                    // Failures from a null tree or a bad XPath become null, the same result as a
                    // missing element, so callers cannot tell them apart.
                    node = null;            // Safe as may well be interested in this return value being <null>
                }
            }

            return (node);
        }

        /// <summary>
        /// Safely retrieve a value, caching its value after first checking.
        /// throws an exception if the node is not found
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>The matching value not caching yet. If there is an architecture change occuring please 
        /// keep in mind this is a static and not a per thread instance. ie, be aware of multi threading implications.</returns>
        public static string GetRawValue(string xPath) // throws
        {
            // The XPath is relative to the root and is not wrapped in an application predicate;
            // for example "./global/licenseFilePath" reads a child of a global element.
            return GetRawValueSafeOrUnsafe(xPath, null, false /* throw */);
        }

        /// <summary>
        /// Returns the raw value without the Avocet context, ie ignores the /global/configContext/appId/ prefix, etc. Returns empty string if value cannot
        /// be located - for safe retrieval.
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>The matching value (if found) not caching yet. If there is an architecture change occuring please 
        /// keep in mind this is a static and not a per thread instance. ie, be aware of multi threading implications.</returns>
        public static string GetRawValueSafe(string xPath)
        {
            // A missing value gives an empty string, so a present element with empty text and an
            // absent one look the same to callers.
            return GetRawValueSafe(xPath, string.Empty);
        }

        /// <summary>
        /// Returns the raw value without the Avocet context, ie ignores the /global/configContext/appId/ prefix, etc. Returns default value if value cannot
        /// be located - for safe retrieval.
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="defaultValue"></param>
        /// <returns>The matching value (if found) not caching yet. If there is an architecture change occuring please 
        /// keep in mind this is a static and not a per thread instance. ie, be aware of multi threading implications.</returns>
        public static string GetRawValueSafe(string xPath, string defaultValue)
        {
            // Returns defaultValue for a missing node on the first call and, through the empty
            // marker, on every later call for the same XPath.
            return GetRawValueSafeOrUnsafe(xPath, defaultValue, true /* be safe */);
        }

        /// <summary>
        /// Core reader for a root-relative XPath. For GetRawValueSafe("./global/x", "d") the first
        /// call misses the cache, finds no node, stores an empty string and returns "d"; the second
        /// call returns "d" straight from the marker. If the element is &lt;x&gt;5&lt;/x&gt;, the
        /// first call stores and returns "5" and later calls hit the cache.
        /// </summary>
        private static string GetRawValueSafeOrUnsafe(string xPath, string defaultValue, bool beSafe) // throws
        {
            string val = null;

            // First check our local hash - if found there we dont need to do
            // file load of configXml file etc
            val = _GetCacheValue(xPath);

            // The empty marker makes non-throwing callers return their own default, so two callers
            // asking the same XPath with different defaults each get their own default.
            if (val == String.Empty && beSafe == true)
                return defaultValue;    // Safe retrieval was needed - (correct)

            // A cached value is returned without touching the tree. For the throwing variant this
            // includes the empty marker, so GetRawValue returns an empty string, not an exception,
            // for an XPath an earlier call found missing.
            if (val != null)
                return val;

            // Runs before the writer lock is taken, as the no-recursion lock requires.
            EnsureConfigLoad();

            // Miss in local hash so we need to retrieve & cache value found
            using (new WriterLock(_lock))
            {
                // When there is no tree, the default is returned and the empty marker stored, so
                // later calls keep returning defaults until ClearCache or SetConfig replaces
                // configHash.
                if (_configXml != null)
                {
                    // XPathSelectElement returns the first matching element in document order, and
                    // node.Value below concatenates all of its descendant text.
                    XElement node = _configXml.XPathSelectElement(xPath);
                    // Only the throwing variant reaches this; nothing is cached before the throw,
                    // so the next call queries the tree again.
                    if ((node == null) && (beSafe == false))
                        throw new ConfigurationException(String.Format("Node not found : XPath : {0}", xPath));

                    if (node == null)
                    {
                        val = defaultValue;

                        // ContainsKey guards against another thread that stored the key after this
                        // thread's cache check, which would make Add throw.
                        if (configHash.ContainsKey(xPath) == false)
                            configHash.Add(xPath, string.Empty);

                        return val;
                    }

                    // Recored value in hash & return
                    val = node.Value;
                    // An element whose text is empty is stored as an empty string, the same as the
                    // missing marker. Later non-throwing reads of it therefore return their
                    // default, while this first read returns the empty text.
                    if (configHash.ContainsKey(xPath) == false)
                        configHash.Add(xPath, val);
                }
                else
                {
                    // The null-tree branch stores the marker just like a missing node, so it never
                    // throws, even for GetRawValue.
                    val = defaultValue;

                    if (configHash.ContainsKey(xPath) == false)
                        configHash.Add(xPath, string.Empty);
                }
            }

            return (val);
        }

        /// <summary>
        /// Returns the XPath to the application node identified by the supplied AppId.
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static string GetAppNodeXPath(string appId)
        {
            // Written without spaces around the equals sign. XPath treats it the same as the "@id
            // = " form used elsewhere, but as a configHash key it is a different string.
            return string.Format("application[@id='{0}']", appId);
        }

        /// <summary>
        /// Returns the XPath to any application node that has isTemplate="true"
        /// </summary>
        /// <returns></returns>
        public static string GetTemplateAppNodesXPath()
        {
            // Matches application elements whose isTemplate attribute text is exactly "true".
            return "application[@isTemplate='true']";
        }

        public static XElement GetRawElement(string xpath)
        {
            // Always asks for a copy, so callers can change the result without affecting the
            // cached tree; a malformed XPath or a null tree throws.
            return _GetRawElement(xpath, true);
        }

        /// <summary>
        /// Returns the element associated with the supplied XPath.
        /// </summary>
        /// <param name="xpath">The xpath to the element to fetch.</param>
        /// <returns>The config element.</returns>
        private static XElement _GetRawElement(string xpath, bool doReturnCopy)
        {
            // A missing element yields null, not an exception; the catch only wraps failures of
            // the query itself.
            XElement node = null;

            try
            {
                EnsureConfigLoad();
                using (new ReaderLock(_lock))
                {
                    node = _configXml.XPathSelectElement(xpath);
                }
            }
            catch (Exception ex)
            {
                // The message says Node not found, but this path is taken only when the query
                // throws, since an absent element already gives null above.
                throw new Exception(String.Format("Node not found : xpath : {0}", xpath), ex);
            }

            // Be nice and protect the config tree if a copy is requested
            if (doReturnCopy && node != null)
                node = new XElement(node);

            return (node);
        }

        /// <summary>
        /// Returns the element associated with the supplied XPath (SAFE FASHION) - null if not able to obtain.
        /// </summary>
        /// <param name="xpath">The xpath to the element to fetch.</param>
        /// <param name="doReturnCopy">Flag to determine if the element should be returned as a copy or reference (reference is suspected faster)</param>
        /// <returns>The config element.</returns>
        internal static XElement _GetRawElementSafe(string xPath, bool doReturnCopy)
        {
            // Same as _GetRawElement except that a failing query yields null. With doReturnCopy
            // false, callers receive the live element, which AddOrReplaceAppNode and
            // GetSourceFilePath use only for reading.
            XElement node = null;

            try
            {
                EnsureConfigLoad();
                using (new ReaderLock(_lock))
                {
                    node = _configXml.XPathSelectElement(xPath);
                }
            }
            catch (Exception)
            {
                node = null;            // Be safe!
            }

            // Be nice and protect the config tree if a copy is requested
            if (doReturnCopy && node != null)
                node = new XElement(node);

            return (node);
        }

        // Other Calls for specific use /////////////////////////////////

        public static bool IsValidAppId(string appId)
        {
            // Returns true only when an application element with exactly this id exists; a null
            // tree, a bad id or any other failure gives false.
            bool valid = false;

            string xpath = String.Format(@"application[@id = '{0}']", appId);
            try
            {
                EnsureConfigLoad();
                using (new ReaderLock(_lock))
                {
                    if (_configXml.XPathSelectElement(xpath) != null)
                    {
                        valid = true;
                    }
                }
            }
            catch (Exception)
            {
                valid = false;
            }

            return valid;
        }

        public static string GetDescription(string appId)
        {
            // GetUnknownParam does not throw for a missing description; it returns null.
            return ConfigCache.GetUnknownParam(appId, @"description");
        }

        public static bool GetIsPasswordSaveAllowed(string appId)
        {
            // A missing setting comes back as null, and a missing setting and unparseable text
            // both mean saving is allowed; only text Boolean.TryParse reads as false, such as
            // "False", disables it.
            string value = ConfigCache.GetUnknownParam(appId, @"allowSavePassword");
            bool result = false;

            if (value == null)
            {
                return true;
            }

            if (!Boolean.TryParse(value, out result))
            {
                return true;
            }

            return result;
        }

        /// <summary>
        /// Returns a boolean to allow turning on and off the new password register for the applition.
        /// </summary>
        /// <returns></returns>
        public static bool IsStrongPasswordValidationEnabled()
        {
            bool enable;
            // The default is "False", so an absent setting disables the check; text TryParse
            // cannot read also gives false.
            if (!bool.TryParse(ConfigCache.GetUnknownParamSafe(DataConfig.AppId, @"enableStrongPasswordValidations", bool.FalseString), out enable))
            {
                return false;
            }
            return enable;
        }

        public static string GetDBConnectString(string appId)
        {
            // Returns null when the connect string is missing rather than throwing, the same as
            // GetDBConnectStringSafe.
            return GetUnknownParam(appId, @"database/connectString");
        }

        public static string GetDBConnectEncryptString(string appId)
        {
            // Gives an empty string when the cryptoConnectString element is absent.
            return GetUnknownParamSafe(appId, @"database/cryptoConnectString", "");
        }

        public static string GetDBConnectStringSafe(string appId)
        {
            return GetUnknownParamSafe(appId, @"database/connectString", (string)null);
        }

        public static bool IsMobileFeatureEnable(string appId, string feature)
        {
            // For appId "main" and feature "camera" the path is application[@id =
            // 'main']/mobileFeatures/camera.
            string xpath = String.Format(@"application[@id = '{0}']/mobileFeatures/{1}", appId, feature);
            // A feature with no element is treated as enabled.
            bool result = true;
            try
            {
                EnsureConfigLoad();
                using (new ReaderLock(_lock))
                {
                    // Although an XPath never returns duplicates, some of the namespace axes may return duplicate nodes.
                    // Cast XPathSelectElements to a List so that FirstOrDefault will not return null for each duplicate node. 
                    // In our case, destinationNode.Value is XmlNode.InnerText (which in an XPath query might differ from actual
                    // XmlNode.Value) 
                    XElement destinationNode = new List<XElement>(_configXml.XPathSelectElements(xpath)).FirstOrDefault();
                    if (destinationNode != null)
                    {
                        // Convert.ToBoolean accepts "true" or "false" in any letter case; any
                        // other text throws FormatException, which is rewrapped below as Invalid
                        // config file.
                        result = Convert.ToBoolean(destinationNode.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Invalid config file : xpath : {0}", xpath), ex);
            }

            return result;
        }

        /// <summary>
        /// Returns the database connectString node for the given app.
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static XElement GetDBConnectNode(string appId)
        {
            // Returns the live connectString element, which ReplaceDatabaseConnectString edits in
            // place.
            return GetUnknownNode(appId, @"database/connectString");
        }

        /// <summary>
        /// Constructs the XPath for retrieving the database connectString for the given app.
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        private static string GetDbConnectStringXPath(string appId)
        {
            // Builds the same string GetUnknownParam uses as the configHash key for
            // database/connectString, so removing this key drops exactly the cached connect
            // string.
            return String.Format(@"application[@id = '{0}']/database/connectString", appId);
        }

        public static string GetReadOnlyDBConnectString(string appId)
        {
            return GetUnknownParam(appId, @"database/readOnlyConnectString");
        }

        public static string GetDataProvider(string appId)
        {
            return GetUnknownParam(appId, @"database/driver");
        }

        public static string GetDataProviderSafe(string appId)
        {
            return GetUnknownParamSafe(appId, @"database/driver", (string)null);
        }

        public static string GetSqlSyntax(string appId)
        {
            return GetUnknownParam(appId, @"database/sqlsyntax");
        }

        public static string GetSqlSyntaxSafe(string appId)
        {
            // ReservedPaths.SqlSyntax is "database/sqlsyntax", so this reads the same node as
            // GetSqlSyntax; both return null when it is missing.
            return GetUnknownParamSafe(appId, ReservedPaths.SqlSyntax, (string)null);
        }

        public static string GetDatabaseVersion(string appId)
        {
            return GetUnknownParamSafe(appId, @"database/version", (string)null);
        }

        public static string GetDatabaseEdition(string appId)
        {
            return GetUnknownParamSafe(appId, @"database/edition", (string)null);
        }

        public static string GetSsasDBConnectString(string appId)
        {
            return GetUnknownParam(appId, @"ssasDatabase/connectString");
        }

        public static string GetSsasDBName(string appId)
        {
            return GetUnknownParam(appId, @"ssasDatabase/name");
        }


        /// <summary>
        /// Product day start. Returns TimeSpan.Zero if an error occurs.
        /// </summary>
        /// <param name="appId">The Avocet app id</param>
        /// <returns>The product day start as a TimeSpan.</returns>
        public static TimeSpan GetProdDayStart(string appId)
        {
            // A missing, empty or unparseable value all give TimeSpan.Zero, so a configured
            // "00:00" cannot be told apart from no setting.
            TimeSpan? prodDayStart;
            prodDayStart = null;

            string str = ConfigCache.GetUnknownParamSafe(appId, @"prodDayStart", (string)null);
            TimeSpan ts;

            if (!string.IsNullOrEmpty(str))
            {
                // TimeSpan.TryParse reads "06:00" as six hours and "1.06:00" as one day and six
                // hours; text such as "6am" fails and leaves the result at zero.
                if (TimeSpan.TryParse(str, out ts))
                    prodDayStart = ts;
                else
                    prodDayStart = null;
            }

            return prodDayStart ?? TimeSpan.Zero;
        }

        /// <summary>
        /// Fetches the inactivity logout minutes for the app
        /// </summary>
        /// <param name="appId">Application</param>
        /// <returns>The minutes or null.</returns>
        public static string GetInactivityMinutesBeforeLogout(string appId)
        {
            // The app-level setting wins. When it is absent, the non-throwing read returns null
            // and the ?? falls back to the global element; null results when neither exists.
            return GetUnknownParamSafe(appId, @"inactivityLogout/timeoutInMinutes", null)
                   ?? GetRawValueSafe(@"./global/inactivityLogout/timeoutInMinutes", null);
        }

        public static string GetInactivityMinutesBeforeWarning(string appId)
        {
            // Same two-level lookup as the logout timeout: the app's warningInMinutes first, then
            // the global one, otherwise null.
            return GetUnknownParamSafe(appId, @"inactivityLogout/warningInMinutes", null)
                   ?? GetRawValueSafe(@"./global/inactivityLogout/warningInMinutes", null);
        }

        public static UnitSystem GetUnitSystem(string appId)
        {
            // Returns null when unitSystem is missing, which matches no enum name below and leaves
            // Unspecified.
            string unitSystem = ConfigCache.GetUnknownParam(appId, @"unitSystem");
            object parsedUnitSystem;

            // Case insensitive
            UnitSystem result = UnitSystem.Unspecified;
            // Compares the text with each UnitSystem name ignoring case, so a value that differs
            // from a member name only in letter case still selects that member.
            foreach (string unitSystemString in Enum.GetNames(typeof(UnitSystem)))
            {
                if (string.Compare(unitSystem, unitSystemString, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Parses the enum's own spelling rather than the config text, which makes the
                    // case-insensitive match work with a case-sensitive Enum.Parse.
                    parsedUnitSystem = Enum.Parse(typeof(UnitSystem), unitSystemString, false);
                    result = (UnitSystem)parsedUnitSystem;
                    break;
                }
            }

            return result;
        }

        public static string GetUnitConversionCatalog(string appId)
        {
            // "POSC" is the catalog used when unitConversionCatalog is absent.
            return GetUnknownParamSafe(appId, @"unitConversionCatalog", "POSC");
        }

        public static string GetConcurrencyMode(string appId)
        {
            return GetUnknownParam(appId, @"concurrencyMode");
        }

        public static string GetDensityUom(string appId)
        {
            return GetUnknownParamSafe(appId, @"density/uom", (string)null);
        }

        public static decimal? GetOilDensity(string appId)
        {
            decimal? result;
            result = null;

            try
            {
                string value = ConfigCache.GetUnknownParamSafe(appId, @"density/product/oil", (string)null);
                // Parsed with NumberStyles.Any in the current culture, so separators follow that
                // culture and currency symbols or thousands separators are accepted. A missing
                // value is null, Parse throws ArgumentNullException, and the catch maps it to
                // null.
                result = decimal.Parse(value, System.Globalization.NumberStyles.Any);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        public static decimal? GetWaterDensity(string appId)
        {            
            decimal? result;
            result = null;

            try
            {
                string value = ConfigCache.GetUnknownParamSafe(appId, @"density/product/water", (string)null);
                // Same rules as the oil density: missing or unparseable text gives null.
                result = decimal.Parse(value, System.Globalization.NumberStyles.Any);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        internal static decimal? GetGasOilRatio(string appId)
        {
            decimal? result;
            result = null;

            try
            {
                string value = ConfigCache.GetUnknownParamSafe(appId, @"gasOilRatio", (string)null);
                // Same parse and null-on-failure rules as the densities; the method is internal.
                result = decimal.Parse(value, System.Globalization.NumberStyles.Any);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        public static string GetTransactionMode(string appId)
        {
            // "All" is used when batchTransMode is absent.
            return ConfigCache.GetUnknownParamSafe(appId, @"batchTransMode", @"All");
        }

        public static int GetTransactionTimeout(string appId, int defaultTimeout)
        {
            try
            {
                // The default is passed as text so a missing setting parses back to
                // defaultTimeout. An empty element gives "" on the first call and the default
                // afterwards, and both parse paths end at defaultTimeout.
                return Int32.Parse(ConfigCache.GetUnknownParamSafe(appId, @"batchTransTimeout", defaultTimeout.ToString()));
            }
            catch (Exception)
            {
                return defaultTimeout;
            }
        }

        public static int GetOracleFetchSize(string appId, int defaultFetchSize)
        {
            try
            {
                // Same pattern as the transaction timeout: missing, empty or non-numeric fetch
                // sizes all give defaultFetchSize.
                return Int32.Parse(ConfigCache.GetUnknownParamSafe(appId, @"database/fetchSize", defaultFetchSize.ToString()));
            }
            catch (Exception)
            {
                return defaultFetchSize;
            }
        }

        public static int GetDowntimeLevels(string appId)
        {
            int downtimeLevels = 1;

            // Defaults to one level; non-numeric text also leaves 1 because the parse error is
            // swallowed.
            string levels = ConfigCache.GetUnknownParamSafe(appId, @"downtimeLevels", "1");
            try
            {
                downtimeLevels = Int32.Parse(levels);
            }
            catch (Exception)
            {
            }

            return downtimeLevels;
        }

        public static int GetShortfallLevels(string appId)
        {
            // If ShortfallLevels not defined, default to the value of DowntimeLevels.
            int levels = 1;

            // Read for DataConfig.AppId through the two-argument overload rather than for the
            // appId argument.
            string value = ConfigCache.GetUnknownParamSafe(@"shortfallLevels", null);
            if (String.IsNullOrEmpty(value))
            {
                // A missing or empty shortfallLevels follows the downtime levels of the given app;
                // non-numeric text below gives 1 instead.
                return GetDowntimeLevels(appId);
            }
            
            try
            {
                // If defined, use its value.
                levels = Int32.Parse(value);
            }
            catch (Exception)
            {
            }

            return levels;
        }

        /// <summary>
        /// Not to be used by GSP, for regular .NET Standard platforms only
        /// </summary>
        /// <returns></returns>
        public static string GetBlobMode()
        {
            return GetBlobMode(DataConfig.AppId);
        }

        public static string GetBlobMode(string appId)
        {
            // The BlobConfig element comes from the per-app cache, so the first call for an app
            // decides the answer for the rest of the process.
            var blobConfig = GetBlobConfig(appId);
#pragma warning disable CS0618 // Type or member is obsolete
            if (blobConfig != null)
            {
                // A Mode attribute is lowercased, so "Azure" becomes "azure"; a missing or empty
                // Mode, or no BlobConfig at all, gives "database".
                string mode = blobConfig.SafeAttr("Mode");
                if (!string.IsNullOrEmpty(mode))
                    return mode.ToLower();
                    
                return "database";
            }
#pragma warning restore CS0618 // Type or member is obsolete
            return "database";
        }

        public static XElement GetBlobTypeConfig(string blobType)
        {
            return GetBlobTypeConfig(DataConfig.AppId, blobType);
        }

        public static XElement GetBlobTypeConfig(string appId, string blobType)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // The same cached element as GetBlobMode; no BlobConfig gives null.
            var blobConfig = GetBlobConfig(appId);
            if (blobConfig != null)
            {
                XElement defaultFound = null;
                // Picks the AzureContainer whose BlobType equals blobType exactly, otherwise the
                // last untyped or "default" container. With containers [default A, type images B,
                // default C], "images" gives B, while "video" gives C because C is the last
                // default seen.
                foreach (XElement x in blobConfig.Elements("AzureContainer"))
                {
                    string type = x.SafeAttr("BlobType");
                    // A default container is remembered and skipped, so it never matches a named
                    // type, even one called "default".
                    if (string.IsNullOrEmpty(type) || type == "default")
                    {
                        defaultFound = x;
                        continue;
                    }

                    if (type == blobType)
                        return x;
                }
                
                // Null when there is neither a matching nor a default container.
                return defaultFound;
            }
#pragma warning restore CS0618 // Type or member is obsolete
            return null;
        }

        /// <summary>
        /// Not to be used by GSP, for regular .NET Standard platforms only
        /// </summary>
        /// <returns></returns>
        public static XElement GetBlobConfig()
        {
            return GetBlobConfig(DataConfig.AppId);
        }

        public static XElement GetBlobConfig(string appId)
        {
            /* We don't want to have to call to the config app to have it parse config
             * XML over and over and over again, so we'll try to cache the value to
             * improve performance.
             */
           
            XElement node;
            
            // TryGetValue throws ArgumentNullException for a null appId. Two threads missing at
            // once both query and both store, and the later assignment wins.
            if (!_blobConfigs.TryGetValue(appId, out node))
            {
                node = ConfigCache.GetUnknownNodeSafe(appId, "BlobConfig");
                // A null node is cached too, so an app without BlobConfig is not queried on later
                // calls.
                _blobConfigs[appId] = node;
            }
            
            return node;
        }

        public static int GetBlobSizeOverride()
        {
            return GetBlobSizeOverride(DataConfig.AppId);
        }

        public static int GetBlobSizeOverride(string appId)
        {
            int newBlobSize = 4096;
            // 4096 is used for a missing setting, an empty element and unparseable text alike.
            string blobSizeString = ConfigCache.GetUnknownParamSafe(appId, @"blobSize", "4096");

            // An empty element yields an empty string on the first read, so this keeps Int32.Parse
            // from failing on it.
            if (String.IsNullOrEmpty(blobSizeString))
            {
                blobSizeString = "4096";
            }

            try
            {
                newBlobSize = Int32.Parse(blobSizeString);
            }
            catch (Exception)
            {
                newBlobSize = 4096;
            }

            return newBlobSize;
        }

        public static Int64 GetIsolatedStorageSizeOverride(string appId)
        {
            Int64 newIsolatedStorageQuota = 10240;
            // Same pattern with 10240 as the default quota; Int64.Parse allows values beyond the
            // int range.
            string blobSizeString = ConfigCache.GetUnknownParamSafe(appId, @"isolateStorageSize", "10240");

            if (String.IsNullOrEmpty(blobSizeString))
            {
                blobSizeString = "10240";
            }

            try
            {
                newIsolatedStorageQuota = Int64.Parse(blobSizeString);
            }
            catch (Exception)
            {
                newIsolatedStorageQuota = 10240;
            }

            return newIsolatedStorageQuota;
        }

        public static int GetIsolatedStoragePaddingPctOverride(string appId)
        {
            // What % to increase Isolated Storage allocation by on out of memory errors.
            int newIsolatedStoragePaddingPct = 20;
            // Padding percentage with 20 for missing, empty or unparseable text.
            string isolatedStoragePaddingPctString = ConfigCache.GetUnknownParamSafe(appId, @"isolateStoragePaddingPct", "20");

            if (String.IsNullOrEmpty(isolatedStoragePaddingPctString))
            {
                isolatedStoragePaddingPctString = "20";
            }

            try
            {
                newIsolatedStoragePaddingPct = Int32.Parse(isolatedStoragePaddingPctString);
            }
            catch (Exception)
            {
                newIsolatedStoragePaddingPct = 20;
            }

            return newIsolatedStoragePaddingPct;
        }

        public static string GetSourceFilePath(string appId)
        {
            string path = null;

            // Reads the live application element without copying, since only one attribute is
            // read; null when the app or the attribute is absent.
            XElement pkgNode = _GetRawElementSafe(GetAppNodeXPath(appId), false);
            if (pkgNode != null)
                path = pkgNode.SafeAttr(@"sourceFilePath", (string)null);

            return path;
        }

        public static List<KeyValuePair<string, string>> GetCultures(string appId)
        {
            List<KeyValuePair<string, string>> cultures = new List<KeyValuePair<string, string>>();
            // GetUnknownNode throws when the tree cannot be queried and returns null when the app
            // has no cultures element, which leaves the list empty.
            XElement containerNode = GetUnknownNode(appId, "cultures");

            if (containerNode != null)
            {
                foreach (XElement cultureNode in containerNode.XPathSelectElements("culture"))
                {
                    string id = XUtils.SafeSelectSingle(cultureNode, "id", string.Empty);
                    string desc = XUtils.SafeSelectSingle(cultureNode, "desc", string.Empty);

                    // A culture is listed only when both its id and desc are non-empty; others are
                    // skipped quietly.
                    if (!string.IsNullOrEmpty(id) &&
                        !string.IsNullOrEmpty(desc))
                    {
                        cultures.Add(new KeyValuePair<string,string>(id, desc));
                    }
                }
            }

            return cultures;
        }

        public static string GetDefaultDateFormat(string appId)
        {
            // The thread culture's short date pattern is the fallback when no culture element
            // matches or the matching one has no defaultDateFormat.
            string defaultFormat = ThreadUtils.CurrentCulture.DateTimeFormat.ShortDatePattern;
            string currentCulture = ThreadUtils.CurrentCulture.Name;

            XElement containerNode = GetUnknownNode(appId, "cultures");

            if (containerNode != null)
            {
                foreach (XElement cultureNode in containerNode.XPathSelectElements("culture"))
                {
                    string id = XUtils.SafeSelectSingle(cultureNode, "id", string.Empty);

                    // Culture ids are compared ordinally with the culture Name, so "en-US" does
                    // not match a config id "en-us"; the first matching culture element ends the
                    // search.
                    if (id == currentCulture)
                    {
                        defaultFormat = XUtils.SafeSelectSingle(cultureNode, "defaultDateFormat", defaultFormat);
                        break; // found right culture node, end search
                    }
                }
            }

            return defaultFormat;
        }

        public static string GetDefaultDateFormatOverride(string appId)
        {
            // Unlike GetDefaultDateFormat, the fallback here is an empty string, so callers can
            // tell that no override is configured.
            string defaultFormat = "";
            string currentCulture = ThreadUtils.CurrentCulture.Name;

            XElement containerNode = GetUnknownNode(appId, "cultures");

            if (containerNode != null)
            {
                foreach (XElement cultureNode in containerNode.XPathSelectElements("culture"))
                {
                    string id = XUtils.SafeSelectSingle(cultureNode, "id", string.Empty);

                    if (id == currentCulture)
                    {
                        defaultFormat = XUtils.SafeSelectSingle(cultureNode, "defaultDateFormat", defaultFormat);
                        break; // found right culture node, end search
                    }
                }
            }

            return defaultFormat;
        }

        public static string GetDefaultDateTimeFormat(string appId)
        {
            // The fallback is the culture's short date and short time patterns joined by one
            // space.
            string defaultFormat = ThreadUtils.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + ThreadUtils.CurrentCulture.DateTimeFormat.ShortTimePattern;
            string currentCulture = ThreadUtils.CurrentCulture.Name;

            XElement containerNode = GetUnknownNode(appId, "cultures");

            if (containerNode != null)
            {
                foreach (XElement cultureNode in containerNode.XPathSelectElements("culture"))
                {
                    string id = XUtils.SafeSelectSingle(cultureNode, "id", string.Empty);

                    if (id == currentCulture)
                    {
                        defaultFormat = XUtils.SafeSelectSingle(cultureNode, "defaultDateTimeFormat", defaultFormat);
                        break; // found right culture node, end search
                    }
                }
            }

            return defaultFormat;
        }

        public static string GetDefaultDateTimeFormatOverride(string appId)
        {
            // Empty string means no defaultDateTimeFormat override for the current culture.
            string defaultFormat = "";
            string currentCulture = ThreadUtils.CurrentCulture.Name;

            XElement containerNode = GetUnknownNode(appId, "cultures");

            if (containerNode != null)
            {
                foreach (XElement cultureNode in containerNode.XPathSelectElements("culture"))
                {
                    string id = XUtils.SafeSelectSingle(cultureNode, "id", string.Empty);

                    if (id == currentCulture)
                    {
                        defaultFormat = XUtils.SafeSelectSingle(cultureNode, "defaultDateTimeFormat", defaultFormat);
                        break; // found right culture node, end search
                    }
                }
            }

            return defaultFormat;
        }

        public static string GetDefaultTimeFormat(string appId)
        {
            // The format is "12" or "24"; "12" is used when there is no matching culture or no
            // setting.
            string defaultFormat = "12";
            string currentCulture = ThreadUtils.CurrentCulture.Name;

            XElement containerNode = GetUnknownNode(appId, "cultures");

            if (containerNode != null)
            {
                foreach (XElement cultureNode in containerNode.XPathSelectElements("culture"))
                {
                    string id = XUtils.SafeSelectSingle(cultureNode, "id", string.Empty);

                    if (id == currentCulture)
                    {
                        defaultFormat = XUtils.SafeSelectSingle(cultureNode, "defaultTimeFormat", defaultFormat);
                        // Any value other than exactly "24", including "24h" or an empty one,
                        // becomes "12".
                        if (defaultFormat != "24")
                            defaultFormat = "12";
                        break; // found right culture node, end search
                    }
                }
            }

            return defaultFormat;
        }

        public static string GetDateTimeType(string appId)
        {
            return GetUnknownParamSafe(appId, "dateTimeType", "Local");
        }

        public static bool GetShowUTCOffset(string appId)
        {
            // Only "true" in any letter case enables the offset; anything else, including a
            // missing setting, gives false.
            return GetUnknownParamSafe(appId, "showUTCOffset", "false").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static bool GetIsEnablePathLinks()
        {
            // A root-level global setting, enabled unless its text is something other than "true"
            // in any case.
            return GetRawValueSafe("./global/enablePathLinks", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static string GetDefaultTimeFormatOverride(string appId)
        {
            string defaultFormat = "";
            string currentCulture = ThreadUtils.CurrentCulture.Name;

            XElement containerNode = GetUnknownNode(appId, "cultures");

            if (containerNode != null)
            {
                foreach (XElement cultureNode in containerNode.XPathSelectElements("culture"))
                {
                    string id = XUtils.SafeSelectSingle(cultureNode, "id", string.Empty);

                    if (id == currentCulture)
                    {
                        defaultFormat = XUtils.SafeSelectSingle(cultureNode, "defaultTimeFormat", defaultFormat);
                        // Only "24" or "12" survive; any other text, as well as no override, gives
                        // an empty string, which ValidateConfig then checks.
                        if (defaultFormat != "24"
                            && defaultFormat != "12")
                            defaultFormat = "";
                        break; // found right culture node, end search
                    }
                }
            }

            return defaultFormat;
        }

        public static IEnumerable<XElement> GetCustomSkinDefinitions(string appId)
        {
            XElement skinDefinitionNode = GetUnknownNode(appId, "CustomSkins");

            if (skinDefinitionNode != null)
            {
                // Descendants finds Skin elements at any depth under CustomSkins, and ToArray
                // takes a snapshot of the live elements.
                return skinDefinitionNode.Descendants(@"Skin").ToArray();
            }

            return new XElement[0];

        }

        public static FontAppearance GetCultureGridStyleOverrides(string appId)
        {
            // A new FontAppearance with its default values is returned when nothing overrides it.
            FontAppearance gridStyleOverrides = new Navigation.FontAppearance();

            string currentCulture = ThreadUtils.CurrentCulture.Name;

            XElement containerNode = GetUnknownNode(appId, "cultures");

            if (containerNode != null)
            {
                foreach (XElement cultureNode in containerNode.XPathSelectElements("culture"))
                {
                    string id = XUtils.SafeSelectSingle(cultureNode, "id", string.Empty);

                    if (id == currentCulture)
                    {
                        // Only the first FontAppearance under gridStyleOverrides of the matching
                        // culture is used.
                        XElement gridStyleOverridesNode = cultureNode.XPathSelectElement("./gridStyleOverrides/FontAppearance");

                        if (gridStyleOverridesNode == null)
                        {
                            break;      // found the right culture node, but it doesn't override the font appearances
                        }
                        else
                        {
                            try
                            {
                                // The shared serializer is created without locking, so two threads
                                // arriving together may each build one before the field settles;
                                // either works for deserializing.
                                if (fontAppearanceSer == null)
                                    fontAppearanceSer = new XmlSerializer(typeof(FontAppearance));
                                using (XmlReader reader = gridStyleOverridesNode.CreateReader())
                                {
                                    // XmlSerializer maps the element to a FontAppearance; an
                                    // element that does not fit the type throws, and the catch
                                    // rewraps it with the element path.
                                    gridStyleOverrides = (FontAppearance)fontAppearanceSer.Deserialize(reader);
                                }
                                break; // found the right culture node, and used it to override the font appearances
                            }
                            catch (System.Exception ex)
                            {
                                throw new Exception(@"Error deserializing gridStyleOverrides/FontAppearance", ex);
                            }
                        }
                    }
                }
            }

            return gridStyleOverrides;
        }

        /// <summary>
        /// This method returns the new transaction data policy based on the current application.
        /// </summary>
        public static NewTransactionDataPolicy GetNewTransactionDataPolicy()
        {
            // Uses DataConfig.AppId; the private overload taking an appId shares the same core.
            return _GetNewTransactionDataPolicy(DataConfig.AppId);
        }

        /// <summary>
        /// This method returns the new transaction data policy based on the current application. 
        /// This version directly takes in the application name rather than the above where it picks 
        /// it from the config file.
        /// </summary>
        private static NewTransactionDataPolicy GetNewTransactionDataPolicy(string appId)
        {
            return _GetNewTransactionDataPolicy(appId);
        }

        /// <summary>
        /// This method returns the new transaction data policy based on the current application. 
        /// Defaults to the enum's default value if unable to fetch from configuration.
        /// </summary>
        private static NewTransactionDataPolicy _GetNewTransactionDataPolicy(string appId)
        {
            // An absent setting or text that MiscUtils.GetEnumValue cannot map gives a null, and
            // GetValueOrDefault turns it into the enum's zero value.
            return MiscUtils.GetEnumValue<NewTransactionDataPolicy>(ConfigCache.GetUnknownParamSafe(appId, @"newTransactionDataPolicy", null)).GetValueOrDefault();
        }

        public static int GetBaseOrgLevelNumber(string appId)
        {
            // Figure out org level number.
            int levelNum = 1;

            // Defaults to one level; non-numeric text also gives 1 because the parse error is
            // swallowed.
            string levels = ConfigCache.GetUnknownParamSafe(appId, @"orgUnitLevels", "1");
            try
            {
                // How many org-unit levels do we have.
                levelNum = Int32.Parse(levels);
            }
            catch (Exception)
            {
            }

            return levelNum;
        }

        /// <summary>
        /// The setting text is appended without parsing, so "3" gives ORG_UNIT3 and even
        /// non-numeric text is passed through as part of the name.
        /// </summary>
        public static string GetBaseOrgLevel(string appId)
        {
            // Figure out org level number.
            string levels = ConfigCache.GetUnknownParamSafe(appId, @"orgUnitLevels", "1");

            // Create Org-Unit Level
            return @"ORG_UNIT" + levels;
        }

        /// <summary>
        /// Throws when orgUnitLevels is missing, since GetUnknownParam gives null and
        /// Int32.Parse(null) throws, or when it is not a number. With 3 levels, descending true
        /// gives [ORG_UNIT1, ORG_UNIT2, ORG_UNIT3], and descending false gives [ORG_UNIT3,
        /// ORG_UNIT2, ORG_UNIT1].
        /// </summary>
        public static string[] GetOrgLevels(string appId, bool descending)
        {
            // How many org-unit levels do we have.
            int levelNum = Int32.Parse(ConfigCache.GetUnknownParam(appId, @"orgUnitLevels"));
            string[] orgLevels = new string[levelNum];

            if (descending)
            {
                while (levelNum > 0)
                {
                    orgLevels[levelNum - 1] = @"ORG_UNIT" + levelNum.ToString();
                    levelNum -= 1;
                }
            }
            else
            {
                int lastIndex = levelNum;
                for (int x = 0; x < lastIndex; x++)
                {
                    orgLevels[x] = @"ORG_UNIT" + levelNum.ToString();
                    levelNum -= 1;
                }
            }
            return orgLevels;
        }

        public static string GetVmOperator(string appId)
        {
            return ConfigCache.GetUnknownParam(appId, @"VmOperator");
        }

        public static bool GetItemNameAsTitle(string appId)
        {
            return ConfigCache.GetUnknownParamSafe(appId, @"itemNameAsTitle", "false").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static bool GetHideAckErrors(string appId)
        {
            return ConfigCache.GetUnknownParamSafe(appId, @"HideAckErrors", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static bool GetShowDataSource(string appId)
        {
            return ConfigCache.GetUnknownParamSafe(appId, @"showDataSource", "false").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static bool GetShowHistory(string appId)
        {
            return ConfigCache.GetUnknownParamSafe(appId, @"showHistory", "false").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static bool GetEnableAppServerPolling(string appId)
        {
            return ConfigCache.GetUnknownParamSafe(appId, @"GetEnableAppServerPolling", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// If set to anything other than "notset", then will override any value that "ShowNewItemButtonOnNavigators" may be set to.
        /// Defaults to "notset". Returns true if a valid override bool value exists, otherwise false, and MADE NO CHANGES TO overrideValue.
        /// </summary>
        /// <param name="appId">(Required) the app id</param>
        /// <param name="overrideValue">(Required) the override value (if it exists, otherwise unmodified)</param>
        public static bool TryGetShowNewItemButtonOnNavigatorsOverride(string appId, out bool overrideValue)
        {
            bool overrideValueExists = false;

            // overrideValue is set to true before anything else, so it is true whenever the method
            // returns false.
            overrideValue = true;
            string strValue = ConfigCache.GetUnknownParamSafe(appId, @"ShowNewItemButtonOnNavigatorsOverride", "notset");

            // "notset" is both the default and an explicit value meaning no override.
            if (strValue == "notset")
            {
                overrideValueExists = false;
            }
            else
            {
                // Only text that TypeConvertUtils.ToNullableBool turns into a value counts as an
                // override; other text returns false with overrideValue left at true.
                bool? tempVal = TypeConvertUtils.ToNullableBool(strValue);
                if (tempVal.HasValue)
                {
                    overrideValue = (bool)tempVal;
                    overrideValueExists = true;
                }
            }

            return overrideValueExists;
        }

        public static bool GetRestoreLastScreen(string appId)
        {
            return ConfigCache.GetUnknownParamSafe(appId, @"restoreLastScreen", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static LayerInfo GetLayerInfo(string appId)
        {
            // GetUnknownNode returns null when the app has no layers element, and
            // _GetLayerInfoCore then returns null.
            return _GetLayerInfoCore(ConfigCache.GetUnknownNode(appId, "layers"));
        }

        public static LayerInfo GetLayerInfo(XElement appNode)
        {
            // Works on a caller-supplied application element, such as one not yet added to the
            // cache.
            return _GetLayerInfoCore(appNode.XPathSelectElement("layers"));
        }

        private static LayerInfo _GetLayerInfoCore(XElement layersElement)
        {
            LayerInfo result = null;
            // No layers element gives null, whereas a layers element with no layer children gives
            // a LayerInfo over an empty list.
            if (layersElement != null)
            {
                IEnumerable<XElement> layerElements = layersElement.XPathSelectElements("layer");
                List<string> layers = new List<string>();
                foreach (XElement layerElement in layerElements)
                {
                    // XElement.Value is the concatenated text of the layer element, so an element
                    // holding only child elements without text also counts as empty and throws.
                    string layerText = layerElement.Value;
                    if (string.IsNullOrEmpty(layerText))
                    {
                        throw new ConfigurationException("Empty <layer> nodes are not allowed.");
                    }
                    layers.Add(layerText);
                }
                // The layer names are kept in document order.
                result = new LayerInfo(layers);
            }
            return result;
        }

        public static string GetNavigatorOnLoad(string appId)
        {
            return ConfigCache.GetUnknownParamSafe(appId, "navigatorOnLoad", "SelectFirstRowOnLoad");
        }

        public static string GetReportServerUrl(string appId)
        {
            // The appId argument is not used; the value is read for DataConfig.AppId, with an
            // empty string when absent.
            return ConfigCache.GetUnknownParamSafe("reportingServices/url", "");
        }

        public static string GetDefaultReportPath(string appId)
        {
            // Same as the report server URL: read for DataConfig.AppId, with "/" as the default
            // path.
            return ConfigCache.GetUnknownParamSafe("reportingServices/defaultPath", "/");
        }

        public static string GetReportServerService(string appId)
        {
            return ConfigCache.GetUnknownParamSafe("reportingServices/webservice", "");
        }

        public static string GetLPSGateway(string appId)
        {
            // Read for DataConfig.AppId; an empty string means no endpoint is configured.
            return ConfigCache.GetUnknownParamSafe("lpsGateway/endpoint", "");
        }

        private static void _LoadTreeNodesLookup(XElement vmRoot)
        {
            // A new dictionary replaces the old one before filling, so a rebuild drops entries
            // from any earlier VM config.
            _treeNodesLookup = new Dictionary<string, List<string>>();
            foreach (XElement node in VmConfigUtils.GetNodesRecursive(vmRoot))
            {
                // Nodes without an id are skipped, since there would be nothing to record against
                // a screen config.
                string nodeId = node.SafeAttr(@"id");
                if (!string.IsNullOrEmpty(nodeId))
                {
                    // For a node with id "wells" whose config lists screenConfig "cfg1" twice,
                    // "wells" is appended twice under "cfg1"; entries are not deduplicated.
                    foreach (XElement screenConfig in node.XPathSelectElements(@"./config/screenConfigs/screenConfig"))
                    {
                        string screenConfigId = screenConfig.Value;
                        if (!string.IsNullOrEmpty(screenConfigId))
                        {
                            CollectionUtils.AppendToDictList(_treeNodesLookup, screenConfigId, nodeId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One entry of _screenLinksLookup: the screen and screen config that show a link toolbar,
        /// plus the id of the menu item on that toolbar that opens the looked-up screen config.
        /// </summary>
        public class ScreenLinkData
        {
            public string ScreenId { get; set; }

            public string ScreenConfigId { get; set; }

            public string ToolbarItemId { get; set; }
        }

        private static void _LoadScreenLinksLookup(XElement vmRoot)
        {
            // Maps each screen link toolbar id to the (screen id, screen config id) pairs that show
            // it, resolved as SecurityConfigUtils resolves the screen link toolbar item keys.
            Dictionary<string, List<KeyValuePair<string, string>>> screenLinkToolbars = new Dictionary<string, List<KeyValuePair<string, string>>>();
            // Both containers must exist; otherwise the toolbar map stays empty and no screen
            // links are recorded, though the lookup is still reset below.
            VmConfig.ScreenContainerDef screenContainer = vmRoot.GetScreenContainerDef();
            VmConfig.ScreenConfigContainerDef screenConfigContainer = vmRoot.GetScreenConfigContainerDef();
            if ((screenContainer != null) && (screenConfigContainer != null))
            {
                // Only screen configs referenced by the VM config are considered, and ids that the
                // container cannot resolve are dropped.
                foreach (VmConfig.ScreenConfigDef screenConfigDef in vmRoot.GetReferencedScreenConfigIds().Select(id => screenConfigContainer.GetScreenConfig(id)).Where(def => def != null))
                {
                    // A type-screen container expands to the config of each of its type screens;
                    // any other screen config stands for itself.
                    IEnumerable<VmConfig.CoreConfigDef> coreConfigDefs = screenConfigDef.IsTypeScreenContainer ? screenConfigDef.TypeScreens.Select(typeScreen => (VmConfig.CoreConfigDef)typeScreen.Config) : new VmConfig.CoreConfigDef[] { screenConfigDef };
                    foreach (VmConfig.CoreConfigDef coreConfigDef in coreConfigDefs.Where(def => def != null))
                    {
                        VmConfig.ScreenDef screenDef = screenContainer.GetScreen(coreConfigDef.ScreenId);
                        if (screenDef != null)
                        {
                            // The core config's own ScreenLinkToolbarId wins; when it is empty,
                            // the screen definition's config supplies it, otherwise there is no
                            // toolbar.
                            string linkToolbarId = !string.IsNullOrEmpty(coreConfigDef.ScreenLinkToolbarId) ? coreConfigDef.ScreenLinkToolbarId : ((screenDef.Config != null) ? screenDef.Config.ScreenLinkToolbarId : null);
                            if (!string.IsNullOrEmpty(linkToolbarId))
                            {
                                // For toolbar "T" shown by screen "S1" with config "C1", the map
                                // gets T -> [(S1, C1)]; further screens add more pairs under T.
                                CollectionUtils.AppendToDictList(screenLinkToolbars, linkToolbarId, new KeyValuePair<string, string>(screenDef.Id, screenConfigDef.Id));
                            }
                        }
                    }
                }
            }
            // Replaced before filling, so a rebuild drops links from any earlier VM config.
            _screenLinksLookup = new Dictionary<string, List<ScreenLinkData>>();
            XElement menuConfig = vmRoot.GetMenuConfigNodeSafe();
            if (menuConfig != null)
            {
                foreach (XElement linkToolbar in menuConfig.Elements(@"screenLinkToolbar"))
                {
                    // The toolbar's type attribute is matched against the ids gathered above;
                    // toolbars that no referenced screen shows are skipped.
                    string linkToolbarId = linkToolbar.SafeAttr(@"type");
                    if (!string.IsNullOrEmpty(linkToolbarId) && screenLinkToolbars.ContainsKey(linkToolbarId))
                    {
                        foreach (XElement menuItem in linkToolbar.XPathSelectElements(@"./toolbar/menuItem"))
                        {
                            _LoadScreenLinksFromMenuItem(screenLinkToolbars, linkToolbarId, menuItem);
                        }
                    }
                }
            }
        }

        private static void _LoadScreenLinksFromMenuItem(Dictionary<string, List<KeyValuePair<string, string>>> screenLinkToolbars, string linkToolbarId, XElement menuItem)
        {
            // A menu item needs an id, because it becomes the ToolbarItemId of every link it
            // creates.
            string itemId = menuItem.SafeAttr(@"id");
            if (!string.IsNullOrEmpty(itemId))
            {
                foreach (XElement screenConfig in menuItem.XPathSelectElements(@"./tag/action/config/screenConfig"))
                {
                    string screenConfigId = screenConfig.Value;
                    if (!string.IsNullOrEmpty(screenConfigId))
                    {
                        // Every screen that shows the toolbar gets its own entry. With T -> [(S1,
                        // C1), (S2, C2)] and menu item "m" opening config "C9", the lookup gains
                        // C9 -> [{S1, C1, m}, {S2, C2, m}].
                        foreach (ScreenLinkData link in screenLinkToolbars[linkToolbarId].Select(screenId => new ScreenLinkData() { ScreenId = screenId.Key, ScreenConfigId = screenId.Value, ToolbarItemId = itemId }))
                        {
                            CollectionUtils.AppendToDictList(_screenLinksLookup, screenConfigId, link);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the StatusPaneMessageCapacity
        /// </summary>
        /// <returns></returns>
        public static int GetStatusPaneMessageCapacity()
        {
            EnsureConfigLoad();
            int statusMessageQueueCapacity;
            // The global text is parsed as an int; an absent element gives "500", and unparseable
            // text also ends at 500.
            if (Int32.TryParse(GetRawValueSafe("./global/StatusPaneMessageCapacity", "500"), out statusMessageQueueCapacity))
            {
                return statusMessageQueueCapacity;
            }
            return 500; // Default value
        }

        /// <summary>
        /// Use this function if the Viewmodel Config document has already been loaded at the local level for optimization purposes.
        /// </summary>
        /// <param name="vmRoot"></param>
        public static void SetVmConfigForScreenConfigLookups(XElement vmRoot)
        {
            // A null root leaves both existing lookups untouched; otherwise both are rebuilt from
            // the supplied root.
            if (vmRoot != null)
            {
                _LoadTreeNodesLookup(vmRoot);
                _LoadScreenLinksLookup(vmRoot);
            }
        }

        private static void _EnsureScreenConfigLookupsLoad()
        {
            EnsureConfigLoad();
            XElement vmRootComplete = null;
            // The combined VM config document is fetched only when at least one lookup is missing,
            // and at most once for both.
            if ((_treeNodesLookup == null) || (_screenLinksLookup == null))
            {
                vmRootComplete = VmConfigUtils.GetCombinedVmConfigDoc();
            }
            if (_treeNodesLookup == null)
            {
                _LoadTreeNodesLookup(vmRootComplete);
            }
            if (_screenLinksLookup == null)
            {
                _LoadScreenLinksLookup(vmRootComplete);
            }
        }

        public static List<string> GetTreeNodesByScreenConfig(string screenConfigId) 
        {
            _EnsureScreenConfigLookupsLoad();
            List<string> treeNodes = null;
            // Returns the stored list itself, so callers must not change it, or null when no tree
            // node lists the screen config.
            _treeNodesLookup.TryGetValue(screenConfigId, out treeNodes);
            return treeNodes;
        }

        public static List<ScreenLinkData> GetScreenLinksByScreenConfig(string screenConfigId) 
        {
            _EnsureScreenConfigLookupsLoad();
            List<ScreenLinkData> screenLinkData = null;
            // Null, not an empty list, when no link leads to the screen config.
            _screenLinksLookup.TryGetValue(screenConfigId, out screenLinkData);
            return screenLinkData;
        }

        private static void EnsureConfigLoad()
        {
            // Every reader calls this before querying the desktop tree.
            _EnsureConfigLoad(ref _configXml, AppConfigPlatformTarget.Desktop);
        }

        private static void _EnsureConfigLoad(ref XElement configXml, AppConfigPlatformTarget target = AppConfigPlatformTarget.Desktop)
        {
        }

        private static bool EnsureConfigIsLatest()
        {
            return true;
        }

        public static void ClearCache()
        {
            // Acquire write:exclusive lock
            using (new WriterLock(_lock))
            {
                // Both trees and configHash are reset in one writer section, so no reader sees a
                // cleared tree with old cached values; the screen-config lookups and _blobConfigs
                // are left as they are.
                _configXml = null;
                _mobileConfigXml = null;
                if (configHash != null)
                {
                    // Cleared rather than replaced, so other code holding the same dictionary sees
                    // it emptied.
                    configHash.Clear();
                }
            } // Release write:exclusive lock
        }

        /// <summary>
        /// Checks the current app's date and time format overrides for the current thread culture.
        /// An empty override, meaning none configured, is passed to the DateUtils checks as well,
        /// and the first failing check throws ConfigurationException.
        /// </summary>
        public static void ValidateConfig()
        {
            // Check all date number formats contain slash, decimal, dash depending on current culture date format, no time chars.
            if (DateUtils.FormatStringHasTimeComponent(GetDefaultDateFormatOverride(DataConfig.AppId)))
            {
                throw new ConfigurationException("Invalid AppConfig: defaultDateFormat cannot contain time characters." +
                            System.Environment.NewLine + "Use defaultTimeFormat to specify time formatting.");
            }

            // Check all time/date number formats have no date, ampm, contain : or 24 depending on region settings.
            if (DateUtils.FormatStringHasDateComponent(GetDefaultTimeFormatOverride(DataConfig.AppId)))
            {
                throw new ConfigurationException("Invalid AppConfig: defaultTimeFormat cannot contain date characters." +
                            System.Environment.NewLine + "Use defaultDateFormat to specify date formatting.");
            }

        }

        /// <summary>
        /// Copies the settings of the application nodes named by an "extends" attribute into the extending application nodes.
        /// </summary>
        /// <param name="configXml"></param>
        private static void _FixupTemplateNodes(XElement configXml)
        {
            // Expects a loaded tree and throws AppLogicException when given null.
            if (configXml == null)
            {
                throw new AppLogicException("configXml must be initialized before calling _FixupTemplateNodes");
            }

            // Each application element that has an extends attribute gets the missing settings of
            // its whole extends chain.
            foreach (XElement templatedAppNode in configXml.XPathSelectElements(@"application[@extends]"))
            {
                CopyAllAncestorNodes(templatedAppNode, configXml);
            }
        }

        private static void CopyAllAncestorNodes(XElement templatedAppNode, XElement configXml)
        {
            // Walks the chain from the extending node upward. For A extends B and B extends C, A
            // first receives missing settings from B, then from C, so nearer ancestors win.
            XElement currentNode = templatedAppNode;
            while (currentNode != null)
            {
                XElement sourceNode = GetSourceAppNode(currentNode, configXml);
                if (sourceNode == null)
                    break;

                // Copies always go into the original extending node, not into the intermediate
                // ancestors.
                CopyNodesFromSource(sourceNode, templatedAppNode);
                currentNode = sourceNode;
            }
        }

        private static XElement GetSourceAppNode(XElement appNode, XElement configXml)
        {
            // The extends attribute is recognised in any letter case; without one the walk stops.
            if (!appNode.Attributes().Any(attr => attr.Name.LocalName.ToLowerInvariant() == "extends"))
                return null;

            // An extends id that names no application gives null, which also ends the walk.
            string sourceAppId = appNode.SafeAttr(@"extends");
            return configXml.XPathSelectElement(GetAppNodeXPath(sourceAppId));
        }

        private static void CopyNodesFromSource(XElement fromAppNode, XElement toAppNode)
        {
            foreach (XElement sourceElement in fromAppNode.Descendants())
            {
                // Every descendant of the source, at any depth, is tested against the direct
                // children of the target by name, and a deep copy is appended only when no such
                // child exists, so elements already in the target win.
                if (toAppNode.Element(sourceElement.Name) == null)
                {
                    toAppNode.Add(new XElement(sourceElement));
                }
            }
        }

        public static bool ManualConfigDirIsSet
        {
            get
            {
                using (new ReaderLock(_lock))
                {
                    // Read under the lock so a concurrent ManualConfigDir set is seen in full.
                    return configDirIsManuallySet;
                }
            }
        }

        public static string ManualConfigDir
        {
            get
            {
                using (new ReaderLock(_lock))
                {
                    return configDir;
                }
            }
            set
            {
                using (new WriterLock(_lock))
                {
                    // The directory and the flag are written in the same writer section, so a
                    // reader never sees the flag without the directory.
                    configDir = value;
                    configDirIsManuallySet = true;
                }
            }
        }

        public static void SetConfig(XElement node)
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    if (node != null)
                    {
                        // A deep copy is cached, so later changes the caller makes to its node do
                        // not reach the cache.
                        _configXml = new XElement(node);
                    }
                    else
                    {
                        // A null node installs an empty config element, so queries find nothing
                        // instead of throwing on a null tree.
                        _configXml = new XElement("config");
                    }

                    // A new dictionary drops every cached value of the previous tree; _blobConfigs
                    // and the screen-config lookups are not reset.
                    configHash = new Dictionary<string, string>();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Invalid config file - please check the ConfigFile entry in the applications .config file", ex);
            }
        }

        public static bool LoadFromLocalCache()
        {
            try
            {
                // Reads the same storage key that WriteToLocalCache writes.
                string text = StorageUtils.LoadString(Constants.ConfigXmlCacheFile);
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // SetConfig copies the parsed tree and resets configHash. Any failure,
                    // including malformed XML, is swallowed and reported only as false.
                    SetConfig(XElement.Parse(text));
                    return true;
                }
            }
            catch (Exception) { }

            return false;
        }

        public static void WriteToLocalCache()
        {
            // Saves the live tree's XML text so that LoadFromLocalCache can restore it later; a
            // null tree makes ToString throw here.
            StorageUtils.SaveString(Constants.ConfigXmlCacheFile, _configXml.ToString());
        }

        public static XDocument GetConfigFileDocument(string configFile)
        {
            return GetConfigFileDocument(DataConfig.AppId, null, configFile, null);
        }

        public static XDocument GetConfigFileDocument(string configFile, XElement configFileNode)
        {
            return GetConfigFileDocument(DataConfig.AppId, null, configFile, configFileNode);
        }

        public static XDocument GetConfigFileDocument(string appId, string configFile)
        {
            return GetConfigFileDocument(DataConfig.AppId, null, configFile, null);
        }

        public static XDocument GetConfigSubDirFileDocument(string configFile, string subDir)
        {
            return GetConfigFileDocument(DataConfig.AppId, subDir, configFile, null);
        }

        public static XDocument GetConfigSubDirFileDocument(string configFile, string subDir, XElement configFileNode)
        {
            return GetConfigFileDocument(DataConfig.AppId, subDir, configFile, configFileNode);
        }

        public static XDocument GetConfigSubDirFileDocument(string appId, string configFile, string subDir)
        {
            return GetConfigFileDocument(DataConfig.AppId, subDir, configFile, null);
        }

		public static XDocument GetConfigFileDocument(string appId, string subDir, string configFile, XElement configFileNode)
		{
			return null;
		}

		public static XDocument GetConfigFullPathFileDocument(string fullPathConfigFile)
		{
			return null;
		}

		public static List<NameValuePair> GetConfigFileGroupNameValXElem(string appId, string configFileRootName)
        {
            List<KeyValuePair<string, XDocument>> group = GetConfigFileDocGroup(appId, configFileRootName);
            List<NameValuePair> groupOut = CollectionUtils.CreateList(group.Count, (Func<NameValuePair>)null);
            for (int i = 0; i < group.Count; i++)
            {
                groupOut[i] = new NameValuePair(group[i].Key, group[i].Value.Root);
            }
            return groupOut;
        }

        public static List<KeyValuePair<string, XDocument>> GetConfigFileDocGroup(string configFileRootName)
        {
            return GetConfigFileDocGroup(DataConfig.AppId, configFileRootName);
        }

        /// <summary>
        /// Returns the XDocument(s) identified by the supplied configFileRootName (due to the naming convention, that's why
        /// it's called configFileRootName). In practice this routine is used for fetching the VM Config as it supports both
        /// single and multi file VM configs as well as app-level overrides.
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="configFileRootName"></param>
        /// <returns></returns>
        public static List<KeyValuePair<string, XDocument>> GetConfigFileDocGroup(string appId, string configFileRootName)
        {
            List<KeyValuePair<string, XDocument>> groupOut = new List<KeyValuePair<string,XDocument>>();

            XElement configFileRootNode = GetUnknownNode(appId, configFileRootName);
            if (configFileRootNode != null)
            {
                // Child elements decide the shape: text-only content means a single file, and
                // child elements mean a group.
                List<XElement> configGroup = configFileRootNode.Elements().ToList();
                // For <vmConfigDoc>main</vmConfigDoc>, a single pair keyed by the root name is
                // returned.
                if (configGroup.Count == 0)
                {
                    // Just a file by itself.
                    groupOut.Add(new KeyValuePair<string, XDocument>(
                        configFileRootName, GetConfigFileDocument(configFileRootName)));
                }
                else
                {
                    // For <vmConfigDocs><base>a</base><extension>b</extension></vmConfigDocs>, the
                    // pairs are keyed "base" and "extension", in document order, each with its own
                    // element passed along.
                    foreach (XElement configGroupItem in configGroup)
                    {
                        groupOut.Add(new KeyValuePair<string, XDocument>(
                            configGroupItem.Name.ToString(), GetConfigFileDocument(string.Empty, configGroupItem)));
                    }
                }
            }
            return groupOut;
        }

        /// <summary>
        /// Finds the config file root name, RootName, and any additional names in config, and returns them as a pair. This is intended as a
        /// last minute support utility to allow context of the RootName for naming log files, traceing etc via a caller whom only provides
        /// an XDocument. All other usages are predicated on the name having been passed when fetching by either the VmConfigDoc or ScriptGroup
        /// concept. The supplied XElement is the actual node which should be something like "myrootname" in the example:
        /// <vmConfigDoc>
        ///     <vmConfigDoc>myrootname</vmConfigDoc>
        ///         or
        ///     <vmConfigDocs>
        ///         <base>myrootname</base>
        ///     </vmConfigDocs>
        /// 
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="configFileRootName"></param>
        /// <returns></returns>
        public static KeyValuePair<string, List<string>>? GetConfigFileDocGroupNameData(string appId, string configFileRootName)
        {
            return GetConfigFileDocGroupNameData(GetUnknownNode(appId, configFileRootName));
        }

        /// <summary>
        /// This function overloads the one above it - but simply operates with the XElement
        /// Attempts to return the RootName of the node from which this XElement derives from, and any additional (base node contents
        /// entries
        /// </summary>
        /// <param name="configFileRootNode"></param>
        /// <returns></returns>
        public static KeyValuePair<string, List<string>>? GetConfigFileDocGroupNameData(XElement configFileRootNode)
        {
            KeyValuePair<string, List<string>>? result = null;
            if (configFileRootNode != null)
            {
                string baseName = null;
                List<string> extensionNames = new List<string>();

                //  Proceed through the elements underneath the located element
                //  categorize them as the base node (rootName) and the rest a vairous others - which are currently just extensions.
                List<XElement> configGroup = configFileRootNode.Elements().ToList();

                // For <vmConfigDoc>myrootname</vmConfigDoc> the base name is myrootname and the
                // extension list is empty.
                if (configGroup.Count == 0)
                {
                    // The RootName is the (if no base nodes found its the only possibility)
                    baseName = configFileRootNode.Value;
                }
                else
                {
                    foreach (XElement item in configGroup)
                    {
                        // Children are named by local name. With two base elements the last one
                        // wins, and every extension value is kept in order.
                        switch (item.Name.LocalName)
                        {
                            case "base":
                                baseName = item.Value;
                                break;
                            case "extension":
                                extensionNames.Add(item.Value);
                                break;
                            default:
                                // Any other child name, such as <override>, throws, so new kinds
                                // of group entry must be added here.
                                throw new UnhandledCaseException(item.Name.LocalName);
                        }
                    }
                }

                // The base name stays null when a group has only extension children.
                result = new KeyValuePair<string, List<string>>(baseName, extensionNames);
            }
            return result;
        }

        public static List<string> GetScriptFileList(string appId, string scriptGroupRootName)
        {
            List<string> groupOut = new List<string>();

            XElement configFileRootNode = GetUnknownNode(appId, scriptGroupRootName);
            if (configFileRootNode != null)
            {
                List<XElement> configGroup = configFileRootNode.Elements().ToList();
                // A text-only root, such as <scripts>a.js</scripts>, has no child elements and
                // gives an empty list; only child element values are collected.
                if (configGroup.Count > 0)
                {
                    foreach (XElement configGroupItem in configGroup)
                    {
                        groupOut.Add(configGroupItem.Value);
                    }
                }
            }
            return groupOut;
        }

        public static string StartupPath
        {
            [DebuggerStepThrough]
            get
            {
                return _StartupPath;
            }
        }

        private static string _StartupPath
        {
            get 
            {
                return string.Empty;
            }
        }

        public static void AddOrReplaceAppNode(XElement node)
        {
            // Nodes that are null or lack an id attribute are ignored.
            if (node != null)
            {
                string appId = node.SafeAttr(@"id");
                if (!string.IsNullOrEmpty(appId))
                {
                    EnsureConfigLoad();
                    // The existence check and RemoveAppId run outside the writer lock because both
                    // take _lock themselves and the lock does not allow recursion.
                    if (_GetRawElementSafe(GetAppNodeXPath(appId), false) != null)
                    {
                        // Also purges the old app's cached values, so getters re-read them from
                        // the new node.
                        ConfigCache.RemoveAppId(appId);
                        using (new WriterLock(_lock))
                        {
                            // XContainer.Add inserts the element itself when it has no parent, so
                            // the caller's node becomes part of the cached tree; an element that
                            // already has a parent is copied instead.
                            _configXml.Add(node);
                        }
                    }
                    else
                    {
                        // Acquire write:exclusive lock
                        using (new WriterLock(_lock))
                        {
                            _configXml.Add(node);
                        }
                    } // Release write:exclusive lock
                }
            }
        }

        public static void AddSqlCeAppId(string appId, string connectString, string dbDescription)
        {
            EnsureConfigLoad();
            // The generated application is hidden, so GetApplicationsList and GetAppIdsWithFeatres
            // never show it; an existing app with the same id is replaced.
            AddOrReplaceAppNode(new XElement(@"application",
                    new XAttribute(@"id", appId),
                    new XAttribute(@"hidden", @"true"),
                        new XElement(@"description", dbDescription),
                        new XElement(@"database",
                            new XElement(@"driver", @"SQLSERVERCE"),
                            new XElement(@"sqlsyntax", @"SQLSERVERCE"),
                            new XElement(@"connectString", connectString)),
                        new XElement(@"concurrencyMode", @"row")
                    ));
        }

        public static void AddSQLiteAppId(string appId, string connectString, string dbDescription)
        {
            EnsureConfigLoad();
            AddOrReplaceAppNode(new XElement(@"application",
                    new XAttribute(@"id", appId),
                    new XAttribute(@"hidden", @"true"),
                        new XElement(@"description", dbDescription),
                        new XElement(@"database",
                            new XElement(@"driver", @"SQLITE"),
                            new XElement(@"sqlsyntax", @"SQLITE"),
                            new XElement(@"connectString", connectString)),
                        new XElement(@"concurrencyMode", @"row")
                    ));
        }

        public static void AddSqlServerAppId(string appId, string connectString, string dbDescription)
        {
            // Same shape as the SQL Server CE node, with SQLSERVER as both driver and syntax.
            AddOrReplaceAppNode(new XElement("application",
                    new XAttribute("id", appId),
                    new XAttribute("hidden", "true"),
                        new XElement("description", dbDescription),
                        new XElement("database",
                            new XElement("driver", "SQLSERVER"),
                            new XElement("sqlsyntax", "SQLSERVER"),
                            new XElement("connectString", connectString)),
                        new XElement("concurrencyMode", "row")
                ));
        }

        public static void AddOracleAppId(string appId, string connectString, string dbDescription)
        {
            // Oracle uses ORACLE as the driver but ORACLESQL92 as the SQL syntax.
            AddOrReplaceAppNode(new XElement("application",
                new XAttribute("id", appId),
                new XAttribute("hidden", "true"),
                    new XElement("description", dbDescription),
                    new XElement("database",
                        new XElement("driver", "ORACLE"),
                        new XElement("sqlsyntax", "ORACLESQL92"),
                        new XElement("connectString", connectString)),
                    new XElement("concurrencyMode", "row")
            ));
        }

        public static void AddAppId(string appId, string driver, string sqlSyntax, string connectString, string dbDescription)
        {
            // General form of the Add*AppId helpers, taking driver and syntax from the caller; the
            // node is hidden with row concurrency.
            AddOrReplaceAppNode(new XElement("application",
                new XAttribute("id", appId),
                new XAttribute("hidden", "true"),
                    new XElement("description", dbDescription),
                    new XElement("database",
                        new XElement("driver", driver),
                        new XElement("sqlsyntax", sqlSyntax),
                        new XElement("connectString", connectString)),
                    new XElement("concurrencyMode", "row")
            ));

        }

        /// <summary>
        /// Removes the appId from the _configXml. No supported for templated nodes - only removes self-defined connection nodes.
        /// </summary>
        /// <param name="appId"></param>
        public static void RemoveAppId(string appId)
        {
            // Uses the same "@id = " form as GetUnknownParamSafe, so it is a prefix of every cache
            // key for this app's parameter lookups.
            string xpath = String.Format(@"application[@id = '{0}']", appId);

            EnsureConfigLoad();

            // Acquire write:exclusive lock
            using (new WriterLock(_lock))
            {
                XElement node = _configXml.XPathSelectElement(xpath);
                // An unknown app id throws, and nothing is removed from the cache in that case.
                if (node == null)
                    throw new ConfigurationException(String.Format("Node not found : xpath : {0}", xpath));

                // Remove all the cached configHash items cached for this appId
                List<string> keysToRemove = new List<string>();
                foreach (string key in configHash.Keys)
                {
                    // The closing quote and bracket in the prefix keep app "a" from matching keys
                    // of app "ab". Keys built with GetAppNodeXPath's spacing, or attribute keys of
                    // other apps, do not match.
                    if (key.StartsWith(xpath))
                    {
                        keysToRemove.Add(key);      // Mark for removal
                    }
                }

                // remove the keys (cannot modify collection while iterating it)
                foreach (string key in keysToRemove)
                {
                    configHash.Remove(key);         // Remove
                }

                // Remove the appId node from the current _configXml
                node.Remove();

            } // Release write:exclusive lock
        }

        /// <summary>
        /// Generates a database node for a SQL Server Compact database file path.
        /// </summary>
        public static XElement GetCeDatabaseNode(string connectString)
        {
            // Only builds the element; inserting it is left to ReplaceDatabaseNode or a
            // caller-built application node.
            return new XElement("database", 
                new XElement("driver", "SQLSERVERCE"),
                new XElement("sqlsyntax", "SQLSERVERCE"),
                new XElement("connectString", connectString));
        }

        /// <summary>
        /// Replaces the in-memory database connect string of the given app and drops its cached value.
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="newConnectString"></param>
        public static void ReplaceDatabaseConnectString(string appId, string newConnectString)
        {
            // The live connectString element is fetched before the writer lock is taken, because
            // GetUnknownNode takes the read lock itself.
            XElement cs = GetDBConnectNode(appId);

            // Acquire exclusive:write lock
            using (new WriterLock(_lock))
            {
                // Remove pre-fetched connect string.
                configHash.Remove(GetDbConnectStringXPath(appId));

                // Update in-memory Avocet configuration.
                cs.Value = newConnectString;
            }
        }

        public static XElement ReplaceDatabaseNode(XElement replacementNode)
        {
            // Finds the database element under DataConfig.AppId, before the writer lock is taken.
            XElement db = GetUnknownNodeSafe(@"database");

            // Acquire exclusive:write lock
            using (new WriterLock(_lock))
            {
                // Update in-memory Avocet configuration.
                db.ReplaceWith(replacementNode);
                // Replacing the whole dictionary drops cached values for every app, not only the
                // edited one.
                configHash = new Dictionary<string, string>();
            }

            return replacementNode;
        }

        /// <summary>
        /// Returns the names of all namespaces and assemblies references via avocet configuration (i.e. located in the current application)
        /// </summary>
        /// <returns></returns>
        public static string[] GetAssemblyNames(string appId, GetAssemblyLocationEnum assemblyLocation)
        {
            List<string> targetContainers = new List<string>();
            // A Set keeps each name once, so an assembly listed in both containers, or matching a
            // built-in namespace, appears only once.
            Set<string> outList = new Set<string>();
            switch (assemblyLocation)
            {
                case GetAssemblyLocationEnum.Client:
                    targetContainers.Add(@"clientObjects");
                    outList.Add("Velroren.AvocetVM.ClientObjects");
                    break;
                case GetAssemblyLocationEnum.Server:
                    targetContainers.Add(@"serverObjects");
                    outList.Add("Velroren.AvocetVM.ServerObjects");
                    break;
                case GetAssemblyLocationEnum.Both:
                    targetContainers.Add(@"clientObjects");
                    targetContainers.Add(@"serverObjects");
                    outList.Add("Velroren.AvocetVM.ClientObjects");
                    outList.Add("Velroren.AvocetVM.ServerObjects");
                    break;
                default:
                    // Any enum value other than the three handled throws before the config is
                    // read.
                    throw new UnhandledCaseException(assemblyLocation);
            }

            foreach (string targetContainer in targetContainers)
            {
                XElement containerElem = GetUnknownNodeSafe(appId, targetContainer);
                if (containerElem != null)
                {
                    IEnumerable<XElement> assemblyElements = containerElem.XPathSelectElements("assembly");
                    foreach (XElement assemElem in assemblyElements)
                    {
                        if (!String.IsNullOrEmpty(assemElem.Value))
                        {
                            // Values are trimmed, so " MyCo.Objects " becomes "MyCo.Objects";
                            // whitespace-only entries are dropped.
                            string trimmedValue = assemElem.Value.Trim();
                            if (!string.IsNullOrEmpty(trimmedValue))
                                outList.Add(trimmedValue);
                        }
                    }
                }
            }
            // The built-in namespaces are always included, even when the app lists no assembly
            // elements.
            return outList.ToArray();
        }

        public static void SetLicensePath(string licenseFilePath)
        {
            // Writes only to configHash, not to the tree. GetLicensePath reads this key through
            // GetRawValue and receives the seeded path as a cache hit, until ClearCache or
            // SetConfig drops it.
            _SetCacheValue(@"./global/licenseFilePath", licenseFilePath);
        }

        public static string GetLicensePath()
        {
            // The app-level licenseFilePath wins, then the global path, which throws when absent
            // and uncached. Spaces, tabs and newlines are stripped, so "C:\Lic Files\a.lic"
            // becomes "C:\LicFiles\a.lic".
            return (GetUnknownParamSafe(DataConfig.AppId, @"licenseFilePath", (string)null) ?? GetRawValue(@"./global/licenseFilePath")).Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty);
        }

        public static int GetLicenseTryCount()
        {
            int count = 5;

            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "licenseTryCount");

            // Absent gives 5, but text that TryParse cannot read sets the count to 0, because
            // TryParse always overwrites its out value.
            if (node != null)
                Int32.TryParse(node.Value.ToString(), out count);

            return count;
        }

        public static int GetLicenseTryInterval()
        {
            int timeOutInterval = 3000;

            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "licenseTryInterval");

            // Same rule as the try count: 3000 when absent, and 0 when the text is not an integer.
            if (node != null)
                Int32.TryParse(node.Value.ToString(), out timeOutInterval);

            return timeOutInterval;
        }

        public static string GetLicenseProject()
        {
            // App-level value first, then the global element through GetRawValue, which throws
            // when neither exists.
            return (GetUnknownParamSafe(DataConfig.AppId, @"licenseProject", (string)null) ?? GetRawValue(@"./global/licenseProject"));
        }

        public static bool GetUiSettings()
        {
            bool result;
            // TryParse leaves result false on failure, so only text such as "true" or "True"
            // enables the setting.
            bool.TryParse(GetRawValueSafe(@"./global/secureUIDialog", "false"), out result);
            return result;
        }

        /// <summary>
        /// Gets the default sort order for History Navigators
        /// Valid values are "asc" and "desc"
        /// </summary>
        /// <returns></returns>
        internal static string GetDefaultHistorySortOrder(string appID)
        {
            // Returns "asc", "desc" or null. Values are compared in lower case, so "NewToOld"
            // gives "desc", "OldToNew" gives "asc", and any other text gives null.
            string sortOrder = null;

            try
            {
                sortOrder = ConfigCache.GetUnknownParamSafe(appID, @"defaultHistorySortOrder", null);
            }
            catch (Exception)
            {
                sortOrder = null;
            }

            if (!String.IsNullOrEmpty(sortOrder))
            {
                if (sortOrder.ToLower().Equals(@"asc") || sortOrder.ToLower().Equals(@"desc"))
                {
                    return sortOrder.ToLower();
                }
                else if (sortOrder.ToLower().Equals(@"newtoold"))
                {
                    return @"desc";
                }
                else if (sortOrder.ToLower().Equals(@"oldtonew"))
                {
                    return @"asc";
                }

            }

            sortOrder = null;

            return sortOrder;
        }

        private static bool GetEnableSPSavesFlag()
        {
            bool isEnableSPSaves = true;

            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "enableSPSaves");

            // Absent gives true, but unreadable text gives false because TryParse resets its out
            // value.
            if (node != null)
                Boolean.TryParse(node.Value.ToString(), out isEnableSPSaves);

            return isEnableSPSaves;
        }

        private static bool GetIsSelectHistLatestDaigEditor()
        {
            bool isSelectHistLatestDaigmEditor = false;

            // The element name is read exactly as spelled in config,
            // SelectLatestRecordInHistoryViaDaigram; absent or unreadable text gives false.
            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "SelectLatestRecordInHistoryViaDaigram");

            if (node != null)
                Boolean.TryParse(node.Value.ToString(), out isSelectHistLatestDaigmEditor);

            return isSelectHistLatestDaigmEditor;
        }

        private static bool GetUseHintForOracleEventTransactionFlag()
        {
            // Absent gives true; text Boolean.TryParse cannot read gives false.
            bool useHintForOracleEventTransaction = true;

            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "useHintForOracleEventTransaction");

            if (node != null)
                Boolean.TryParse(node.Value.ToString(), out useHintForOracleEventTransaction);

            return useHintForOracleEventTransaction;
        }

        public static bool IsEnableSPSaves
        {
            // Reads configuration on every get until the setter assigns a value, which then holds
            // for all callers of this static property.
            get { return (_enableSPSavesFake == null) ? GetEnableSPSavesFlag() : (bool)_enableSPSavesFake; }
            set { _enableSPSavesFake = value; }
        }

        public static bool SelectLatestRecordInHistoryViaDaigram
        {
            get { return (_isHistLatestDaigEditorFake == null) ? GetIsSelectHistLatestDaigEditor() : (bool)_isHistLatestDaigEditorFake; }
            set { _isHistLatestDaigEditorFake = value; }
        }

        private static bool _GetUTCOffsetForEmailTemplateFlag()
        {
            bool isGetUTCOffsetFlag = true;

            // Absent gives true; present but unreadable text gives false.
            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "UTCOffsetForEmailTemplate");

            if (node != null)
                Boolean.TryParse(Convert.ToString(node.Value), out isGetUTCOffsetFlag);

            return isGetUTCOffsetFlag;
        }

        public static bool IsUTCOffsetForEmailTemplate
        {
            get { return (_UTCOffsetForEmailTemplate == null) ? _GetUTCOffsetForEmailTemplateFlag() : (bool)_UTCOffsetForEmailTemplate; }
            set { _UTCOffsetForEmailTemplate = value; }

        }

        private static bool _GetShowHistoryRangeFlag()
        {
            bool showHistoryRange = false;

            // Absent or unreadable text gives false.
            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "showHistoryRange");

            if (node != null)
                Boolean.TryParse(Convert.ToString(node.Value), out showHistoryRange);

            return showHistoryRange;
        }


        public static bool IsShowHistoryRange
        {
            get { return (_showHistoryRange == null) ? _GetShowHistoryRangeFlag() : (bool)_showHistoryRange; }
            set { _showHistoryRange = value; }
        }

        private static bool _GetGORAllocCalcFromConstantFlag()
        {
            bool GORAllocCalcFromConstant = false;

            // Absent or unreadable text gives false.
            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "GORAllocCalcFromConstant");

            if (node != null)
                Boolean.TryParse(Convert.ToString(node.Value), out GORAllocCalcFromConstant);

            return GORAllocCalcFromConstant;
        }


        public static bool IsGORAllocCalcFromConstant
        {
            get { return (_gorAllocCalcFromConstant == null) ? _GetGORAllocCalcFromConstantFlag() : (bool)_gorAllocCalcFromConstant; }
            set { _gorAllocCalcFromConstant = value; }
        }


        public static bool UseHintForOracleEventTransaction
        {
            // Same override rule as IsEnableSPSaves: an assigned value replaces the config lookup
            // for all callers.
            get { return (_useHintForOracleEventTransactionFake == null) ? GetUseHintForOracleEventTransactionFlag() : (bool)_useHintForOracleEventTransactionFake; }
            set { _useHintForOracleEventTransactionFake = value; }
        }

        public static int BlockSizeSPSaves
        {
            get
            {
                // 2500 when blockSizeSPSaves is absent; text that is not an integer gives 0
                // through TryParse.
                int blockSize = 2500;

                XElement node = GetUnknownNodeSafe(DataConfig.AppId, "blockSizeSPSaves");

                if (node != null)
                    Int32.TryParse(node.Value.ToString(), out blockSize);

                return blockSize;
            }
        }

        public static bool PublisherDeleteZipFiles
        {
            get
            {
                bool publisherDeleteZipFiles = false;

                // Read from the element named publisherDeleteFiles; absent or unreadable text
                // gives false.
                XElement node = GetUnknownNodeSafe(DataConfig.AppId, "publisherDeleteFiles");

                if (node != null)
                    Boolean.TryParse(node.Value.ToString(), out publisherDeleteZipFiles);

                return publisherDeleteZipFiles;
            }
        }

        private static bool _strictNonConcurrency = false;

        /// <summary>
        /// A process-wide flag held only in memory; no configuration is read for it.
        /// </summary>
        public static bool StrictNonConcurrency
        {
            get
            {
                return _strictNonConcurrency;
            }
            set
            {
                _strictNonConcurrency = value;
            }
        }

        public static bool IsEnablePerformanceTrace
        {
            // Absent performanceTrace gives true, unreadable text gives false, and an assigned
            // value overrides both.
            get { return (_enablePerformanceTrace == null) ? GetPerformanceTraceFlag() : (bool)_enablePerformanceTrace; }
            set { _enablePerformanceTrace = value; }
        }

        public static string PerformanceTraceDir
        {
            // The directory comes from config while no trace flag has been assigned; after
            // IsEnablePerformanceTrace is set, the stored _performanceTraceDir is returned, which
            // stays null unless this setter was used.
            get { return (_enablePerformanceTrace == null) ? GetPerformanceTraceDirectory() : _performanceTraceDir; }
            set { _performanceTraceDir = value; }
        }

        private static string GetPerformanceTraceDirectory()
        {
            string dir = null;

            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "traceDir");

            // The text of traceDir is returned as written; null when the element is absent.
            if (node != null)
                dir = node.Value.ToString();

            return dir;
        }

        private static bool GetPerformanceTraceFlag()
        {
            bool isEnableTrace = true;

            XElement node = GetUnknownNodeSafe(DataConfig.AppId, "performanceTrace");

            if (node != null)
                Boolean.TryParse(node.Value.ToString(), out isEnableTrace);

            return isEnableTrace;
        }

        public static string GetEncryptMailSettings(string appId)
        {
            // An empty string means no cryptoMailSettings element for the app.
            return ConfigCache.GetUnknownParamSafe(appId, "cryptoMailSettings", "");
        }

    }
}
