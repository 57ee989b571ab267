/*
 * Reads layout maps and layout controls from XML attributes. Most attributes are looked up through
 * XPath unions such as "@Id|@id", so either spelling is accepted. AddControlsToLayoutMap drives
 * the process for each control node: it creates the control, applies InitializeLayoutControl for
 * the common settings, runs an optional type-specific step such as InitializeTableLayoutControl,
 * and finally adds the control to the map. Numeric attributes go through Convert.ToInt32, so a
 * non-numeric value throws.
 */
namespace Velroren.AvocetVM.Client.UI.Layout
{
    using System.Xml.Linq;
    using Velroren.AvocetVM.UI.Layout;
    using System;
    using System.Collections.Generic;
    using Velroren.AvocetVM.Utilities;
    using Velroren.AvocetVM.UI;

    /// <summary>
    /// Utility class to assist creating layout maps from XML elements.
    /// </summary>
    public class LayoutMapFactoryCore
    {
        #region Constructors
        public LayoutMapFactoryCore() 
        {           
        }
        #endregion Constructors

        /// <summary>
        /// A null node sequence adds nothing. The extra initialization runs after the common
        /// settings, so it can override them. AddControl runs last, so a control is registered only
        /// after it is fully initialized, and any later node with the same id is dropped.
        /// </summary>
        public void AddControlsToLayoutMap<TControl>(LayoutMapBase layoutMap, IEnumerable<XElement> controlNodes, Action<TControl, XElement> extraInitializationAction)
            where TControl : LayoutControlBase, new()
        {
            if (controlNodes == null)
            {
                return;
            }

            foreach (XElement controlNode in controlNodes)
            {
                var control = new TControl();                
                // Parent must be set before AddControl, which rejects a control whose Parent is
                // not this map.
                control.Parent = layoutMap;

                this.InitializeLayoutControl(control, layoutMap, controlNode);

                if (extraInitializationAction != null)
                {
                    extraInitializationAction(control,controlNode);
                }

                layoutMap.AddControl(control);
            }
        }

        /// <summary>
        /// Initializes a LayoutMap
        /// </summary>        
        public void InitializeLayoutMap(LayoutMapBase layoutMap, XElement node)
        {            
            layoutMap.Id = node.SafeXPathAttr("@Id|@id");            
        }
        /// <summary>
        /// Perform initialization for LayoutControls contained in TableLayoutMaps.
        /// </summary>        
        public void InitializeTableLayoutControl(TableLayoutControl control, XElement element)            
        {
            // A missing Column attribute means 0, and a missing ColumnSpan means 1.
            control.Column = Convert.ToInt32(element.SafeXPathAttr("@Column|@column", "0"));
            control.ColumnSpan = Convert.ToInt32(element.SafeXPathAttr("@ColumnSpan|@ColSpan|@colspan", "1"));
            // A control in column 0 always starts a new row, whatever IsNewRow says. In any other
            // column, the attribute decides, and defaults to false.
            control.IsNewRow = (control.Column == 0) ? true : element.SafeXPathBool("@IsNewRow|@newRow", false);
            control.IsNewGroup = element.SafeXPathBool("@IsNewGroup|@newGroup", false);

            var groupBorderStyle = element.SafeXPathAttr("@GroupBorderStyle|@groupBorderStyle", null);
            // Unlike Dock and DisplayStyle, which stay null when absent or unparsed,
            // GroupBorderStyle falls back to the enum's default value.
            control.GroupBorderStyle = MiscUtils.GetEnumValue<TableLayoutGroupBorderStyle>(groupBorderStyle).GetValueOrDefault();

            var dock = element.SafeXPathAttr("@Dock|@dock",null);
            control.Dock = MiscUtils.GetEnumValue<DockStyle>(dock);
            
            var displayStyle = element.SafeXPathAttr("@DisplayStyle|@displayStyle", null);
            control.DisplayStyle = MiscUtils.GetEnumValue<TableLayoutControlDisplayStyle>(displayStyle);
            // Only the capitalized "@Width" spelling is read, and the value stays null when the
            // attribute is absent.
            control.Width = element.NullableXPathInt("@Width");            
        }

        /// <summary>
        /// Perform common initialization for <see cref="ILayoutControl"/>s.
        /// </summary>        
        public void InitializeLayoutControl(LayoutControlBase  layoutControl, LayoutMapBase layoutMap, XElement element)
        {
            layoutControl.Parent = layoutMap;
            layoutControl.Id = element.SafeXPathAttr("@Id|@id");
            // The visibility, read-only and mandatory flags stay nullable, so a missing attribute
            // keeps "not specified" distinct from false.
            layoutControl.IsVisible = element.NullableXPathBool("@IsVisible|@visible");
            layoutControl.IsReadOnly = element.NullableXPathBool("@IsReadOnly|@readOnly");
            layoutControl.IsMandatory = element.NullableXPathBool("@IsMandatory|@isMandatory|@mandatory");

            layoutControl.LabelConfig = element.SafeXPathAttr("@LabelConfig|@labelConfig");
            var labelStyle = element.SafeXPathAttr("@LabelStyle|@labelStyle");
            layoutControl.LabelStyle = MiscUtils.GetEnumValue<ControlMapLabelStyle>(labelStyle);

            layoutControl.LabelTypeName = element.SafeXPathAttr("@LabelType|@labelType");
            layoutControl.LabelPropertyName = element.SafeXPathAttr("@LabelProperty|@labelProperty");

            // Both default-value forms are stored as read. If both are present,
            // LayoutControlBase.GetDefaultValue later gives the literal precedence over the
            // identifier.
            layoutControl.RawDefaultValueLiteral = element.SafeXPathAttr("@DefaultValue|@defaultValue");
            var valueEnumId = element.SafeXPathAttr("@DefaultValueEnumId|@defaultValueEnumId");
            layoutControl.DefaultValueEnumId = MiscUtils.GetEnumValue<LayoutControlDefaultValueEnumId>(valueEnumId);           
        }
    }

}
