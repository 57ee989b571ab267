/*
 * Bundles host, screen-id, item-selection, date, filter, option and context values with a config
 * XML node, and answers lookups of named arguments stored in that XML. Every parameterised
 * constructor funnels into one of two initializers: `_Initialize` sets the input-form host and
 * `_InitializeMobile` sets the screen host and primary transaction type. Whichever host is not
 * passed stays null. Both initializers deep-copy the config XML and keep item selections and
 * context data by reference. The lookup methods accept two argument layouts in the XML: a
 * capitalised `Args Key` element with a `Value` child, and a lower-case `args` element with `key`
 * and `value` attributes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;

using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.UI;



namespace Velroren.AvocetVM.Client.Screens
{
    public class NavigationParams : INavigationParams
    {
        #region Properties

        /// <summary>
        /// Set only by the screen-host constructor or by `Clone`, so it stays null for objects
        /// built through any `IInputFormHost` constructor.
        /// </summary>
        private IScreenHost _screenHost = null;

        public IScreenHost ScreenHost
        {
            [DebuggerStepThrough]
            get => _screenHost;

            [DebuggerStepThrough]
            set { _screenHost = value; }
        }

        /// <summary>
        /// Like `_screenHost`, only the screen-host constructor and `Clone` give this a value.
        /// </summary>
        private string _primaryTransactionType;

        public string PrimaryTransactionType
        {
            get => _primaryTransactionType;
            set { _primaryTransactionType = value; }
        }

        /// <summary>
        /// Set by every constructor that takes an `IInputFormHost`; the `IScreenHost` constructor
        /// leaves it null.
        /// </summary>
        private IInputFormHost _inputFormHost = null;

        public IInputFormHost InputFormHost
        {
            [DebuggerStepThrough]
            get => _inputFormHost;

            [DebuggerStepThrough]
            set { _inputFormHost = value; }
        }

        private string _screenId;

        public string ScreenId
        {
            [DebuggerStepThrough]
            get => _screenId;

            [DebuggerStepThrough]
            set { _screenId = value; }
        }

        private string _screenConfigId;

        public string ScreenConfigId
        {
            [DebuggerStepThrough]
            get => _screenConfigId;

            [DebuggerStepThrough]
            set { _screenConfigId = value; }
        }

        private List<string> _subTypeIds;

        public List<string> SubTypeIds
        {
            [DebuggerStepThrough]
            get => _subTypeIds;

            // The setter stores whatever `MiscUtils.ToList` returns for the value, the same
            // treatment the initializers give this list.
            [DebuggerStepThrough]
            set { _subTypeIds = MiscUtils.ToList(value); }
        }

        private string _subTypeName;

        public string SubTypeName
        {
            [DebuggerStepThrough]
            get => _subTypeName;

            [DebuggerStepThrough]
            set { _subTypeName = value; }
        }

        private XElement _configXml;

        public XElement ConfigXml
        {
            [DebuggerStepThrough]
            get => _configXml;

            // Unlike the constructors, which deep-copy the element, the setter keeps the caller's
            // element itself, so later edits to it are visible here.
            [DebuggerStepThrough]
            set { _configXml = value; }
        }

        /// <summary>
        /// Backs both `SelectedItemIds` and `ItemSelections`, so assigning either property replaces
        /// what the other returns.
        /// </summary>
        private List<ItemSelection> _itemSelections;

        [Obsolete]
        public List<ItemSelection> SelectedItemIds
        {
            [DebuggerStepThrough]
            get => _itemSelections;

            [DebuggerStepThrough]
            set { _itemSelections = value; }
        }

        public List<ItemSelection> ItemSelections
        {
            [DebuggerStepThrough]
            get => _itemSelections;

            [DebuggerStepThrough]
            set { _itemSelections = value; }
        }

        List<Dictionary<string, object>> _selectedContextData;

        public List<Dictionary<string, object>> SelectedContextData
        {
            [DebuggerStepThrough]
            get => _selectedContextData;

            [DebuggerStepThrough]
            set { _selectedContextData = value; }
        }

        private DateTime _selectedDate;

        public DateTime SelectedDate
        {
            [DebuggerStepThrough]
            get => _selectedDate;

            [DebuggerStepThrough]
            set { _selectedDate = value; }
        }

        /// <summary>
        /// Starts as an empty list, but both initializers overwrite it with `MiscUtils.ToList` of
        /// the argument, so only the parameterless constructor is sure to keep this empty list.
        /// </summary>
        List<NameValuePair> _passThruOptions = new List<NameValuePair>();

        public IEnumerable<NameValuePair> PassThruOptions
        {
            [DebuggerStepThrough]
            get => _passThruOptions;

            [DebuggerStepThrough]
            set { _passThruOptions = MiscUtils.ToList(value); }
        }

        private string _currentDateMethod;

        public string CurrentDateMethod
        {
            [DebuggerStepThrough]
            get => _currentDateMethod;

            [DebuggerStepThrough]
            set { _currentDateMethod = value; }
        }

        private List<FilterEntry> _filterEntries;

        public List<FilterEntry> FilterEntries
        {
            get => _filterEntries;
            set { _filterEntries = MiscUtils.ToList(value); }
        }

        #endregion Properties


        #region Constructors

        public NavigationParams() { }

        public NavigationParams(IInputFormHost inputFormHost,
            XElement configXml, List<ItemSelection> itemSelections, DateTime selectedDate)
        {
            // This overload passes a fresh empty filter list, while the overloads that take
            // filters pass the caller's list through.
            _Initialize(inputFormHost, configXml, null, null,
                itemSelections, null, selectedDate,
                new List<FilterEntry>(), null, null, null);
        }

        public NavigationParams(IInputFormHost inputFormHost,
            XElement configXml, List<ItemSelection> itemSelections, DateTime selectedDate,
            List<FilterEntry> filterEntries)
        {
            _Initialize(inputFormHost, configXml, null, null,
                itemSelections, null, selectedDate, filterEntries, null, null, null);
        }

        public NavigationParams(IInputFormHost inputFormHost,
            XElement configXml, string screenConfigId, string screenId,
            List<ItemSelection> itemSelections, IEnumerable<string> subTypeIds, DateTime selectedDate,
            List<FilterEntry> filterEntries)
        {
            _Initialize(inputFormHost, configXml, screenConfigId, screenId,
                itemSelections, subTypeIds, selectedDate, filterEntries, null, null, null);
        }

        public NavigationParams(IInputFormHost inputFormHost,
            XElement configXml, List<ItemSelection> itemSelections, DateTime selectedDate,
            List<FilterEntry> filterEntries,
            List<NameValuePair> passThruOptions)
        {
            _Initialize(inputFormHost, configXml, null, null,
                itemSelections, null, selectedDate, filterEntries, passThruOptions, null, null);
        }

        public NavigationParams(IInputFormHost inputFormHost,
            XElement configXml,
            List<ItemSelection> itemSelections,
            DateTime selectedDate,
            List<FilterEntry> filterEntries,
            NameValuePair[] passThruOptions,
            string currentDateMethod)
        {
            _Initialize(inputFormHost, configXml, null, null, itemSelections, null, selectedDate,
                filterEntries, passThruOptions, currentDateMethod, null);
        }

        /// <summary>
        /// Despite the parameter name, this takes an `IScreenHost` and routes to
        /// `_InitializeMobile`, so `InputFormHost` stays null and `ScreenHost` and
        /// `PrimaryTransactionType` are set.
        /// </summary>
        public NavigationParams(IScreenHost inputFormHost,
            string primaryTransactionType,
            XElement configXml,
            string screenConfigId,
            string screenId,
            List<ItemSelection> itemSelections,
            IEnumerable<string> subTypeIds,
            DateTime selectedDate,
            List<FilterEntry> filterEntries = null,
            IEnumerable<NameValuePair> passThruOptions = null,
            string currentDateMethod = null, List<Dictionary<string, object>> selectedContextData = null)
        {
            _InitializeMobile(inputFormHost, primaryTransactionType, configXml,
                screenConfigId, screenId, itemSelections,
                subTypeIds, selectedDate, filterEntries, passThruOptions, currentDateMethod, selectedContextData);
        }

        public NavigationParams(IInputFormHost inputFormHost,
            XElement configXml,
            string screenConfigId,
            string screenId,
            List<ItemSelection> itemSelections,
            IEnumerable<string> subTypeIds,
            DateTime selectedDate,
            List<FilterEntry> filterEntries,
            IEnumerable<NameValuePair> passThruOptions,
            string currentDateMethod, List<Dictionary<string, object>> selectedContextData)
        {
            _Initialize(inputFormHost, configXml, screenConfigId, screenId, itemSelections,
                subTypeIds, selectedDate, filterEntries, passThruOptions, currentDateMethod, selectedContextData);
        }

        public static NavigationParams CreateEmpty(IInputFormHost inputFormHost)
        {
            // Builds a single placeholder selection with a new id, empty strings and today as both
            // dates. With null config XML, `ConfigXml` stays null and every config-arg lookup on
            // the result returns false or empty.
            var itemSelections = new List<ItemSelection>
            {
                new ItemSelection(MiscUtils.NewId(), "", "", DateTime.Today, DateTime.Today, null),
            };
            return new NavigationParams(inputFormHost, null, itemSelections, DateTime.Now);
        }

        #endregion Constructors


        #region Public methods

        private void _InitializeMobile(IScreenHost screenHost,
            string primaryTransactionType,
            XElement configXml,
            string screenConfigId,
            string screenId,
            List<ItemSelection> itemSelections,
            IEnumerable<string> subTypeIds,
            DateTime selectedDate,
            List<FilterEntry> filterEntries,
            IEnumerable<NameValuePair> passThruOptions,
            string currentDateMethod, List<Dictionary<string, object>> selectedContextData)
        {
            _screenHost = screenHost;
            _primaryTransactionType = primaryTransactionType;
            // `new XElement(XElement)` makes a deep copy, so later changes to the caller's tree do
            // not reach this object; a null config leaves the field null.
            if (configXml != null)
                _configXml = new XElement(configXml);

            _screenConfigId = screenConfigId;
            _screenId = screenId;
            // Item selections and context data are stored by reference, so the caller and this
            // object share the same lists.
            _itemSelections = itemSelections;
            _subTypeIds = MiscUtils.ToList(subTypeIds);
            _selectedDate = selectedDate;
            _filterEntries = MiscUtils.ToList(filterEntries);
            _passThruOptions = MiscUtils.ToList(passThruOptions); ;
            _currentDateMethod = currentDateMethod;
            _selectedContextData = selectedContextData;
        }

        private void _Initialize(IInputFormHost inputFormHost,
            XElement configXml,
            string screenConfigId,
            string screenId,
            List<ItemSelection> itemSelections,
            IEnumerable<string> subTypeIds,
            DateTime selectedDate,
            List<FilterEntry> filterEntries,
            IEnumerable<NameValuePair> passThruOptions,
            string currentDateMethod, List<Dictionary<string, object>> selectedContextData)
        {
            // Mirrors `_InitializeMobile` except that it sets the input-form host instead of the
            // screen host and transaction type.
            _inputFormHost = inputFormHost;
            if (configXml != null)
                _configXml = new XElement(configXml);

            _screenConfigId = screenConfigId;
            _screenId = screenId;
            _itemSelections = itemSelections;
            _subTypeIds = MiscUtils.ToList(subTypeIds);
            _selectedDate = selectedDate;
            _filterEntries = MiscUtils.ToList(filterEntries);
            _passThruOptions = MiscUtils.ToList(passThruOptions); ;
            _currentDateMethod = currentDateMethod;
            _selectedContextData = selectedContextData;
        }

        /// <summary>
        /// Goes through the IInputFormHost constructor, then copies ScreenHost and
        /// PrimaryTransactionType onto the copy. The config XML is deep-copied again; item selections and
        /// context data stay shared with this instance.
        /// </summary>
        public NavigationParams Clone()
        {
            var copy = new NavigationParams(_inputFormHost, _configXml,
                _screenConfigId, _screenId, _itemSelections,
                _subTypeIds, _selectedDate, _filterEntries, _passThruOptions, _currentDateMethod, _selectedContextData);
            copy._screenHost = _screenHost;
            copy._primaryTransactionType = _primaryTransactionType;
            return copy;
        }

        public static XElement GetDefaultConfigNode(Type screenType, List<StringPair> nodeValuePairs)
        {
            return _GetDefaultConfigNode(screenType, nodeValuePairs);
        }
        public static XElement GetDefaultConfigNode(Type screenType)
        {
            return _GetDefaultConfigNode(screenType, null);
        }

        /// <summary>
        /// Returns null when `screenType` is null. Otherwise it builds the text and parses it,
        /// skipping pairs with a null or empty key. For example, type `A.B` with pair ("mode",
        /// "x&amp;y") gives
        /// `&lt;config&gt;&lt;screen&gt;A.B&lt;/screen&gt;&lt;mode&gt;x&amp;amp;y&lt;/mode&gt;&lt;/config&gt;`.
        /// </summary>
        static XElement _GetDefaultConfigNode(Type screenType, List<StringPair> nodeValuePairs)
        {
            XElement configXml = null;

            if (screenType != null)
            {
                var sb = new StringBuilder();
                sb.Append(@"<config>");
                sb.Append(@"<screen>" + screenType.FullName + "</screen>");
                if (nodeValuePairs != null)
                {
                    foreach (StringPair sp in nodeValuePairs)
                    {
                        if (!string.IsNullOrEmpty(sp.Key))
                        {
                            // Keys are put into the text without escaping, so a key that is not a
                            // valid element name makes XElement.Parse throw. Values are escaped as text.
                            sb.AppendFormat(@"<{0}>{1}</{0}>", sp.Key, SecurityElement.Escape(sp.Value));
                        }
                    }
                }
                sb.Append(@"</config>");

                configXml = XElement.Parse(sb.ToString());
            }

            return configXml;
        }

        /// <summary>
        /// Tries every key from `key.GetKeyList()` in the capitalised `Args` layout before trying
        /// any of them in the lower-case layout. The first match in list order wins, and a
        /// capitalised match for a later key beats a lower-case match for an earlier one.
        /// </summary>
        public bool TryGetConfigArgValue(ConfigArgumentKey key, out string val)
        {
            bool found = false;
            val = null;

            if (ConfigXml != null)
            {
                foreach (var configArg in key.GetKeyList())
                {
                    if (!string.IsNullOrEmpty(configArg))
                    {
                        XElement argsNode = ConfigXml.XPathSelectElement("Args[@Key='" + configArg + "']");
                        if (argsNode != null)
                        {
                            // Reports found as soon as the `Args` element exists, whatever
                            // `SafeSelectSingle` yields for its `Value` child.
                            val = argsNode.SafeSelectSingle("Value", null);
                            found = true;
                            break;
                        }
                    }
                }

                // The lower-case layout is read from the `value` attribute rather than a child
                // element.
                if (!found)
                {
                    foreach (var configArg in key.GetKeyList())
                    {
                        if (!string.IsNullOrEmpty(configArg))
                        {
                            XElement argsNode = ConfigXml.XPathSelectElement("args[@key='" + configArg + "']");
                            if (argsNode != null)
                            {
                                val = argsNode.SafeAttr("value");
                                found = true;
                                break;
                            }
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Looks only at the capitalised layout. It returns the first child element inside `Value`,
        /// for arguments whose value is a nested XML fragment rather than text.
        /// </summary>
        public bool TryGetConfigArgValue(string key, out XElement val)
        {
            bool found = false;
            val = null;
            if (!string.IsNullOrEmpty(key) && ConfigXml != null)
            {
                string xpathStr = string.Format(@"Args[@Key='{0}']/Value", key);
                XElement xpathResult = ConfigXml.XPathSelectElement(xpathStr);

                if (xpathResult != null)
                {
                    val = xpathResult.FirstElement();
                    // Found is set whenever the `Value` element exists, independent of what
                    // `FirstElement` returns for it.
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Deserializes the first child element of the `Value` node into `T`. Any exception during
        /// deserialization is rethrown as a `ConfigurationException` whose message names the key
        /// and the target type. A missing argument is not an error and simply returns false with
        /// `val` null.
        /// </summary>
        public bool TryGetConfigArgValue<T>(string key, out T val) where T : class
        {
            bool found = false;
            val = default;
            if (!string.IsNullOrEmpty(key) && ConfigXml != null)
            {
                string xpathStr = string.Format(@"Args[@Key='{0}']/Value", key);
                XElement xpathResult = ConfigXml.XPathSelectElement(xpathStr);

                if (xpathResult != null)
                {
                    try
                    {
                        val = XUtils.Deserialize<T>(xpathResult.FirstElement(), null, null);
                    }
                    catch (Exception)
                    {
                        throw new ConfigurationException(
                            ResMgr.GetStringFormat("NavigationParams.ConfigArgsXmlError",
                                "Error processing screenConfig arg: {0}. Could not deserialize XML to {1}", key,
                                typeof(T).ToString()));
                    }
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Overload resolution picks the non-generic `out string` overload here, so this returns
        /// the text value, or null when the argument is absent or `key` is empty.
        /// </summary>
        public string GetConfigArgValueSafe(string key)
        {
            string val;
            TryGetConfigArgValue(key, out val);
            return val;
        }

        /// <summary>
        /// Example: `&lt;Args Key="k"&gt;&lt;Value&gt;5&lt;/Value&gt;&lt;/Args&gt;` gives "5", and
        /// `&lt;Value&gt;&lt;a/&gt;&lt;/Value&gt;` gives the markup "&lt;a /&gt;". The lower-case
        /// `args` layout is consulted only when no capitalised element with a `Value` child
        /// matched.
        /// </summary>
        public bool TryGetConfigArgValue(string key, out string val)
        {
            bool found = false;
            val = null;

            if (!string.IsNullOrEmpty(key) && ConfigXml != null)
            {
                XElement argsNode = ConfigXml.XPathSelectElement("Args[@Key='" + key + "']");
                if (argsNode != null)
                {
                    XElement value = argsNode.Element("Value");
                    if (value != null)
                    {
                        // Only the first node is inspected: an element yields its serialized
                        // markup and text yields its string. Any other first node, or an empty
                        // `Value`, leaves `val` null while still reporting found.
                        XNode valueNode = value.FirstNode;
                        if (valueNode is XElement)
                            val = (valueNode as XElement).ToString();
                        else if (valueNode is XText)
                            val = (valueNode as XText).Value;

                        found = true;
                    }
                }

                if (!found)
                {
                    argsNode = ConfigXml.XPathSelectElement("args[@key='" + key + "']");
                    if (argsNode != null)
                    {
                        val = argsNode.SafeAttr("value");
                        found = true;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Only direct child elements of the config node are read. The capitalised layout is read
        /// first, so a lower-case entry with the same key overwrites it in the dictionary.
        /// </summary>
        public Dictionary<string, string> GetConfigArgs()
        {
            Dictionary<string, string> args = new Dictionary<string, string>();

            if (ConfigXml != null)
            {
                foreach (XElement argsNode in ConfigXml.XPathSelectElements("Args"))
                {
                    string key = argsNode.SafeAttr("Key");
                    if (!string.IsNullOrEmpty(key))
                    {
                        string val = argsNode.SafeSelectSingle("Value", null);
                        args[key] = val;
                    }
                }

                foreach (XElement argsNode in ConfigXml.XPathSelectElements("args"))
                {
                    // Here the empty-key check follows the attribute reads; entries with a missing
                    // or empty key are dropped, as in the capitalised loop.
                    string key = argsNode.SafeAttr("key");
                    string val = argsNode.SafeAttr("value");
                    if (!string.IsNullOrEmpty(key))
                    {
                        args[key] = val;
                    }
                }
            }

            return args;
        }

        /// <summary>
        /// Reads `name` attributes from `duplicateExcludeColumns/column` in document order.
        /// Duplicates are kept, entries with an empty or missing name are skipped, and a null
        /// config gives an empty list.
        /// </summary>
        public IList<string> GetDuplicateExcludeColumnNames()
        {
            var names = new List<string>();

            if (ConfigXml == null)
                return names;

            foreach (XElement columnNode in ConfigXml.XPathSelectElements("duplicateExcludeColumns/column"))
            {
                string name = columnNode.SafeAttr("name");
                if (!string.IsNullOrEmpty(name))
                {
                    names.Add(name);
                }
            }

            return names;
        }

        public void AddToPassThruOptions(NameValuePair de)
        {
            // Recreates the list if it is null, so adding works even after an initializer or the
            // setter stored a null result.
            if (_passThruOptions == null)
                _passThruOptions = new List<NameValuePair>();

            // A null pair is ignored; duplicates are appended without any check.
            if (de != null)
            {
                _passThruOptions.Add(de);
            }
        }
        #endregion Public methods
    }
}
