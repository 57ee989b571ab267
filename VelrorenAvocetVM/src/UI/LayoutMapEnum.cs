/*
 * Holds string constants for layout maps: key names, XPath attribute selectors for layout
 * controls, layout type names, and one sequential-layout setting, with no logic or state.
 */
using System;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.UI
{
    public class LayoutMapEnum
    {
        public const string Id = "id";
        public const string Type = "type"; 
    }

    public class LayoutControlXPathAttributeExpression
    {
        /// <summary>
        /// Each expression is an XPath union of attribute steps, so either spelling matches, e.g.
        /// Id finds Id="x" or id="x", and IsMandatory also accepts mandatory; if both spellings are
        /// present the union yields both attributes.
        /// </summary>
        public const string Id = "@Id|@id";
        public const string IsVisible = "@IsVisible|@visible";
        public const string IsMandatory = "@IsMandatory|@isMandatory|@mandatory";
        public const string IsReadOnly = "@IsReadOnly|@readOnly";
        public const string LabelStyle = "@LabelStyle|@labelStyle";
        public const string LabelConfig = "@LabelConfig|@labelConfig";
        public const string LabelType = "@LabelType|@labelType";
        public const string LabelProperty = "@LabelProperty|@labelProperty";
        public const string DefaultValue = "@DefaultValue|@defaultValue";
        public const string DefaultValueEnumId = "@DefaultValueEnumId|@defaultValueEnumId";
    }

    public class LayoutMapTypesEnum
    {
        public const string Child = "child";
        public const string Sequential = "sequential";
        public const string Column = "column";
        public const string Static = "static";
        public const string Table = "table";

    }

    public class SequentialLayoutControlEnum
    {
        public const string DoInputResize = "doInputResize";
    }
}
