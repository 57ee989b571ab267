using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.UI.Toolbar
{
    /// <summary>
    /// Collects the inputs used to build a toolbar. The menu configuration is either supplied
    /// directly or assembled lazily from the host config on first read of ToolbarConfig.
    /// </summary>
    public class CreateToolbarParams
    {
        #region private fields
        private XElement _hostConfig;
        private IToolbarListener _toolbarListener;
        private UserScreenContextInfo _userScreenContextInfo;

        private List<string> _toolbarSetIds;
        private string _extendedToolbarName;
        private Type _screenType;
        private string _itemType;
        private ToolbarInitializationDataSource _initializationDataSource;
        private XElement _toolbarConfig;
        private string _itemName;
        #endregion

        #region constructors
        private CreateToolbarParams() { }

        public CreateToolbarParams(IToolbarListener toolbarListener, XElement toolbarConfig)
        {
            _Initialize(
                toolbarListener,
                ToolbarInitializationDataSource.ConfigElement,
                toolbarConfig,
                null,
                null,
                null,
                null, 
                null,
                null);
        }

        /// <summary>
        /// A null or empty id yields an empty id list, so no toolbarSet lookup is made for it.
        /// </summary>
        public CreateToolbarParams(IToolbarListener toolbarListener, XElement hostConfig, string toolbarSetId)
        {
            List<string> toolbarsetIds = new List<string>();
            if (string.IsNullOrEmpty(toolbarSetId) == false)
            {
                toolbarsetIds.Add(toolbarSetId);
            }

            _Initialize(
                toolbarListener,
                ToolbarInitializationDataSource.ToolbarSetIds,
                null,
                hostConfig,
                null,
                toolbarsetIds,
                null,
                null,
                null);
        }

        public CreateToolbarParams(IToolbarListener toolbarListener, XElement hostConfig, IEnumerable<string> toolbarSetIds)
        {
            _Initialize(
                toolbarListener,
                ToolbarInitializationDataSource.ToolbarSetIds,
                null,
                hostConfig,
                null,
                toolbarSetIds,
                null,
                null,
                null);
        }

       #endregion

       #region private methods
        /// <summary>
        /// All constructors funnel through here; the id sequence is converted to a list so later
        /// reads see a fixed set.
        /// </summary>
        void _Initialize(
            IToolbarListener toolbarListener,
            ToolbarInitializationDataSource initializationDataSource,
            XElement toolbarConfig,
            XElement hostConfig,
            UserScreenContextInfo userScreenContextInfo,
            IEnumerable<string> toolbarSetIds,
            string extendedToolbarName,
            Type screenType,
            string itemType)
        {
            _toolbarListener = toolbarListener;
            _initializationDataSource = initializationDataSource;
            _toolbarConfig = toolbarConfig; 
            _hostConfig = hostConfig; 
            _userScreenContextInfo = userScreenContextInfo;
            _toolbarSetIds = MiscUtils.ToList<string>(toolbarSetIds);
            _extendedToolbarName = extendedToolbarName;
            _screenType = screenType;
            _itemType = itemType;
        }
        #endregion


        #region public properties
        /// <summary>
        /// Get/set a user screen context. This can be used to fill the {type} and {subTypeId}
        /// values in type-dependent toolbars.
        /// </summary>
        public UserScreenContextInfo UserScreenContextInfo
        {
            get { return _userScreenContextInfo; }
            set { _userScreenContextInfo = value; }
        }

        /// <summary>
        /// Get/set the item name for which the toolbar will be generated.
        /// This can be used to fill the &lt;arg-scope&gt; element of the menu item tag definition.
        /// </summary>
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }

        
        /// <summary>
        /// Get/set the item type name (for type-dependent toolbars)
        /// </summary>
        [Obsolete("Deprecated")]
        public string ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        /// <summary>
        /// Get/set the screen type. This can be used to fill the {type} and {subTypeId}
        /// values in screen-dependent toolbars.
        /// </summary>
        public Type ScreenType
        {
            get { return _screenType; }
            set { _screenType = value; }
        }

        /// <summary>
        /// Get/set toolbar set ids for which to create the toolbar
        /// </summary>
        public List<string> ToolbarSetIds
        {
            get { return _toolbarSetIds; }
            // The setter converts any sequence to a List, as the constructors do.
            set { _toolbarSetIds = MiscUtils.ToList<string>(value); }
        }


        /// <summary>
        /// Get/set the name of a screen-link menu that should be prepended to the configured toolbar
        /// </summary>
        public string ExtendedToolbarName
        {
            get { return _extendedToolbarName; }
            set { _extendedToolbarName = value; }
        }

        /// <summary>
        /// Get/set the listener which gets notified when a toolbar element is clicked
        /// </summary>
        public IToolbarListener ToolbarListener
        {
            get { return _toolbarListener; }
            set { _toolbarListener = value; }
        }

        /// <summary>
        /// Get the source of the initialization data (configuration element, ids, or none)
        /// </summary>
        public ToolbarInitializationDataSource InitializationDataSource
        {
            get { return _initializationDataSource; }
        }

        /// <summary>
        /// Get the config Xml element, based on what we assigned in the constructor or resolved if null.
        /// </summary>
        public XElement ToolbarConfig
        {
            get
            {
                _EnsureToolbarConfigResolved();
                return _toolbarConfig;
            }
        }
        #endregion

        /// <summary>
        /// Runs only while the config is null, so it builds at most once per instance.
        /// </summary>
        void _EnsureToolbarConfigResolved()
        {
            if (_toolbarConfig == null)
            {
                switch (_initializationDataSource)
                {
                    case ToolbarInitializationDataSource.ConfigElement:
                    {
                        // An explicitly supplied null config becomes an empty menuConfig rather
                        // than being resolved from the host config.
                        _toolbarConfig = new XElement("menuConfig");
                        break;
                    }

                    default:
                    {
                        List<XElement> toolbarSets = new List<XElement>();
                        XElement typeDependentToolbar = null;
                        XElement screenLinkMenu = null;

                        // Without a host config the result is an empty menuConfig, even when ids
                        // were given.
                        if (_hostConfig != null)
                        {
                            //get all toolbars
                            IEnumerable<string> toolbarSetIds = _toolbarSetIds;

                            List<string> subTypeIds = new List<string>();
                            string typeId = string.Empty;
                            string currentScreenId = null;

                            // Without a user context, the type id is empty and the current screen
                            // id is null, so no screen-link item matches the current screen.
                            if (_userScreenContextInfo != null)
                            {
                                typeId = _userScreenContextInfo.TypeName ?? string.Empty;
                                subTypeIds = _userScreenContextInfo.SubTypeIds ?? new List<string>();
                                currentScreenId = _userScreenContextInfo.ScreenId;
                            }

                            foreach (string toolbarSetId in toolbarSetIds)
                            {
                                // The id is placed into the XPath unescaped, so an id containing a
                                // quote would produce an invalid expression.
                                XElement toolbarSetElement = _hostConfig.XPathSelectElement(string.Format("standardScreenToolbars/toolbarSet[@type='{0}']", toolbarSetId));
                                if (toolbarSetElement == null)
                                {
                                    // Every requested set must exist; a single missing id fails
                                    // the whole build with a configuration error.
                                    throw new ConfigurationException(string.Format("The following toolbarSet could not be found: {0}", toolbarSetId));
                                }
                                toolbarSets.Add(toolbarSetElement);
                            }

                            //Handle type - dependent toolbars
                            typeDependentToolbar = _hostConfig.XPathSelectElement("typeScreenToolbars/toolbarSet[@type='" + typeId + "']");

                            //add the screen link menu stored under the given name (if any, and do the type & subtype filtering, if a name was provided.)
                            if (!string.IsNullOrEmpty(_extendedToolbarName))
                            {
                                var mainScreens = VmConfigUtils.GetMainScreensNodeSafe(_hostConfig);
                                XElement toplevelLinkToolbar = VmConfigUtils.GetScreenLinkToolbarNodeSafe(_hostConfig, _extendedToolbarName);
                                if (toplevelLinkToolbar != null)
                                {
                                    // Narrows the named link toolbar to entries matching the
                                    // current type and subtypes before the current screen is
                                    // culled.
                                    var linkToolbar = VmConfigUtils.GetSubTypeFilteredScreenLinkToolbarNode(typeId, subTypeIds, toplevelLinkToolbar);
                                    var screenConfigsNode = VmConfigUtils.GetScreenConfigContainerNode(_hostConfig, true);

                                    //For a screen-link menu chrome, cull the screen-config currently being used
                                    //(and prevent loop pathology, for robustness)
                                    _StripScreenMenuNode(linkToolbar, currentScreenId, screenConfigsNode);

                                    // If the filtered node has no toolbar child, no screen-link
                                    // menu is added.
                                    screenLinkMenu = linkToolbar.Element("toolbar");
                                }

                            }

                        }

                        //create a new XML node and add the elements from the list
                        XElement menuConfig = new XElement("menuConfig");
                        foreach (XElement toolbarElement in toolbarSets)
                        {
                            // Order of the result: the toolbars of each set in id order, then the
                            // type-dependent set, then the screen-link menu.
                            menuConfig.Add(toolbarElement.Elements("toolbar"));
                        }
                        if (typeDependentToolbar != null)
                        {
                            menuConfig.Add(typeDependentToolbar);
                        }
                        if (screenLinkMenu != null)
                        {
                            menuConfig.Add(screenLinkMenu);
                        }

                        //save the XML node off so we don't keep recreating it and return it
                        _toolbarConfig = menuConfig;
                        break;
                    }
                }
            }
        }

        #region private methods


        /// <summary>
        /// Depth-first search for the first menuItem whose screenConfig contains a screen equal to
        /// matchScreenId. It stops after the first match, so at most one item is changed. Returns
        /// true when a match was handled.
        /// </summary>
        bool _StripScreenMenuNode(XElement screenLinkToolbarNode, string matchScreenId, XElement screenConfigsNode)
        {
            //looking for menuItem nodes where the config name is contained within the specified node; if it contains the screen 
            //reference, remove that node

            if (screenLinkToolbarNode.Name == "menuItem")
            {
                string screenConfigName = XUtils.SafeSelectSingle(screenLinkToolbarNode, "tag/action/config/screenConfig", "");
                XElement matchConfigNode = screenConfigsNode.XPathSelectElement("screenConfig[@id='" + screenConfigName + "']");
                if (matchConfigNode != null)
                {
                    //if the node is the current screen, deal with button-type toolbars properly)
                    foreach (var node in matchConfigNode.XPathSelectElements("descendant::screen"))
                    {
                        // A toggle item is kept and marked Selected so it shows the current
                        // screen; any other item type is removed from the menu.
                        if (node.Value == matchScreenId)
                        {
                            string toolbarType = _GetToolbarType(screenLinkToolbarNode);
                            if (toolbarType == "toggle")
                            {

                                screenLinkToolbarNode.SetAttributeValue("state", "Selected");
                                screenLinkToolbarNode.SetAttributeValue("type", toolbarType);
                            }
                            else
                            {
                                // Removing the node while its parent's Elements() is being
                                // enumerated is safe only because the method returns straight
                                // away.
                                screenLinkToolbarNode.Remove();
                            }
                            return true;
                        }
                    }
                }
            }

            if (screenLinkToolbarNode != null)
            {
                foreach (var node in screenLinkToolbarNode.Elements())
                {
                    if (_StripScreenMenuNode(node, matchScreenId, screenConfigsNode))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks up to the nearest toolbar ancestor and returns its type attribute in lower case.
        /// It defaults to "action" when no such ancestor or attribute exists.
        /// </summary>
        private string _GetToolbarType(XElement node)
        {
            string result = "action";
            if (node != null)
            {
                if (node.Name.ToString().ToLower() == "toolbar")
                {
                    foreach (var attr in node.Attributes())
                    {
                        if (attr.Name == "type")
                        {
                            result = attr.Value.ToLower();
                        }
                    }
                }
                else
                {
                    result = _GetToolbarType(node.Parent);
                }
            }
            return result;
        }
        
        #endregion
    }
}
