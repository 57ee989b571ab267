/*
 * Builds Android layout maps from XML nodes through a single lazily created factory instance.
 * CreateLayoutMap maps the node's element name, or the type attribute of a generic LayoutMap
 * element, to a layout kind. For the table kind it builds the map in a fixed order: the map id,
 * then the table-wide settings, then the controls through the shared LayoutMapFactoryCore. Any
 * other kind throws.
 */
namespace Velroren.AvocetVM.Client.UI.Layout
{    
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using System.Xml.Linq;
    using System.Xml.XPath;
   
    using Velroren.AvocetVM.UI.Layout;
    using Velroren.AvocetVM.Utilities;
    using Velroren.AvocetVM.UI;
    using Velroren.Avocet.Android.ClientObjects.UI.Layout;

    /// <summary>
    /// Implementation of <see cref="ILayoutMapFactory"/> for Android.
    /// </summary>
    public class LayoutMapFactoryXaml : ILayoutMapFactory
    {
        #region Fields

        /// <summary>
        /// Created on the first read of Factory and returned on every later read.
        /// </summary>
        private static LayoutMapFactoryXaml _factory;
        private List<string> _currentSupportedLayoutTypes;
        /// <summary>
        /// Shared helper for map and control initialization. The factory holds no other parsing
        /// state.
        /// </summary>
        LayoutMapFactoryCore _core = new LayoutMapFactoryCore();

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Private constructor to implement singleton design pattern.
        /// </summary>
        private LayoutMapFactoryXaml()
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Singleton implementation to get a layout map factory.
        /// </summary>
        public static LayoutMapFactoryXaml Factory
        {
            get
            {
                if (_factory == null)
                {
                    _factory = new LayoutMapFactoryXaml();
                }

                return _factory;
            }
        }

        /// <summary>
        /// Gets the current supported uiContainer types.        
        /// </summary>
        public List<string> CurrentSupportedLayoutTypes
        {
            get
            {
                // The list is built once, and the same mutable instance is returned on every later
                // call.
                if (this._currentSupportedLayoutTypes == null)
                {
                    this._currentSupportedLayoutTypes = new List<string>();
                    this._currentSupportedLayoutTypes.Add("TableLayoutMap");
                    this._currentSupportedLayoutTypes.Add("ChildLayoutMap");
                }

                return this._currentSupportedLayoutTypes;
            }
        }        

        #endregion Properties

        public List<ILayoutMap> CreateLayoutMaps(XElement containerNode, int dataContext, LayoutMapSource source, ILayoutForm layoutForm)
        {            
            return new List<ILayoutMap>();
        }

        /// <summary>
        /// Creates a layout map from an XML Element.
        /// </summary>
        public ILayoutMap CreateLayoutMap(XElement node, int dataContext, LayoutMapSource source)
        {
            ILayoutMap layoutMap = null; 
         
            if (node != null)
            {
                string layoutMapType = null;
        
                // The element name is compared case-sensitively. Any name not listed, including a
                // lowercase "tableLayoutMap", throws UnhandledCaseException.
                switch (node.Name.ToString())
                {
                    case "ChildLayoutMap":
                        layoutMapType = "child";
                        break;
                    case "StaticLayoutMap":
                        layoutMapType = "static";
                        break;
                    case "TableLayoutMap":
                        layoutMapType = "table";
                        break;                    
                    case "ColumnLayoutMap":
                        layoutMapType = "column";
                        break;
                    case "LayoutMap":
                    case "layoutMap":
                        // The generic element takes its kind from the type attribute, lower-cased
                        // with the invariant culture. For example, type="Table" becomes "table".
                        layoutMapType = node.SafeAttr("type").ToLower(CultureInfo.InvariantCulture);
                        break;
                    default:
                        throw new UnhandledCaseException(node.Name);
                }

                // Only the table kind produces a map. "child", "static", "column" and any unknown
                // type value reach the else branch and throw.
                if (layoutMapType == "table")
                {
                    var concreteLayoutMap = new TableLayoutMapAndroid(dataContext, source);
                    _core.InitializeLayoutMap(concreteLayoutMap, node);
                    _InitializeTableLayoutMap(concreteLayoutMap, node);
                                        
                    // Control nodes may be written as either "controlMap" or "TableLayoutControl"
                    // elements.
                    var controlNodes = node.SelectNodesMultiPath("controlMap|TableLayoutControl");
                    // InitializeTableLayoutControl is passed as the extra step, so each control
                    // gets its column, span, row, group and display settings after the common
                    // ones.
                    _core.AddControlsToLayoutMap<TableLayoutControl>(concreteLayoutMap, controlNodes, _core.InitializeTableLayoutControl);                 
                    
                    layoutMap = concreteLayoutMap;
                }
                else
                {
                    throw new UnhandledCaseException(layoutMapType);
                }
            }

            return layoutMap;
        }

        /// <summary>
        /// Helper method that initializes properties on a table layout map.
        /// </summary>        
        public void _InitializeTableLayoutMap<T>(T layoutMapXaml, XElement node) 
          where T : class, ITableLayoutMapBase 
        {
            // layoutMapXaml is already typed as T, so this only guards against a null argument,
            // which returns without changes.
            T sltblMap = layoutMapXaml as T;
            if (sltblMap == null)
                return;

            // Column definitions are deserialized and added in document order.
            var columnDefinitions = node.XPathSelectElements("TableLayoutColumnDefinition");
            foreach (XElement columnDefinition in columnDefinitions)
            {
                var columnDefinitionSltbl = columnDefinition.Deserialize<TableLayoutColumnDefinition>();
                sltblMap.AddColumnDefinition(columnDefinitionSltbl);
            }

            // Missing attributes use these defaults: 8 unit pixels, a column spacer of 20 and a
            // row spacer of 5.
            sltblMap.UnitPixels =           Convert.ToInt32(node.SafeXPathAttr("@UnitPixels|@unitPixels", "8"));
            sltblMap.DefaultColumnSpaceWidth =        Convert.ToInt32(node.SafeXPathAttr("@ColumnSpacerWidth|@columnSpacerWidth", "20"));
            sltblMap.RowSpacerHeight =      Convert.ToInt32(node.SafeXPathAttr("@RowSpacerHeight|@rowSpacerHeight", "5"));

            string tabDirectionLiteral = node.SafeXPathAttr("@TabDirection|@tabDirection", "H");
            // Normalizes the tab direction to "H" or "V". "Horizontal" becomes "H" and "Vertical"
            // becomes "V". Any other text, including lowercase "vertical", falls to "H" because
            // the match is case-sensitive.
            switch (tabDirectionLiteral)
            {
                case "Horizontal":
                    sltblMap.TabDirection = "H";
                    break;
                case "Vertical":
                    sltblMap.TabDirection = "V";
                    break;
                case "V":
                case "H":
                    sltblMap.TabDirection = tabDirectionLiteral;
                    break;
                default:
                    sltblMap.TabDirection = "H";
                    break;
            }

            // Column padding always equals the row spacer height, for example 5 when
            // RowSpacerHeight is absent. There is no separate attribute for it.
            sltblMap.ColumnPadding = sltblMap.RowSpacerHeight;
        }    
    }
}
