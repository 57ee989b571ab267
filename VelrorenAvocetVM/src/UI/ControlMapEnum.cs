/*
 * Holds string constants used as keys for control-map settings: a default binding target, XPath
 * attribute selectors for group-level attributes, and camelCase attribute names for per-control
 * settings. Nothing here keeps state or needs a call order, but changing a value changes every
 * lookup that uses the constant.
 */
using Velroren.AvocetVM.Utilities;
using System.ComponentModel;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.UI
{
    public class ControlMapConsts
    {
        /// <summary>
        /// A public const is copied into referencing code at build time, so changing this value
        /// needs referencing assemblies to be rebuilt.
        /// </summary>
        public const string DefaultBindTo = "Value";            
    }
    public class ControlMapGroupXPathAttributeExpression
    {
        /// <summary>
        /// Each value begins with "@", the XPath step that selects an attribute of the current
        /// node, so only this exact PascalCase spelling matches;
        /// LayoutControlXPathAttributeExpression instead joins two spellings.
        /// </summary>
        public const string Prefix = "@Prefix";
        public const string TypeName = "@TypeName";
        public const string Width = "@Width";
        public const string AutoCreateControlIdBehavior = "@AutoCreateControlIdBehavior";
    }

    public class ControlMapEnum
    {
        /// <summary>
        /// These are plain attribute names in camelCase, without the XPath "@" prefix; XML names
        /// are case-sensitive, so "typeName" will not match "TypeName".
        /// </summary>
        public const string Id = "id";
        public const string Prefix = "prefix";
        public const string TypeName = "typeName";
        public const string Property = "property";
        public const string AutoCreateControlIdBehavior = "autoCreateControlIdBehavior";
        public const string InputControl = "inputControl";
        public const string LabelControl = "labelControl";
        public const string DisplayControl = "displayControl";
        public const string DisplayProperty = "displayProperty";
        public const string ReadOnly = "readOnly";
        public const string SortOrder = "sortOrder";
        public const string PseudoPropertyType = "pseudoPropertyType";
        public const string DefaultValue = "defaultValue";
        public const string BindTo = "bindTo";
        public const string DisplayBindTo = "displayBindTo";
        public const string DisplayDataMember = "displayDataMember";
        public const string RefTypeDataMember = "refTypeDataMember";
        public const string ScreenUom = "screenUom";
        public const string LabelStyle = "labelStyle";
        public const string LabelFontWeight = "labelFontWeight";
        public const string LabelConfig = "labelConfig";
        public const string LabelType = "labelType";
        public const string LabelProperty = "labelProperty";
        public const string AltLabelText = "altLabelText";
        public const string UiStyle = "uiStyle";
        public const string Height = "height";
        public const string Width = "width";
        public const string IsMandatory = "isMandatory";
        public const string Visible = "visible";
        public const string AutoBind = "autoBind";
        public const string ApplyInputFormat = "applyInputFormat";
        public const string ChangeOnNewOnly = "changeOnNewOnly";
        public const string AllowUnitSelection = "allowUnitSelection";
        public const string ApplyGridStyle = "applyGridStyle";
        public const string GridStyle = "gridStyle";
        public const string MinValue = "minValue";
        public const string MaxValue = "maxValue";
        public const string CodeList = "codeList";        
        public const string CodeListIndex = "codeListIndex";        
    }
}
