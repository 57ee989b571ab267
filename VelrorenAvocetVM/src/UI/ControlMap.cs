/*
 * Describes how one item property, named by a type name and a property name, maps onto UI
 * controls: the label, input and display control ids, binding paths, label text, units and scale,
 * code lists, and the visible, enabled and mandatory flags. Each public constructor gathers raw
 * settings from an XML node, a config definition or an ItemPropertyDef and hands them to
 * _Initialize. _Initialize runs a chain of static _Resolve_* helpers in a fixed order, because
 * later helpers read fields that earlier ones set. Setters such as ScreenUom, IsReadOnly,
 * IsVisible, Crud and IsMandatory rerun the helpers that depend on them. ToXElement writes the
 * resolved state back out as XML, and SortComparison orders maps for layout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Media;
using Velroren.AvocetVM.Portable;
using Velroren.AvocetVM.Portable.Media;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using VmConfig = Velroren.AvocetVM.Config.VmConfig;

namespace Velroren.AvocetVM.UI
{
    /// <summary>
    /// Holds raw settings next to derived copies, which are the fields ending in Resolved, the
    /// per-control-type dictionaries and the mandatory, reference and unit fields. Derived values
    /// are computed once at construction and refreshed only by the setters that call the matching
    /// resolver. Although it derives from ObservableObject, SortOrder is the only member here that
    /// raises a change notification.
    /// </summary>
    [DataContract, Serializable]
    public class ControlMap : ObservableObject
    {
        /// <summary>
        /// Records where the mapping came from. It is stored as given and exposed through Source.
        /// </summary>
        private ControlMapSource _source;
        private string _id;
        private string _typeName;
        private string _propertyName;
        private string _prefix;
        /// <summary>
        /// The property definition for _typeName and _propertyName. It is either passed in or
        /// looked up in ItemTypeDefCache, and stays null when neither succeeds.
        /// </summary>
        private ItemPropertyDef _propDef;
        private string _displayPropertyName;
        private string _pseudoPropertyType;
        private string _propertyType;
        private string _linkedInputControl;
        private ControlMapAutoCreateControlIdBehavior _autoCreateControlIdBehavior;
        private string _labelControl;
        private string _inputControl;
        private string _displayControl;
        private bool _isReference;
        private ItemPropertyDef _formatPropDef;
        /// <summary>
        /// Holds _formatPropDef when it is set, otherwise _propDef. It drives the property type,
        /// UOM, precision, scale, UI style, code list fallback and reference detection.
        /// </summary>
        private ItemPropertyDef _formatPropDefResolved;
        private AutoBindType _autoBind;
        private string _bindTo;
        private string _bindToResolved;
        private string _displayBindTo;
        private string _displayDataMember;
        private string _displayDataMemberResolved;
        private string _refTypeDataMember;
        private string _refTypeDataMemberResolved;
        private ControlMapLabelStyle _labelStyle;
        private string _labelConfig;
        private string _labelTypeName;
        private string _labelPropertyName;
        private ItemPropertyDef _labelPropDef;
        private string _altLabelText;
        private string _labelText;
        private string _labelTextFull;
        private FontWeight? _labelFontWeight;
        private Brush _labelFontForeground;
        private Brush _inputBackground;
        private UIStyle? _uiStyle;
        /// <summary>
        /// Never null, unlike _uiStyle. It starts from _uiStyle or UIStyle.Default and is forced to
        /// AsComboBox for numeric properties that have a code list.
        /// </summary>
        private UIStyle _uiStyleResolved;
        private int? _height;
        private int? _width;
        private int? _codeListIndex;
        private bool _isVisible;
        /// <summary>
        /// Construction-time visibility that ResetIsVisible restores. The IsVisible setter never
        /// changes it.
        /// </summary>
        private bool _isVisibleOriginal;
        private bool _isReadOnly;
        /// <summary>
        /// Construction-time read-only flag that ResetIsReadOnly restores.
        /// </summary>
        private bool _isReadOnlyOriginal;
        private int? _sortOrder;
        private bool _applyInputFormat;
        private bool _allowChangeOnNewOnly;
        private bool _allowUnitSelection;
        private string _minValue;
        private string _maxValue;
        private string _codeList;
        private string _codeListResolved;
        private CodeListRestriction _codeListRestriction;
        private bool _applyGridStyle;
        private string _gridStyle;
        private Crud _crud;
        /// <summary>
        /// Snapshot of the permissions resolved during _Initialize. The Crud setter replaces _crud
        /// but leaves this copy unchanged, so OriginalCrud keeps the first value.
        /// </summary>
        private Crud _orginalCrud;
        /// <summary>
        /// One entry for each ControlTypesEnum value, rebuilt whenever the read-only flag or Crud
        /// changes, so lookups in IsControlEnabled and ToXElement find every key.
        /// </summary>
        private Dictionary<ControlTypesEnum, bool> _isControlEnabled;
        private bool _isMandatory;
        /// <summary>
        /// The effective mandatory flag. It is true for explicit or key properties, except when the
        /// control is read-only, hidden or its owning entity is invalid.
        /// </summary>
        private bool _isMandatoryResolved;
        /// <summary>
        /// Construction-time mandatory flag that ResetIsMandatory restores.
        /// </summary>
        private bool _isMandatoryOriginal;
        private List<string> _refItemTypes;
        private FilterEntryGroup _refItemFilters;
        private List<NameValuePair> _refItemNavigators;
        private bool _isOwningEntityValid;
        private string _uom;
        private string _screenUom;
        /// <summary>
        /// Resolves to _screenUom, or to _uom when no screen unit is set. IsUomMappable and
        /// HasScreenUomResolved read it.
        /// </summary>
        private string _screenUomResolved;
        private int? _scale;
        private int? _precision;
        private int? _screenScale;
        private int? _screenPrecision;
        /// <summary>
        /// Set only when the storage and screen units are both present and differ. Otherwise it is
        /// null.
        /// </summary>
        private UnitConversion _screenUnitConversion;
        private object _defaultValue;
        private bool _hasDefaultValue;
        private DataMap _dataMap;
        /// <summary>
        /// The XML constructors receive this value from the caller. The definition and property
        /// constructors pass 0.
        /// </summary>
        private int _dataContext;
        private UiContext _uiContext;
        private ControlMapManager _manager;
        private ControlMapGroup _group;
        private bool? _showGridUomPicker;
        [Obsolete]
        private bool _alreadyScaled;
        private bool _isNotifyOnChange;
        /// <summary>
        /// -1 means no ordinal was ever assigned. ToXElement writes it whatever its value.
        /// </summary>
        private int _dataOrdinal = -1;
        /// <summary>
        /// Starts as an empty dictionary, but _Initialize replaces it with one holding every
        /// ControlTypesEnum key.
        /// </summary>
        private Dictionary<ControlTypesEnum, bool> _isCtrlVisible = new Dictionary<ControlTypesEnum, bool>();

        /// <summary>
        /// Any call to this parameterless constructor throws, so every instance has to come through
        /// a constructor that runs _Initialize.
        /// </summary>
        private ControlMap() : base()
        {
            throw new Exception(string.Format("This constructor should not be called"));
        }

        /// <summary>
        /// Builds the map from XML without a manager or group. Nothing is inherited from a group
        /// and no manager type mapping applies, and a generated id takes the extended-name form.
        /// </summary>
        public ControlMap(ControlMapSource source, XElement node, int dataContext, UiContext uiContext)
            : this(source, null, null, node, dataContext, uiContext)
        {
        }

        /// <param name="def">"Mapping" definition, perhaps defined in JS</param>
        public ControlMap(ControlMapSource source, ControlMapManager manager, VmConfig.ControlMapDef def, UiContext uiContext)
        {
            // Fills from a config definition. Unset optional flags get defaults here: AutoBind
            // becomes BindTo, read-only and change-on-new-only become false, and unit selection
            // becomes true. propDef is null, so _Resolve_propDef looks up the definition from
            // TypeName and Property, and an empty DataMap is supplied.
            _Initialize(source, manager, group: null,
                   dataContext: 0,
                   isOwningEntityValid: true,
                   id: def.Id,
                   prefix: def.Prefix,
                   propDef: null,
                   typeName: def.TypeName,
                   propertyName: def.Property,
                   pseudoPropertyType: null,
                   formatPropDef: null,
                   defaultValueExpression: null,
                   screenUom: null,
                   displayPropertyName: def.DisplayProperty,
                   autoCreateControlIdBehavior: def.AutoCreateControlIdBehavior ?? ControlMapAutoCreateControlIdBehavior.Default,
                   inputControl: null,
                   labelControl: null,
                   displayControl: null,
                   autoBindType: (def.AutoBind == null ? AutoBindType.BindTo : (AutoBindType)def.AutoBind),
                   bindTo: null,
                   displayBindTo: null,
                   displayDataMember: null,
                   refTypeDataMember: null,
                   labelStyle: (def.LabelStyle == null ? ControlMapLabelStyle.Default : (ControlMapLabelStyle)def.LabelStyle),
                   labelConfig: def.LabelConfig,
                   altLabelText: def.AltLabelText,
                   labelTypeName: null,
                   labelPropertyName: null,
                   labelFontWeight: _ToLabelFontWeight(def.LabelFontWeight),
                   labelFontForeground: null,
                   uiStyle: def.UIStyle,
                   width: def.Width,
                   height: def.Height,
                   length: null,
                   isVisible: true,
                   isReadOnly: def.IsReadOnly ?? false,
                   sortOrder: null,
                   applyInputFormat: true,
                   allowChangeOnNewOnly: def.AllowChangeOnNewOnly ?? false,
                   allowUnitSelection: def.AllowUnitSelection ?? true,
                   minValue: null,
                   maxValue: null,
                   codeList: null,
                   codeListIndex: null,
                   applyGridStyle: false,
                   gridStyle: null,
                   isMandatory: def.IsMandatory ?? false,
                   isNotifyOnChange: false,
                   dataMap: new DataMap(),
                   uiContext: uiContext,
                   showGridUomPicker: null);
        }

        // Used in Xhall for resolvig control mapping from runtime DataMgTable 
        // This is called so often it should be fast as is possible
        public ControlMap(ControlMapSource source, ControlMapManager manager,
                          ItemPropertyDef propDef, UiContext uiContext)
        {
            // The type and property names come straight from propDef, so _Resolve_propDef reuses
            // it without a cache lookup. No id is given, so one is generated from the type and
            // property names. Binding is off, input formatting is off and sortOrder stays null.
            _Initialize(source, manager, group: null,
                   dataContext: 0,
                   isOwningEntityValid: true,
                   id: null,
                   prefix: null,
                   formatPropDef: null,
                   propDef: propDef,
                   typeName: propDef.Datatype,
                   propertyName: propDef.Name,
                   pseudoPropertyType: null,
                   defaultValueExpression: null,
                   screenUom: null,
                   displayPropertyName: null,
                   autoCreateControlIdBehavior: ControlMapAutoCreateControlIdBehavior.Default,
                   inputControl: null,
                   labelControl: null,
                   displayControl: null,
                   autoBindType: AutoBindType.False,
                   bindTo: null,
                   displayBindTo: null,
                   displayDataMember: null,
                   refTypeDataMember: null,
                   labelStyle: ControlMapLabelStyle.Default,
                   labelConfig: null,
                   altLabelText: null,
                   labelTypeName: null,
                   labelPropertyName: null,
                   labelFontWeight: FontWeights.Normal,
                   labelFontForeground: null,
                   uiStyle: null,
                   width: null,
                   height: null,
                   length: null,
                   isVisible: true,
                   isReadOnly: false,
                   sortOrder: null,
                   applyInputFormat: false,
                   allowChangeOnNewOnly: false,
                   allowUnitSelection: true,
                   minValue: null,
                   maxValue: null,
                   codeList: null,
                   codeListIndex: null,
                   applyGridStyle: false,
                   gridStyle: null,
                   isMandatory: false,
                   isNotifyOnChange: false,
                   dataMap: new DataMap(),
                   uiContext: uiContext,
                   showGridUomPicker: null);
        }

        // Used in VmItemCallerUtils, InspectionCache, MemoryListItemAction
        // This is called so often it should be fast as is possible
        public ControlMap(ControlMapSource source, ControlMapManager manager,
                          ItemPropertyDef propDef, ItemPropertyDef formatPropDef, UiContext uiContext)
        {
            // Same as the propDef-only constructor, except that a separate formatPropDef can
            // supply the format and sortOrder is taken from propDef.SortOrder. SortComparison
            // therefore sees an explicit order for maps built here.
            _Initialize(source, manager, group: null,
                   dataContext: 0,
                   isOwningEntityValid: true,
                   id: null,
                   prefix: null,
                   propDef: propDef,
                   typeName: propDef.Datatype,
                   propertyName: propDef.Name,
                   pseudoPropertyType: null,
                   formatPropDef: formatPropDef,
                   defaultValueExpression: null,
                   screenUom: null,
                   displayPropertyName: null,
                   autoCreateControlIdBehavior: ControlMapAutoCreateControlIdBehavior.Default,
                   inputControl: null,
                   labelControl: null,
                   displayControl: null,
                   autoBindType: AutoBindType.False,
                   bindTo: null,
                   displayBindTo: null,
                   displayDataMember: null,
                   refTypeDataMember: null,
                   labelStyle: ControlMapLabelStyle.Default,
                   labelConfig: null,
                   altLabelText: null,
                   labelTypeName: null,
                   labelPropertyName: null,
                   labelFontWeight: FontWeights.Normal,
                   labelFontForeground: null,
                   uiStyle: null,
                   width: null,
                   height: null,
                   length: null,
                   isVisible: true,
                   isReadOnly: false,
                   sortOrder: propDef.SortOrder,
                   applyInputFormat: false,
                   allowChangeOnNewOnly: false,
                   allowUnitSelection: true,
                   minValue: null,
                   maxValue: null,
                   codeList: null,
                   codeListIndex: null,
                   applyGridStyle: false,
                   gridStyle: null,
                   isMandatory: false,
                   isNotifyOnChange: false,
                   dataMap: new DataMap(),
                   uiContext: uiContext,
                   showGridUomPicker: null);
        }

        /// <summary>
        /// Convenience overload with no manager, so type name mapping and the manager's id rule are
        /// skipped.
        /// </summary>
        public ControlMap(ControlMapSource source, ItemPropertyDef propDef, UiContext uiContext)
            : this(source, null, propDef, null, uiContext)
        { }

        /// <summary>
        /// Convenience overload with no manager that keeps the separate format definition.
        /// </summary>
        public ControlMap(ControlMapSource source, ItemPropertyDef propDef, ItemPropertyDef formatPropDef, UiContext uiContext)
            : this(source, null, propDef, formatPropDef, uiContext)
        { }

        //
        // This constructor relies heavily on _Initialize
        //
        public ControlMap(ControlMapSource source, ControlMapManager manager,
                          ControlMapGroup group, XElement node, int dataContext, UiContext uiContext)
        {
            // Each XPath is a union of the PascalCase and camelCase attribute names, so either
            // spelling in the markup is read. The first match wins, and a missing attribute gives
            // null unless a default is passed.
            var id = XUtils.SafeXPathAttr(node, "@Id|@id");
            var prefix = XUtils.SafeXPathAttr(node, "@Prefix|@prefix");
            var typeName = XUtils.SafeXPathAttr(node, "@TypeName|@typeName");
            if (typeName == null) // The "item" attribute designates a Reference type
                typeName = XUtils.SafeXPathAttr(node, "item");
            var propertyName = XUtils.SafeXPathAttr(node, "@Property|@property");
            var pseudoPropertyType = XUtils.SafeXPathAttr(node, "@PseudoPropertyType|@pseudoPropertyType");
            var defaultValueExpression = XUtils.SafeXPathAttr(node, "@DefaultValue|@defaultValue");
            var screenUom = XUtils.SafeXPathAttr(node, "@ScreenUom|@screenUom");
            var displayPropertyName = XUtils.SafeXPathAttr(node, "@DisplayProperty|@displayProperty");
            // A missing attribute, or one for which GetEnumValue returns null, falls back to
            // Default.
            var autoCreateControlIdBehavior = MiscUtils.GetEnumValue<ControlMapAutoCreateControlIdBehavior>(
                XUtils.SafeXPathAttr(node, "@AutoCreateControlIdBehavior|@autoCreateControlIdBehavior"))
                ?? ControlMapAutoCreateControlIdBehavior.Default;
            var inputControl = XUtils.SafeXPathAttr(node, "@InputControl|@inputControl");
            var labelControl = XUtils.SafeXPathAttr(node, "@LabelControl|@labelControl");
            var displayControl = XUtils.SafeXPathAttr(node, "@DisplayControl|@displayControl");
            // In the XML path AutoBind defaults to False, while the config-definition constructor
            // defaults it to BindTo.
            var autoBind = MiscUtils.GetEnumValue<AutoBindType>(
                XUtils.SafeXPathAttr(node, "@AutoBind|@autoBind"))
                ?? AutoBindType.False;
            var bindTo = XUtils.SafeXPathAttr(node, "@BindTo|@bindTo");
            // The third argument is the fallback, so a map without the attribute binds its display
            // control to "Value".
            var displayBindTo = XUtils.SafeXPathAttr(node, "@DisplayBindTo|@displayBindTo", "Value");
            // Display data member is the field value in a referenced type
            var displayDataMember = XUtils.SafeXPathAttr(node, "@DisplayDataMember|@displayDataMember");
            // @defTypeDataMember is just an alternative of RefTypeDataMember
            var refTypeDataMember = XUtils.SafeXPathAttr(node, "@DefTypeDataMember|@RefTypeDataMember|@refTypeDataMember");
            var labelStyle = MiscUtils.GetEnumValue<ControlMapLabelStyle>(
                XUtils.SafeXPathAttr(node, "@LabelStyle|@labelStyle"))
                ?? ControlMapLabelStyle.Default;
            var labelConfig = XUtils.SafeXPathAttr(node, "@LabelConfig|@labelConfig");
            var altLabelText = XUtils.SafeXPathAttr(node, "@AltLabelText|@altLabelText");
            var labelTypeName = XUtils.SafeXPathAttr(node, "@LabelType|@labelType");
            var labelPropertyName = XUtils.SafeXPathAttr(node, "@LabelProperty|@labelProperty");
            // Only the text "Bold" produces a weight. Any other value or no value leaves the label
            // weight null.
            var labelFontWeight = _ToLabelFontWeight(XUtils.SafeXPathAttr(node, "@LabelFontWeight|@labelFontWeight"));
            var labelFontForegroundRaw = XUtils.SafeXPathAttr(node, "@LabelFontForeground|@labelFontForeground");
            // The brush is built only when the attribute is present, so a missing attribute never
            // reaches the color parser.
            var labelFontForeground = labelFontForegroundRaw == null ? null : _ToLabelFontForeground(labelFontForegroundRaw);
            // Passing "Default" as the fallback means a missing attribute parses to
            // UIStyle.Default rather than null.
            var uiStyle = MiscUtils.GetEnumValue<UIStyle>(
                XUtils.SafeXPathAttr(node, "@UIStyle|@uiStyle", "Default"));
            // A property name on the resolved type whose definition supplies formatting, such as
            // units, decimals, length and code list, in place of the bound property's own
            // definition.
            var formatPath = XUtils.SafeXPathAttr(node, "@FormatProperty|@formatProperty");
            var width = XUtils.NullableXPathInt(node, "@Width|@width");
            var height = XUtils.NullableXPathInt(node, "@Height|@height");
            var length = XUtils.NullableXPathInt(node, "@Length|@length");
            // The alternate name is "visible", not "isVisible", and the flag defaults to true when
            // absent.
            var isVisible = XUtils.SafeXPathBool(node, "@IsVisible|@visible", true);
            var isReadOnly = XUtils.SafeXPathBool(node, "@IsReadOnly|@readOnly", false);
            var sortOrder = XUtils.NullableXPathInt(node, "@SortOrder|@sortOrder");
            var applyInputFormat = XUtils.SafeXPathBool(node, "@ApplyInputFormat|@applyInputFormat", true);
            // The short alias here is "changeOnNewOnly".
            var allowChangeOnNewOnly = XUtils.SafeXPathBool(node, "@AllowChangeOnNewOnly|@changeOnNewOnly", false);
            var allowUnitSelection = XUtils.SafeXPathBool(node, "@AllowUnitSelection|@allowUnitSelection", true);
            var minValue = XUtils.SafeXPathAttr(node, "@MinValue|@minValue");
            var maxValue = XUtils.SafeXPathAttr(node, "@MaxValue|@maxValue");
            var codeList = XUtils.SafeXPathAttr(node, "@CodeList|@codeList");
            // Four spellings are accepted, and any non-null index makes the map count as
            // hierarchical (IsHierarchical).
            var codeListIndex = XUtils.NullableXPathInt(node, "@CodeListIndex|@codeListIndex|@codelistIndex|@codelistindex");
            var applyGridStyle = XUtils.SafeXPathBool(node, "@ApplyGridStyle|@applyGridStyle", false);
            var gridStyle = XUtils.SafeXPathAttr(node, "@GridStyle|@gridStyle");
            // Only the PascalCase attribute name is queried for this flag.
            var isNotifyOnChange = XUtils.SafeXPathBool(node, "@IsNotifyOnChange", false);
            var isMandatory = XUtils.SafeXPathBool(node, "@IsMandatory|@isMandatory", false);
            // Kept as a nullable bool, so a missing attribute stays null and is distinct from an
            // explicit false.
            var showGridUomPicker = TypeConvertUtils.ToNullableBoolFromXml(XUtils.SafeXPathAttr(node, "@ShowGridUomPicker|@showGridUomPicker"));
            // Reads the item type names from child elements. They survive into the map only if it
            // turns out to be a reference (_Resolve_refItemTypes).
            var refItemTypes = XUtils.GetListFromXPathNode(node, "ReferenceItemTypes/ItemType|referenceItemTypes/itemType");
            // Deserializes an optional filter group child element, applying FilterEntryGroup's
            // default element overrides.
            var refItemFilters = XUtils.Deserialize<FilterEntryGroup>(
                node.XPathSelectElement(
                    "ReferenceItemFilters/FilterEntryGroup|referenceItemFilters/filterEntryGroup"),
                FilterEntryGroup.GetDefaultFilterElementGroupOverrides());
            // A missing dataMap child yields an empty DataMap, so _Initialize never receives null
            // from this constructor.
            DataMap dataMap = null;
            var dataMapNode = node.XPathSelectElement("dataMap");
            if (dataMapNode == null)
                dataMap = new DataMap();
            else
                dataMap = new DataMap(dataMapNode);
            // The format definition is found before _Initialize runs, using the string-returning
            // _Resolve_typeName overload. That overload applies the same group default and manager
            // mapping that _Initialize applies later to _typeName. This is the only constructor
            // that passes reference item types and filters.
            _Initialize(source, manager, group, dataContext, isOwningEntityValid: true,
                        id: id, prefix: prefix, propDef: null, typeName: typeName,
                        propertyName: propertyName, pseudoPropertyType: pseudoPropertyType,
                        formatPropDef: _Resolve_formatDef(_Resolve_typeName(typeName, manager, group), formatPath),
                        defaultValueExpression: defaultValueExpression,
                        screenUom: screenUom, displayPropertyName: displayPropertyName,
                        autoCreateControlIdBehavior: autoCreateControlIdBehavior,
                        inputControl: inputControl, labelControl: labelControl,
                        displayControl: displayControl, autoBindType: autoBind,
                        bindTo: bindTo, displayBindTo: displayBindTo,
                        displayDataMember: displayDataMember,
                        refTypeDataMember: refTypeDataMember, labelStyle: labelStyle,
                        labelConfig: labelConfig, altLabelText: altLabelText,
                        labelTypeName: labelTypeName, labelPropertyName: labelPropertyName,
                        labelFontWeight: labelFontWeight,
                        labelFontForeground: labelFontForeground, uiStyle: uiStyle,
                        width: width, height: height, length: length, isVisible: isVisible,
                        isReadOnly: isReadOnly, sortOrder: sortOrder,
                        applyInputFormat: applyInputFormat,
                        allowChangeOnNewOnly: allowChangeOnNewOnly,
                        allowUnitSelection: allowUnitSelection,
                        minValue: minValue, maxValue: maxValue, codeList: codeList,
                        codeListIndex: codeListIndex, applyGridStyle: applyGridStyle,
                        gridStyle: gridStyle, isMandatory: isMandatory,
                        isNotifyOnChange: isNotifyOnChange, dataMap: dataMap,
                        uiContext: uiContext, showGridUomPicker: showGridUomPicker,
                        refItems: refItemTypes, refFilters: refItemFilters);
        }

        /// <summary>
        /// Maps the raw label weight text to a FontWeight. The result is null for anything other
        /// than the exact, case-sensitive "Bold".
        /// </summary>
        private static FontWeight? _ToLabelFontWeight(string labelFontWeightRaw)
        {
            FontWeight? fw = null;
            if (labelFontWeightRaw == "Bold")
                fw = FontWeights.Bold;
            // There is no normal font weight in Cortez
            return fw;
        }

        /// <summary>
        /// Parses an HTML color string, such as "#FF0000" or a named color, through
        /// System.Drawing's ColorTranslator and wraps it in a solid brush.
        /// </summary>
        private static Brush _ToLabelFontForeground(string labelFontForegroundRaw)
        {
            var sanitized = ColorTranslator.FromHtml(labelFontForegroundRaw);
            return new SolidColorBrush(sanitized);
        }

        /// <summary>
        /// Common construction path. The steps must run in this order because each resolver reads
        /// fields set earlier: type name, then prefix and id, then propDef, then the format
        /// definition, then crud, then property type, default value, units and scale, then
        /// reference state, control ids, binding and labels. Visibility, enablement and mandatory
        /// state come next, and label text is last. Throws when dataMap is null, when the id cannot
        /// be resolved, when a pseudo property type is invalid, or when the DataMap source is
        /// "Item" but no propDef could be found.
        /// </summary>
        private void _Initialize(ControlMapSource source, ControlMapManager manager, ControlMapGroup group, int dataContext, bool isOwningEntityValid,
                               string id, string prefix,  ItemPropertyDef propDef, string typeName, string propertyName, string pseudoPropertyType,
                               ItemPropertyDef formatPropDef, string defaultValueExpression, string screenUom, string displayPropertyName, ControlMapAutoCreateControlIdBehavior autoCreateControlIdBehavior, string inputControl,
                               string labelControl, string displayControl, AutoBindType autoBindType, string bindTo, string displayBindTo, string displayDataMember,
                               string refTypeDataMember, ControlMapLabelStyle labelStyle, string labelConfig, string altLabelText, string labelTypeName,
                               string labelPropertyName, FontWeight? labelFontWeight, Brush labelFontForeground, UIStyle? uiStyle, int? width, int? height, int? length,
                               bool isVisible, bool isReadOnly, int? sortOrder, bool applyInputFormat, bool allowChangeOnNewOnly, bool allowUnitSelection, string minValue, 
                               string maxValue, string codeList, int? codeListIndex, bool applyGridStyle, string gridStyle, bool isMandatory, bool isNotifyOnChange,
                               DataMap dataMap, UiContext uiContext, bool? showGridUomPicker, List<string> refItems = null, FilterEntryGroup refFilters = null)
        {
            this._source = source;
            this._manager = manager;
            this._group = group;
            this._dataContext = dataContext;
            this._uiContext = uiContext;
            // The type name is settled first, from a group default or a manager mapping, because
            // the id, the propDef lookup and ToXElement all use _typeName.
            _Resolve_typeName(this, typeName, this._manager, this._group);
            if (dataMap == null)
            {
                throw new ArgumentNullException("dataMap", "DataMap cannot be null");
            }
            this._dataMap = dataMap;
            this._propertyName = propertyName;
            // The prefix must be resolved before the id, since generated ids include it.
            _Resolve_prefix(this, prefix, this._group);
            _Resolve_id(this, id, this._prefix, this._typeName, this._propertyName, this._manager);
            // Runs after the id so that an unresolvable id throws before any cache lookup.
            _Resolve_propDef(this, propDef, this._typeName, this._propertyName);
            // An "Item"-sourced DataMap reads values through the property definition, so
            // construction fails here rather than later at binding time.
            if ((this._propDef == null) && (this._dataMap.Source == "Item"))
            {
                throw new ConfigurationException("PropDef must be valid when DataMap source is set to Item.");
            }
            this._formatPropDef = formatPropDef;
            // Should be called after _formatPropDef is set
            _Resolve_formatPropDefResolved(this, this._propDef, this._formatPropDef);
            // Should be called after _propDef is set
            _Resolve_crud(this, this._propDef);
            // Snapshot taken right after resolution. Later Crud assignments change _crud but never
            // this copy.
            this._orginalCrud = this._crud;
            this._pseudoPropertyType = pseudoPropertyType;
            // Should be called after _formatPropDef and _formatPropDefResolved is set
            _Resolve_propertyType(this, this._formatPropDefResolved, this._pseudoPropertyType);
            // Should be called after _propertyType is set
            _Resolve_defaultValue(this, defaultValueExpression, this._propertyType);
            _Resolve_hasDefaultValue(this, this._defaultValue);
            this._isOwningEntityValid = isOwningEntityValid;
            this._uiStyle = uiStyle;
            // Should be called after _formatPropDef is set
            _Resolve_uiStyleResolved(this, this._uiStyle, this._formatPropDefResolved);
            // UOM, precision and scale all read the resolved format definition. Precision prefers
            // an explicit length over the definition's Length.
            _Resolve_uom(this, this._formatPropDefResolved);
            _Resolve_precision(this, this._formatPropDefResolved, length);
            _Resolve_scale(this, this._formatPropDefResolved);
            this._showGridUomPicker = showGridUomPicker;
            // For custom datatypes screenUom must be supplied.
            // Otherwise, system wide default is used (KATEs settings have no effect here)
            this._screenUom = screenUom ?? (this._propDef != null ?
                                                UnitConverterCache.GetDefaultDisplayUom(this._propDef.PropertyClass) : null);
            // Screen precision, screen scale, the resolved screen unit and the conversion all
            // depend on _uom, _screenUom and _scale, so they follow the unit resolution above.
            _Resolve_screenPrecision(this, this._precision);
            _Resolve_screenScale(this, _uom, _screenUom, _scale);
            _Resolve_screenUomResolved(this, _uom, _screenUom);
            _Resolve_screenUnitConversion(this, _uom, _screenUom);
            this._displayPropertyName = displayPropertyName;
            // Reference state gates the display data member, the ref type data member, the item
            // types and filters, display control creation and input visibility, so it is resolved
            // before all of them.
            _Resolve_isReference(this, this._formatPropDefResolved, this._displayPropertyName);

            this._displayDataMember = displayDataMember;
            _Resolve_displayDataMemberResolved(this, this._displayDataMember, this._isReference, this._displayPropertyName);
            this._refTypeDataMember = refTypeDataMember;
            _Resolve_refTypeDataMemberResolved(this, this._refTypeDataMember, this._isReference);
            this._refItemTypes = refItems;
            this._refItemFilters = refFilters;
            // For non-reference maps these two calls clear the item types and filters that were
            // passed in.
            _Resolve_refItemTypes(this, this._refItemTypes, this._isReference);
            _Resolve_refItemFilters(this, this._refItemFilters, this._isReference);
            // The group's behavior can replace Default before the control ids below are generated
            // from it.
            _Resolve_autoCreateControlIdBehavior(this, autoCreateControlIdBehavior, this._group);
            _Resolve_inputControl(this, this._autoCreateControlIdBehavior, this._id, inputControl);
            _Resolve_labelControl(this, this._autoCreateControlIdBehavior, this._id, labelControl);
            _Resolve_displayControl(this, this._autoCreateControlIdBehavior, this._id, displayControl, this._isReference);
            this._autoBind = autoBindType;
            this._bindTo = bindTo;
            // Needs _propertyType, which was resolved earlier, to choose CheckedValue for BOOL
            // properties.
            _Resolve_bindToResolved(this, this._bindTo, this._propertyType);
            // Callers other than the XML constructor pass null here, so they also end up with
            // "Value".
            this._displayBindTo = displayBindTo ?? "Value";
            this._labelStyle = labelStyle;
            this._labelConfig = labelConfig;
            this._altLabelText = altLabelText;
            this._labelTypeName = labelTypeName;
            this._labelPropertyName = labelPropertyName;
            // Should be called after _propDef, _labelTypeName and _labelPropertyName are set
            _Resolve_labelPropDef(this, this._propDef, this._labelTypeName, this._labelPropertyName);
            this._labelFontWeight = labelFontWeight;
            this._labelFontForeground = labelFontForeground;
            this._height = height;
            // An explicit width wins. Otherwise the group's width, if any, is inherited.
            _Resolve_width(this, width, this._group);
            this._isVisible = isVisible;
            this._isVisibleOriginal = isVisible;
            this._isReadOnly = isReadOnly;
            this._isReadOnlyOriginal = isReadOnly;
            this._sortOrder = sortOrder;
            this._applyInputFormat = applyInputFormat;
            this._allowChangeOnNewOnly = allowChangeOnNewOnly;
            this._allowUnitSelection = allowUnitSelection;
            this._minValue = minValue;
            this._maxValue = maxValue;
            this._codeList = codeList;
            this._codeListIndex = codeListIndex;
            // An explicit code list wins over the one from the resolved format definition.
            _Resolve_codeListResolved(this, this._codeList, this._formatPropDefResolved);
            this._applyGridStyle = applyGridStyle;
            this._gridStyle = gridStyle;
            // Should be called after _crud
            this._isControlEnabled = _Resolve_isControlEnabled(this._isReadOnly, this._crud);
            // Should be called after _crud, _isOwningEntityValid, _isVisible and _isReference
            this._isCtrlVisible = _Resolve_isControlVisible(this._crud, this._isOwningEntityValid, this._isVisible, this._isReference, this._inputControl, this._displayControl);
            this._isNotifyOnChange = isNotifyOnChange;
            
            this._isMandatory = isMandatory;
            this._isMandatoryOriginal = isMandatory;
            // Should be called after _isMandatory, _isReadOnly, _isVisible and _isOwningEntityValid are set
            _Resolve_isMandatoryResolved(this, this._isMandatory, this._isReadOnly, this._isVisible, this._isOwningEntityValid, this._propDef);
            // Should be last called in _initialize
            _LabelTextResolver.ResolveLabelText(this, _LabelTextResolverData);
        }

        /// <summary>
        /// Returns the resolved id, which _Resolve_id guarantees is non-empty after construction.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }

        public string ToXml()
        {
            return ToXElement().ToString();
        }

        /// <summary>
        /// Serializes the resolved state, not the raw input, to a controlMap element.
        /// XElement.SetAttributeValue removes the attribute when given null, so unset string values
        /// simply do not appear. The visibility and enablement blocks index all four control types,
        /// and both dictionaries are built to contain every enum value.
        /// </summary>
        public XElement ToXElement()
        {
            var ele = new XElement(XName.Get("controlMap"));

            ele.SetAttributeValue(XName.Get("id"), _id);
            // When a property definition exists, its Name and Datatype are written instead of the
            // raw names, so a manager-mapped or looked-up type shows up in the output.
            if (_propDef != null)
            {
                ele.SetAttributeValue(XName.Get("property"), _propDef.Name);
                ele.SetAttributeValue(XName.Get("typeName"), _propDef.Datatype);
            }
            // Treated as default control properties                
            else if (!string.IsNullOrWhiteSpace(_propertyName) && !string.IsNullOrWhiteSpace(_propertyType))
            {
                ele.SetAttributeValue(XName.Get("property"), _propertyName);
                ele.SetAttributeValue(XName.Get("typeName"), _typeName);
            }
            // Always written, as -1 when DataOrdinal was never set.
            ele.SetAttributeValue(XName.Get("dataOrdinal"), _dataOrdinal.ToString());
            ele.SetAttributeValue(XName.Get("pseudoPropertyType"), _pseudoPropertyType);
            ele.SetAttributeValue(XName.Get("labelControl"), _labelControl);
            ele.SetAttributeValue(XName.Get("inputControl"), _inputControl);
            ele.SetAttributeValue(XName.Get("displayControl"), _displayControl);
            ele.SetAttributeValue(XName.Get("isReference"), _isReference.ToString());
            ele.SetAttributeValue(XName.Get("autoBindType"), Enum.GetName(typeof(AutoBindType), _autoBind));
            ele.SetAttributeValue(XName.Get("bindTo"), _bindTo);
            ele.SetAttributeValue(XName.Get("displayBindTo"), _displayBindTo);
            ele.SetAttributeValue(XName.Get("displayDataMember"), _displayDataMember);
            ele.SetAttributeValue(XName.Get("labelStyle"), Enum.GetName(typeof(ControlMapLabelStyle), _labelStyle));
            ele.SetAttributeValue(XName.Get("labelConfig"), _labelConfig);
            if (_labelPropDef != null)
            {
                ele.SetAttributeValue(XName.Get("labelType"), _labelPropDef.Datatype);
                ele.SetAttributeValue(XName.Get("labelProperty"), _labelPropDef.Name);
            }
            ele.SetAttributeValue(XName.Get("labelText"), _labelText);
            ele.SetAttributeValue(XName.Get("labelTextFull"), _labelTextFull);
            ele.SetAttributeValue(XName.Get("visible"), _isVisible.ToString());
            ele.SetAttributeValue(XName.Get("readOnly"), _isReadOnly.ToString());
            if (_sortOrder != null)
                ele.SetAttributeValue(XName.Get("sortOrder"), _sortOrder.ToString());
            if (_codeListIndex != null)
                ele.SetAttributeValue(XName.Get("codeListIndex"), _codeListIndex.ToString());
            ele.SetAttributeValue(XName.Get("applyInputFormat"), _applyInputFormat.ToString());
            ele.SetAttributeValue(XName.Get("changeOnNewOnly"), _allowChangeOnNewOnly.ToString());
            ele.SetAttributeValue(XName.Get("allowUnitSelection"), _allowUnitSelection.ToString());
            ele.SetAttributeValue(XName.Get("minValue"), _minValue);
            ele.SetAttributeValue(XName.Get("maxValue"), _maxValue);
            ele.SetAttributeValue(XName.Get("codeList"), _codeList);
            ele.SetAttributeValue(XName.Get("applyGridStyle"), _applyGridStyle.ToString());
            ele.SetAttributeValue(XName.Get("gridStyle"), _gridStyle);
            // Control permissions
            if (_crud != null)
            {
                ele.SetAttributeValue(XName.Get("crudCreate"), _crud.Create.ToString());
                ele.SetAttributeValue(XName.Get("crudRead"), _crud.Read.ToString());
                ele.SetAttributeValue(XName.Get("crudUpdate"), _crud.Update.ToString());
                ele.SetAttributeValue(XName.Get("crudDelete"), _crud.Delete.ToString());
            }
            if (_orginalCrud != null)
            {
                ele.SetAttributeValue(XName.Get("originalCrudCreate"), _orginalCrud.Create.ToString());
                ele.SetAttributeValue(XName.Get("originalCrudRead"), _orginalCrud.Read.ToString());
                ele.SetAttributeValue(XName.Get("originalCrudUpdate"), _orginalCrud.Update.ToString());
                ele.SetAttributeValue(XName.Get("originalCrudDelete"), _orginalCrud.Delete.ToString());
            }
            if (_isCtrlVisible != null)
            {
                ele.SetAttributeValue(XName.Get("visibleDisplay"), _isCtrlVisible[ControlTypesEnum.Display].ToString());
                ele.SetAttributeValue(XName.Get("visibleGrid"), _isCtrlVisible[ControlTypesEnum.Grid].ToString());
                ele.SetAttributeValue(XName.Get("visibleInput"), _isCtrlVisible[ControlTypesEnum.Input].ToString());
                ele.SetAttributeValue(XName.Get("visibleLabel"), _isCtrlVisible[ControlTypesEnum.Label].ToString());
            }
            if (_isControlEnabled != null)
            {
                ele.SetAttributeValue(XName.Get("enabledDisplay"), _isControlEnabled[ControlTypesEnum.Display].ToString());
                ele.SetAttributeValue(XName.Get("enabledGrid"), _isControlEnabled[ControlTypesEnum.Grid].ToString());
                ele.SetAttributeValue(XName.Get("enabledInput"), _isControlEnabled[ControlTypesEnum.Input].ToString());
                ele.SetAttributeValue(XName.Get("enabledLabel"), _isControlEnabled[ControlTypesEnum.Label].ToString());
            }
            // Stored and screen units are written as given. _screenUomResolved is not part of the
            // output.
            ele.SetAttributeValue(XName.Get("uom"), _uom);
            ele.SetAttributeValue(XName.Get("screenUom"), _screenUom);
            if (_scale != null)
                ele.SetAttributeValue(XName.Get("scale"), _scale.ToString());
            if (_precision != null)
                ele.SetAttributeValue(XName.Get("precision"), _precision.ToString());
            if (_screenScale != null)
                ele.SetAttributeValue(XName.Get("screenScale"), _screenScale.ToString());
            if (_screenPrecision != null)
                ele.SetAttributeValue(XName.Get("screenPrecision"), _screenPrecision.ToString());
            return ele;
        }

        //
        // Properties
        //

        public int DataContext { [DebuggerStepThrough] get { return _dataContext; } }
        public ControlMapManager Manager { [DebuggerStepThrough] get { return _manager; } }

        /// <summary>
        /// Null unless the map is a reference, after _Initialize. The setter stores any value
        /// without that check.
        /// </summary>
        public List<string> ReferenceItemTypes
        {
            get { return _refItemTypes; }
            set { _refItemTypes = value; }
        }

        public FilterEntryGroup ReferenceItemFilters
        {
            get { return _refItemFilters; }
            set { _refItemFilters = value; }
        }

        public List<NameValuePair> ReferenceItemNavigators
        {
            get { return _refItemNavigators; }
            set { _refItemNavigators = value; }
        }

        //
        // Id
        //
        private static void _Resolve_id(ControlMap map, string id, string prefix, string typeName, string propertyName, ControlMapManager manager)
        {
            if (string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(typeName) && !string.IsNullOrEmpty(propertyName))
            {
                if (manager != null)
                {
                    if (manager.IncludeTypeNameInGeneratedIds)
                    {
                        id = ItemPropertyKey.GetExtendedName(typeName, propertyName, prefix);
                    }
                    else
                    {
                        id = prefix + propertyName;
                    }
                }
                else
                {
                    id = ItemPropertyKey.GetExtendedName(typeName, propertyName, prefix);
                }
            }
            if (string.IsNullOrEmpty(id))
                throw new VmLogicalException(string.Format("ControlMap ID {0} could not be resolved.", id));
            map._id = id;
        }
        /// <summary>
        /// The setter replaces only the id. Control ids already derived from it in _Initialize are
        /// left as they were.
        /// </summary>
        [DataMember]
        public string Id
        {
            [DebuggerStepThrough] get { return _id; }
            set { _id = value; }
        }

        //
        // IsReference
        //
        // Should be called after _formatPropDefResolved and _displayPropertyName are set
        private static void _Resolve_isReference(ControlMap map, ItemPropertyDef formatPropDefResolved, string displayPropertyName)
        {
            bool isReference = false;
            if (formatPropDefResolved != null && formatPropDefResolved.Type == "ITEM" && !string.IsNullOrEmpty(displayPropertyName))
            {
                isReference = true;
            }
            else
            {
                isReference = false;
            }
            map._isReference = isReference;
        }

        //
        // PropDef
        //
        private static void _Resolve_propDef(ControlMap map, ItemPropertyDef propDef, string typeName, string propertyName)
        {
            var propDefResolved = propDef;
            if (propDefResolved == null)
            {
                if (ItemPropertyKey.IsKeyValid(typeName, propertyName))
                {
                    var resolved = ItemTypeDefCache.GetPropertyDefAsync(typeName, propertyName);
                    resolved.Wait();
                    propDefResolved = resolved.Result;
                }
            }
            map._propDef = propDefResolved;
        }

        //
        // TypeName
        //
        // Should be called after _manager and _group are set
        private static string _Resolve_typeName(string typeName, ControlMapManager manager, ControlMapGroup group)
        {
            var resolvedTypeName = typeName;
            string mappedTypeName = null;
            if (group != null && !string.IsNullOrEmpty(group.TypeName) && string.IsNullOrEmpty(typeName))
            {
                resolvedTypeName = group.TypeName;
            }
            if (manager != null)
            {
                if (!manager.TryGetMappedTypeName(resolvedTypeName, out mappedTypeName))
                    mappedTypeName = null;
            }
            return (mappedTypeName ?? resolvedTypeName);
        }
        /// <summary>
        /// The second parameter is the format property name from the XML, not the bound property.
        /// It returns null when either name is empty or the key is invalid, and otherwise blocks on
        /// the asynchronous cache lookup.
        /// </summary>
        private static ItemPropertyDef _Resolve_formatDef(string typeName, string propertyName)
        {
            ItemPropertyDef formatDef = null;
            if (string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(propertyName))
            {
                return formatDef;
            }
            if (ItemPropertyKey.IsKeyValid(typeName, propertyName))
            {
                var resolved = ItemTypeDefCache.GetPropertyDefAsync(typeName, propertyName);
                resolved.Wait();
                formatDef = resolved.Result;
            }
            return formatDef;
        }

        //
        // PropertyType
        //
        // Should be called after _formatPropDef and _formatPropDefResolved are set
        private static void _Resolve_propertyType(ControlMap map, ItemPropertyDef formatPropDefResolved, string pseudoPropertyType)
        {
            string propertyType = null;
            // XAML allows specifying DatabasePropertyType; we'll look there first.
            if (formatPropDefResolved != null)
            {
                propertyType = formatPropDefResolved.Type;
            }
            else if (!string.IsNullOrEmpty(pseudoPropertyType))
            {
                if (PropertyTypes.IsValid(pseudoPropertyType))
                {
                    propertyType = pseudoPropertyType;
                }
                else
                {
                    throw new VmLogicalException(string.Format("Invalid psudoPropertyType: {0}", pseudoPropertyType));
                }
            }
            // Assigns only on change. Either way the field ends up equal to propertyType.
            if (map._propertyType != propertyType)
                map._propertyType = propertyType;
        }

        //
        // LabelPropDef
        //
        // Should be called after _propDef, _labelTypeName and _labelPropertyName are set
        private static void _Resolve_labelPropDef(ControlMap map, ItemPropertyDef propDef, string labelTypeName, string labelPropertyName)
        {
            ItemPropertyDef labelPropDef = null;
            var typeName = labelTypeName;
            if (string.IsNullOrEmpty(labelTypeName) && (propDef != null))
            {
                typeName = propDef.Datatype;
            }
            if (ItemPropertyKey.IsKeyValid(typeName, labelPropertyName))
            {
                if (!ItemTypeDefCache.TryGetPropertyDef(typeName, labelPropertyName, out labelPropDef))
                    labelPropDef = null;
            }
            map._labelPropDef = labelPropDef;
        }

        //
        // Prefix
        //
        private void _Resolve_prefix(ControlMap map, string prefix, ControlMapGroup group)
        {
            var prefixResolved = prefix;
            if (group != null && !string.IsNullOrEmpty(group.Prefix) && string.IsNullOrEmpty(prefix))
            {
                prefixResolved = group.Prefix;
            }
            map._prefix = prefixResolved;
        }


        //
        // TypeName
        //
        private static void _Resolve_typeName(ControlMap map, string typeName, ControlMapManager manager, ControlMapGroup group)
        {
            var resolvedTypeName = typeName;
            string mappedTypeName = null;
            if (group != null && !string.IsNullOrEmpty(group.TypeName) && string.IsNullOrEmpty(typeName))
            {
                resolvedTypeName = group.TypeName;
            }
            if (manager != null)
            {
                if (!manager.TryGetMappedTypeName(resolvedTypeName, out mappedTypeName))
                    mappedTypeName = null;
            }
            var typeNameResolved = (mappedTypeName ?? resolvedTypeName);
            map._typeName = typeNameResolved;
        }
        /// <summary>
        /// Assigning Type or Property afterwards changes only the stored name. PropDef, the id and
        /// the control ids are not re-resolved.
        /// </summary>
        [DataMember]
        public string Type { [DebuggerStepThrough] get { return _typeName; } set { _typeName = value; } }
        [DataMember]
        public string Property { [DebuggerStepThrough] get { return _propertyName; } set { _propertyName = value; } }


        [DataMember]
        public ItemPropertyDef PropDef
        {
            [DebuggerStepThrough] get { return _propDef; }
            set { _propDef = value; }
        }

        [DataMember]
        public string PropertyType
        {
            [DebuggerStepThrough] get { return _propertyType; }
            set { _propertyType = value; }
        }

        public string LinkedInputControl
        {
            get { return _linkedInputControl; }
            set { _linkedInputControl = value; }
        }

        // Mappable = can have screenUom
        [XmlIgnore]
        public bool IsUomMappable
        {
            get
            {
                return (_formatPropDefResolved != null)
                    && UnitConverterCache.PropertyClassExists(_formatPropDefResolved.PropertyClass)
                    && UnitConverterCache.GetUom(_screenUomResolved) != null;
            }
        }

        public string Uom { [DebuggerStepThrough] get { return _uom; } }

        [XmlIgnore]
        public bool HasScreenUom { [DebuggerStepThrough] get { return !string.IsNullOrEmpty(_screenUom); } }

        [XmlIgnore]
        public bool HasScreenUomResolved { [DebuggerStepThrough] get { return !string.IsNullOrEmpty(_screenUomResolved); } }

        [XmlIgnore]
        public string ScreenUomResolved { [DebuggerStepThrough] get { return _screenUomResolved; } }

        [XmlIgnore]
        public UnitConversion ScreenUnitConversion { [DebuggerStepThrough] get { return _screenUnitConversion; } }

        /// <summary>
        /// Changing the screen unit recomputes screen scale, the resolved screen unit, the
        /// conversion and the label text. Storage unit, precision and screen precision are left
        /// unchanged.
        /// </summary>
        public string ScreenUom
        {
            [DebuggerStepThrough] get { return _screenUom; }
            set
            {
                _screenUom = value;
                _Resolve_screenScale(this, _uom, _screenUom, _scale);
                _Resolve_screenUomResolved(this, _uom, _screenUom);
                _Resolve_screenUnitConversion(this, _uom, _screenUom);
                ResolveLabelText();
            }
        }

        public bool? ShowGridUomPicker
        {
            get { return _showGridUomPicker; }
            set { _showGridUomPicker = value; }
        }

        public int? Scale { [DebuggerStepThrough] get { return _scale; } }
        public int? Precision { [DebuggerStepThrough] get { return _precision; } }
        public int? ScreenScale { [DebuggerStepThrough] get { return _screenScale; } }
        public int? ScreenPrecision { [DebuggerStepThrough] get { return _screenPrecision; } }
        public string DisplayPropertyName { [DebuggerStepThrough] get { return _displayPropertyName; } }

        #region Data ordinal

        [Obsolete]
        public int DataOrdinal
        {
            [DebuggerStepThrough] get { return _dataOrdinal; }
            [DebuggerStepThrough] set { _dataOrdinal = value; }
        }
        #endregion

        //
        // DisplayControl
        //
        // Should be called after _autoCreateControlIdBehavior, _id and _refTypeDataMember are set
        private static void _Resolve_displayControl(ControlMap map,
            ControlMapAutoCreateControlIdBehavior autoCreateControlIdBehavior, string id, string displayControl, bool isReference)
        {
            var displayControlResolved = displayControl;
            var canAutoCreateDisplayControl = false;
            if (isReference && (autoCreateControlIdBehavior == ControlMapAutoCreateControlIdBehavior.Default))
            {
                canAutoCreateDisplayControl = true;
            }
            else if (autoCreateControlIdBehavior == ControlMapAutoCreateControlIdBehavior.LabelInputDisplay)
            {
                canAutoCreateDisplayControl = true;
            }
            if (canAutoCreateDisplayControl && string.IsNullOrEmpty(displayControlResolved))
            {
                displayControlResolved = "G_disp" + id;
            }
            map._displayControl = displayControlResolved;
        }

        public string DisplayControl
        {
            [DebuggerStepThrough] get { return _displayControl; }
            set { _displayControl = value; }
        }

        //
        // AutoCreateControlIdBehavior
        //
        private void _Resolve_autoCreateControlIdBehavior(ControlMap map,
            ControlMapAutoCreateControlIdBehavior autoCreateControlIdBehavior, ControlMapGroup group)
        {
            var autoCreateControlIdBehaviorResolved = autoCreateControlIdBehavior;
            if (group != null)
            {
                if (group.AutoCreateControlIdBehavior != null && (autoCreateControlIdBehavior == ControlMapAutoCreateControlIdBehavior.Default))
                {
                    autoCreateControlIdBehaviorResolved = (ControlMapAutoCreateControlIdBehavior)group.AutoCreateControlIdBehavior;
                }
            }
            map._autoCreateControlIdBehavior = autoCreateControlIdBehaviorResolved;
        }

        //
        // InputControl
        //
        // Should be called after _autoCreateControlIdBehavior and _id are set
        private static void _Resolve_inputControl(ControlMap map,
            ControlMapAutoCreateControlIdBehavior autoCreateControlIdBehavior, string id, string inputControl)
        {
            var inputControlResolved = inputControl;
            if (autoCreateControlIdBehavior.IsOneOf(ControlMapAutoCreateControlIdBehavior.Default, 
                ControlMapAutoCreateControlIdBehavior.InputOnly, ControlMapAutoCreateControlIdBehavior.LabelInputDisplay) && string.IsNullOrEmpty(inputControlResolved))
            {
                inputControlResolved = "G_inp" + id;
            }
            map._inputControl = inputControlResolved;
        }

        public ControlMapAutoCreateControlIdBehavior AutoCreateControlIdBehavior { [DebuggerStepThrough] get { return _autoCreateControlIdBehavior; } }

        [DataMember]
        public string InputControl
        {
            [DebuggerStepThrough] get { return _inputControl; }
            set { _inputControl = value; }
        }

        #region AlreadScaled Hack
        [Obsolete]
        public bool AlreadyScaled
        {
            [DebuggerStepThrough] get { return _alreadyScaled; }
            set { _alreadyScaled = value; }
        }
        #endregion

        //
        // LabelControl
        //
        // Should be called after _autoCreateControlIdBehavior and _id are set
        private static void _Resolve_labelControl(ControlMap map,
            ControlMapAutoCreateControlIdBehavior autoCreateControlIdBehavior, string id, string labelControl)
        {
            var labelControlResolved = labelControl;
            if (autoCreateControlIdBehavior.IsOneOf(ControlMapAutoCreateControlIdBehavior.Default,
                ControlMapAutoCreateControlIdBehavior.LabelOnly, ControlMapAutoCreateControlIdBehavior.LabelInputDisplay) && string.IsNullOrEmpty(labelControlResolved))
            {
                labelControlResolved = "G_lbl" + id;
            }
            map._labelControl = labelControlResolved;
        }

        public string LabelControl
        {
            [DebuggerStepThrough] get { return _labelControl; }
            set { _labelControl = value; }
        }

        // When this control is linked to other controls as a group to help with hierarchical scenarios
        public int? CodeListIndex { get { return _codeListIndex; } }

        //
        // ReadOnly
        //
        public bool IsReadOnly
        {
            [DebuggerStepThrough] get { return _isReadOnly; }
            set { _SetIsReadOnly(value); }
        }

        [Obsolete("Use IsReadOnly instead.")]
        public bool ReadOnly
        {
            [DebuggerStepThrough] get { return _isReadOnly; }
            set { _SetIsReadOnly(value); }
        }

        public void ResetIsReadOnly()
        {
            _SetIsReadOnly(_isReadOnlyOriginal);
        }

        /// <summary>
        /// Does nothing when the value is unchanged. Otherwise enablement is rebuilt, because
        /// Input, Display and Grid are disabled when read-only, and mandatory is re-resolved,
        /// because read-only controls are never mandatory. Visibility is unaffected.
        /// </summary>
        private void _SetIsReadOnly(bool readOnly)
        {
            if (_isReadOnly != readOnly)
            {
                _isReadOnly = readOnly;
                _isControlEnabled = _Resolve_isControlEnabled(_isReadOnly, _crud);
                _Resolve_isMandatoryResolved(this, this._isMandatory, this._isReadOnly, this._isVisible, this._isOwningEntityValid, this._propDef);
            }
        }

        public AutoBindType AutoBind
        {
            [DebuggerStepThrough] get { return _autoBind; }
            [DebuggerStepThrough] set { _autoBind = value; }
        }

        public string BindTo
        {
            [DebuggerStepThrough] get { return _bindTo; }
        }

        public string BindToResolved
        {
            [DebuggerStepThrough] get { return _bindToResolved; }
        }
        // Should be called after _bindTo and _propertyType are set
        private static void _Resolve_bindToResolved(ControlMap map, string bindTo, string propertyType)
        {
            var bindToResolved = bindTo;
            if (string.IsNullOrEmpty(bindToResolved))
            {
                switch (propertyType)
                {
                    case "BOOL":
                        bindToResolved = "CheckedValue";
                        break;
                    case "DATE":
                    case "DATETIME":
                    default:
                        bindToResolved = "Value";
                        break;
                }
            }
            map._bindToResolved = bindToResolved;
        }

        public string DisplayBindTo
        {
            [DebuggerStepThrough] get { return _displayBindTo; }
        }

        public string Prefix { [DebuggerStepThrough] get { return _prefix; } }

        //
        // DisplayDataMemberResolved
        //
        // if DispalyDataMember is not given , by default it will be
        // whatever property set as displayPropertyName
        private static void _Resolve_displayDataMemberResolved(ControlMap map, string displayDataMember, bool isReference, string displayPropertyName)
        {
            var displayDataMemberResolved = displayDataMember;
            if (string.IsNullOrEmpty(displayDataMemberResolved)
                && isReference && !string.IsNullOrEmpty(displayPropertyName))
            {
                displayDataMemberResolved = displayPropertyName;
            }
            map._displayDataMemberResolved = displayDataMemberResolved;
        }
        public string DisplayDataMemberResolved
        {
            [DebuggerStepThrough] get { return _displayDataMemberResolved; }
        }
        //
        // RefTypeDataMemberResolved
        //
        private static void _Resolve_refTypeDataMemberResolved(ControlMap map, string refTypeDataMember, bool isReference)
        {
            string refTypeDataMemberResolved = null;
            if (isReference && !string.IsNullOrEmpty(refTypeDataMember))
            {
                refTypeDataMemberResolved = refTypeDataMember;
            }
            map._refTypeDataMemberResolved = refTypeDataMemberResolved;
        }
        /// <summary>
        /// Filters are kept only for reference maps. Non-reference maps end up with null.
        /// </summary>
        private static void _Resolve_refItemFilters(ControlMap map,
            FilterEntryGroup refItemFilters, bool isReference)
        {
            FilterEntryGroup filtersResolved = null;
            if (isReference && refItemFilters != null)
            {
                filtersResolved = refItemFilters;
            }
            map._refItemFilters = filtersResolved;
        }

        /// <summary>
        /// Item types are kept only for reference maps. Non-reference maps end up with null.
        /// </summary>
        private static void _Resolve_refItemTypes(ControlMap map,
            List<string> refItemTypes, bool isReference)
        {
            List<string> itemTypesResolved = null;
            if (isReference && refItemTypes != null)
            {
                itemTypesResolved = refItemTypes;
            }
            map._refItemTypes = itemTypesResolved;
        }

        public string RefTypeDataMemberResolved
        {
            [DebuggerStepThrough] get { return _refTypeDataMemberResolved; }
        }

        public string LabelConfig { get { return _labelConfig; } set { _labelConfig = value; } }
        public ControlMapLabelStyle LabelStyle { get { return _labelStyle; } set { _labelStyle = value; } }

        // Should be equal to PropDef.Name
        public string LabelPropertyName
        {
            [DebuggerStepThrough] get { return _labelPropertyName; }
            set
            {
                _labelPropertyName = value;
                _Resolve_labelPropDef(this, this._propDef, this._labelTypeName, this._labelPropertyName);
            }
        }

        // Should be equal to PropDef.Type
        public string LabelTypeName
        {
            [DebuggerStepThrough] get { return _labelTypeName; }
            set
            {
                _labelTypeName = value;
                _Resolve_labelPropDef(this, this._propDef, this._labelTypeName, this._labelPropertyName);
            }
        }

        public int? Height { [DebuggerStepThrough] get { return _height; } }

        public int? Width { [DebuggerStepThrough] get { return _width; } }

        /// <summary>
        /// The group width applies only when the map has no width of its own.
        /// </summary>
        private static void _Resolve_width(ControlMap map, int? width, ControlMapGroup group)
        {
            var width2 = width;

            if (group != null)
            {
                if (group.Width.HasValue && !width.HasValue)
                {
                    width2 = group.Width.Value;
                }
            }

            map._width = width2;
        }

        public ItemPropertyDef LabelPropDef { [DebuggerStepThrough] get { return _labelPropDef; } }

        /// <summary>
        /// Changing the format definition refreshes the resolved format definition and the UOM.
        /// Property type, precision, scale, screen values and label text keep their earlier values
        /// until something else re-resolves them.
        /// </summary>
        public ItemPropertyDef FormatPropDef
        {
            [DebuggerStepThrough] get { return _formatPropDef; }
            set
            {
                if (_formatPropDef != value)
                {
                    _formatPropDef = value;
                    _Resolve_formatPropDefResolved(this, this._propDef, this._formatPropDef);
                    _Resolve_uom(this, this._formatPropDefResolved);
                }
            }
        }

        // Should be called after _formatPropDef and _propDef are set
        private static void _Resolve_formatPropDefResolved(ControlMap map, ItemPropertyDef propDef, ItemPropertyDef formatPropertyDef)
        {
            var formatPropDefResolved = formatPropertyDef ?? propDef;
            if (map._formatPropDefResolved != formatPropDefResolved)
            {
                map._formatPropDefResolved = formatPropDefResolved;
            }
        }
        public ItemPropertyDef FormatPropDefResolved { [DebuggerStepThrough] get { return _formatPropDefResolved; } }

        /// <summary>
        /// Recalculates LabelText and LabelTextFull. Should be called
        ///  whenever the dependencies of these properties change (e.g. Uom, ScreenUom).
        /// </summary>
        public void ResolveLabelText()
        {
            _LabelTextResolver.ResolveLabelText(this, _LabelTextResolverData);
        }

        public string AltLabelText
        {
            [DebuggerStepThrough] get { return _altLabelText; }
            [DebuggerStepThrough]
            set
            {
                if (_altLabelText != value)
                {
                    _altLabelText = value;
                }
            }
        }

        [DataMember]
        public string LabelText
        {
            [DebuggerStepThrough] get { return _labelText; }
            set
            {
                if (_labelText != value)
                {
                    _labelText = value;
                }
            }
        }

        [DataMember]
        public string LabelTextFull { [DebuggerStepThrough] get { return _labelTextFull; } [DebuggerStepThrough] set { _labelTextFull = value; } }

        public FontWeight? LabelFontWeight { [DebuggerStepThrough] get { return _labelFontWeight; } set { _labelFontWeight = value; } }

        public Brush LabelFontForeground { [DebuggerStepThrough] get { return _labelFontForeground; } set { _labelFontForeground = value; } }

        public Brush InputBackground { [DebuggerStepThrough] get { return _inputBackground; } set { _inputBackground = value; } }

        public bool ApplyInputFormat
        {
            [DebuggerStepThrough] get { return _applyInputFormat; }
            set { _applyInputFormat = value; }
        }

        [DataMember]
        public bool AllowChangeOnNewOnly
        {
            [DebuggerStepThrough] get { return _allowChangeOnNewOnly; }
            set { _allowChangeOnNewOnly = value; }
        }

        [DataMember]
        public bool AllowUnitSelection
        {
            [DebuggerStepThrough] get { return _allowUnitSelection; }
            set { _allowUnitSelection = value; }
        }

        [Obsolete]
        public string MinValue { [DebuggerStepThrough] get { return _minValue; } }

        [Obsolete]
        public string MaxValue { [DebuggerStepThrough] get { return _maxValue; } }

        /// <summary>
        /// Setting the code list recomputes CodeListResolved at once. A null or empty value falls
        /// back to _propDef's code list.
        /// </summary>
        public string CodeList
        {
            [DebuggerStepThrough] get { return _codeList; }
            [DebuggerStepThrough]
            set
            {
                _codeList = value;
                _Resolve_codeListResolved(this, this._codeList, this._propDef);
            }
        }

        public string CodeListResolved
        {
            [DebuggerStepThrough] get { return _codeListResolved; }
        }

        /// <summary>
        /// A non-empty explicit code list wins. Otherwise the definition's CodeList is used if it
        /// is non-empty, and null results otherwise.
        /// </summary>
        private static void _Resolve_codeListResolved(ControlMap map, string codeList, ItemPropertyDef formatPropDefResolved)
        {
            string codeListResolved = null;
            if (!string.IsNullOrEmpty(codeList))
            {
                codeListResolved = codeList;
            }
            else if (formatPropDefResolved != null && !string.IsNullOrEmpty(formatPropDefResolved.CodeList))
            {
                codeListResolved = formatPropDefResolved.CodeList;
            }
            map._codeListResolved = codeListResolved;
        }

        public CodeListRestriction CodeListRestriction
        {
            [DebuggerStepThrough] get { return _codeListRestriction; }
            set { _codeListRestriction = value; }
        }

        public bool ApplyGridStyle { [DebuggerStepThrough] get { return _applyGridStyle; } }

        public string GridStyle { [DebuggerStepThrough] get { return _gridStyle; } }


        public bool IsNotifyOnChange { [DebuggerStepThrough] get { return _isNotifyOnChange; } }

        // This property indicates the UI hint for the property in the UI.
        public UIStyle? UIStyle { [DebuggerStepThrough] get { return _uiStyle; } }

        // This property indicates the UI hint for the property in the UI.
        public UiContext UiContext { [DebuggerStepThrough] get { return _uiContext; } }

        public UIStyle UiStyleResolved { [DebuggerStepThrough] get { return _uiStyleResolved; } }

        // Should be called after _formatPropDef is set
        private static void _Resolve_uiStyleResolved(ControlMap map, UIStyle? uiStyle, ItemPropertyDef formatPropDefResolved)
        {
            UIStyle uiStyleResolved = uiStyle == null ? Velroren.AvocetVM.UI.UIStyle.Default : (UIStyle)uiStyle;
            if (formatPropDefResolved != null)
            {
                var propertyType = formatPropDefResolved.Type;
                switch (propertyType)
                {
                    case "NUMBER":
                    case "CURRENCY":
                    case "INT":
                    case "PERCENT":
                        if (!string.IsNullOrEmpty(formatPropDefResolved.CodeList))
                        {
                            uiStyleResolved = Velroren.AvocetVM.UI.UIStyle.AsComboBox;
                        }
                        break;
                }
            }
            map._uiStyleResolved = uiStyleResolved;
        }

        // Should be called after _formatPropDef is set
        private static void _Resolve_uom(ControlMap map, ItemPropertyDef formatPropDefResolved)
        {
            string uomResolved = null;
            if (formatPropDefResolved != null)
                uomResolved = formatPropDefResolved.Uom;
            map._uom = uomResolved;
        }

        // Should be called after: _uom and _screenUom are set
        private static void _Resolve_screenUnitConversion(ControlMap map, string uom, string screenUom)
        {
            UnitConversion screenUnitConversion = null;
            if (!string.IsNullOrEmpty(uom) && !string.IsNullOrEmpty(screenUom) && !string.Equals(uom, screenUom, StringComparison.Ordinal))
            {
                screenUnitConversion = UnitConverterCache.GetConversion(uom, screenUom);
            }
            map._screenUnitConversion = screenUnitConversion;
        }

         // Should be called after: _propertyType, _screenUom, _screenScale or _screenPrecision are set.
        private static void _Resolve_screenUomResolved(ControlMap map, string uom, string screenUom)
        {
            string screenUomResolved = screenUom ?? uom;
            map._screenUomResolved = screenUomResolved;
        }

        // Should be called after: ProperyType, _formatPropDefResolved and _length are set
        private static void _Resolve_precision(ControlMap map, ItemPropertyDef formatPropDefResolved, int? length)
        {
            int? precisionResolved = length;
            if (formatPropDefResolved != null && !length.HasValue)
            {
                precisionResolved = formatPropDefResolved.Length;
            }
            map._precision = precisionResolved;
        }

        // Should be called after: ProperyType, _formatPropDef, _formatPropDefResolved, _screenUom and _screenScale are set
        private static void _Resolve_scale(ControlMap map, ItemPropertyDef formatPropDefResolved)
        {
            int? scaleResolved = null;
            if (formatPropDefResolved != null)
            {
                scaleResolved = formatPropDefResolved.Decimals;
            }
            map._scale = scaleResolved;
        }

        /// <summary>
        /// Screen precision always equals precision. Unit conversion adjusts only the scale.
        /// </summary>
        private static void _Resolve_screenPrecision(ControlMap map, int? precision)
        {
            int? screenPrecisionResolved = precision;
            map._screenPrecision = screenPrecisionResolved;
        }

        // Should be called after _propertyType, _formatPropDef, _formatPropDefResolved, _scale, _uom and _screenUom are set
        private static void _Resolve_screenScale(ControlMap map, string uom, string screenUom, int? scale)
        {
            int? screenScaleResolved = null;
            if (!string.IsNullOrEmpty(uom))
            {
                if (!string.IsNullOrEmpty(screenUom))
                {
                    if (string.Equals(uom, screenUom, StringComparison.Ordinal))
                    {
                        screenScaleResolved = scale;
                    }
                    else
                    {
                        screenScaleResolved = UnitConverterCache.GetAdjustedScale(
                            UnitConverterCache.GetConversion(uom, screenUom), scale);
                    }
                }
                else
                {
                    screenScaleResolved = scale;
                }
            }
            map._screenScale = screenScaleResolved;
        }

        public bool IsReference { [DebuggerStepThrough] get { return _isReference; } }

        public bool HasDefaultValue { [DebuggerStepThrough] get { return _hasDefaultValue; } }

        /// <summary>
        /// Setting a value converts it to the current property type through DataUtils and
        /// recomputes HasDefaultValue. With no property type the default is cleared.
        /// </summary>
        public object DefaultValue
        {
            [DebuggerStepThrough] get { return _defaultValue; }
            set
            {
                _Resolve_defaultValue(this, value, this.PropertyType);
                _Resolve_hasDefaultValue(this, this._defaultValue);
            }
        }

        // Should be called when _propertyType is set
        private static void _Resolve_defaultValue(ControlMap map, object value, string propertyType)
        {
            object defaultValueResolved = null;
            if (!string.IsNullOrEmpty(propertyType))
            {
                defaultValueResolved = DataUtils.ToDbPropertyValue(value, propertyType);
            }
            map._defaultValue = defaultValueResolved;
        }

        // Should be called when _defaultValue is set
        private static void _Resolve_hasDefaultValue(ControlMap map, object value)
        {
            map._hasDefaultValue = (value != null);
        }

        /// <summary>
        /// Stores the raw flag and re-resolves the effective flag. The original value for
        /// ResetIsMandatory is not touched.
        /// </summary>
        public bool IsMandatory
        {
            [DebuggerStepThrough] get { return _isMandatory; }
            set
            {
                _isMandatory = value;
                _Resolve_isMandatoryResolved(this, this._isMandatory, this._isReadOnly, this._isVisible, this._isOwningEntityValid, this._propDef);
            }
        }

        public void ResetIsMandatory()
        {
            _isMandatory = _isMandatoryOriginal;
            _Resolve_isMandatoryResolved(this, this._isMandatory, this._isReadOnly, this._isVisible, this._isOwningEntityValid, this._propDef);
        }

        // Should be called after _isMandatory, _isReadOnly, _isVisible and _isOwningEntityValid are set
        private static void _Resolve_isMandatoryResolved(ControlMap map, bool isMandatory, bool readOnly, bool visible, bool isOwningEntityValid,
            ItemPropertyDef propDef)
        {
            bool isMandatoryResolved = isMandatory || (propDef != null && propDef.IsKey);
            if (isMandatoryResolved)
            {
                if (readOnly || !visible || !isOwningEntityValid)
                {
                    isMandatoryResolved = false;
                }
            }
            map._isMandatoryResolved = isMandatoryResolved;
        }

        public bool IsMandatoryResolved { [DebuggerStepThrough] get { return _isMandatoryResolved; } }

        public Crud OriginalCrud { [DebuggerStepThrough] get { return _orginalCrud; } }

        /// <summary>
        /// Any code list index marks the map as hierarchical. The index value itself is not checked
        /// here.
        /// </summary>
        public bool IsHierarchical { get { return _codeListIndex != null; } }

        // Should be called after _propDef is set
        private static void _Resolve_crud(ControlMap map, ItemPropertyDef propDef)
        {
            Crud crud = null;
            if (propDef != null)
            {
                crud = SecurityCache.GetPropertyPermission(propDef.Datatype, propDef.Name);
            }
            else
            {
                crud = new Crud(SecurityCache.GetDefaultPolicy(DataConfig.AppId));
            }
            map._crud = crud;
        }

        /// <summary>
        /// Replacing the permissions rebuilds enablement and visibility. OriginalCrud and the
        /// mandatory flag are left as they were.
        /// </summary>
        public Crud Crud
        {
            [DebuggerStepThrough] get { return _crud; }
            set
            {
                _crud = value;
                _isControlEnabled = _Resolve_isControlEnabled(_isReadOnly, _crud);
                _isCtrlVisible = _Resolve_isControlVisible(_crud, _isOwningEntityValid, _isVisible, _isReference, _inputControl, _displayControl);
            }
        }

        // Should be called after _crud is set
        private static Dictionary<ControlTypesEnum, bool> _Resolve_isControlEnabled(bool readOnly, Crud crud)
        {
            var controlTypesEnumValues = Enum.GetValues(typeof(ControlTypesEnum)) as ControlTypesEnum[];
            var controlEnabled = new Dictionary<ControlTypesEnum, bool>();
            foreach (var controlTypesEnum in controlTypesEnumValues)
            {
                controlEnabled[controlTypesEnum] = _Resolve_isControlEnabledForType(readOnly, crud, controlTypesEnum);
            }
            return controlEnabled;
        }

        /// <summary>
        /// Input, Display and Grid are disabled when read-only, while Label ignores the read-only
        /// flag. Every type then also needs Update permission when a Crud is present. Example: not
        /// read-only with Update false disables all four types, while read-only with Update true
        /// disables all but Label.
        /// </summary>
        private static bool _Resolve_isControlEnabledForType(bool readOnly, Crud crud, ControlTypesEnum controlTypesEnum)
        {
            var result = true;
            if (result)
            {
                if ((controlTypesEnum == ControlTypesEnum.Input) ||
                    (controlTypesEnum == ControlTypesEnum.Display) ||
                    (controlTypesEnum == ControlTypesEnum.Grid))
                {
                    result &= !readOnly;
                }
            }
            if (result && (crud != null))
            {
                result &= crud.Update;
            }
            return result;
        }

        public bool IsControlEnabled(ControlTypesEnum controlTypesEnum)
        {
            return _isControlEnabled[controlTypesEnum];
        }

        // SortOrder can be set on the fly, and is used by the Designer app.
        public int? SortOrder
        {
            [DebuggerStepThrough] get { return _sortOrder; }
            [DebuggerStepThrough]
            set
            {
                var sortOrder = _sortOrder;
                if (sortOrder != value)
                {
                    _sortOrder = value;
                    RaisePropertyChanged("SortOrder");
                }
            }
        }

        // This will be set true when DataMap is applied
        public bool IsOwningEntityValid
        {
            [DebuggerStepThrough] get { return _isOwningEntityValid; }
            [DebuggerStepThrough]
            set
            {
                if (_isOwningEntityValid != value)
                {
                    _isOwningEntityValid = value;
                }
            }
        }

        public bool IsVisible
        {
            [DebuggerStepThrough] get { return _isVisible; }
            set
            {
                _SetIsVisible(value);
            }
        }

        [Obsolete("Use IsVisible instead.")]
        public bool Visible
        {
            [DebuggerStepThrough] get { return _isVisible; }
            set
            {
                _SetIsVisible(value);
            }
        }

        public DataMap DataMap
        {
            get { return _dataMap; }
        }

        public ControlMapSource Source { [DebuggerStepThrough] get { return _source; } }

        // This is INTENTIONALLY left editable so that higher layers and LINQs can do whatever they want with it.
        public void ResetIsVisible()
        {
            _SetIsVisible(_isVisibleOriginal);
        }

        /// <summary>
        /// Does nothing when the value is unchanged. Otherwise the visibility dictionary and the
        /// mandatory flag are rebuilt, because hidden controls are never mandatory.
        /// </summary>
        private void _SetIsVisible(bool isVisible)
        {
            if (_isVisible != isVisible)
            {
                _isVisible = isVisible;
                _isCtrlVisible = _Resolve_isControlVisible(this._crud, this._isOwningEntityValid, this._isVisible, this._isReference, this._inputControl, this._displayControl);
                _Resolve_isMandatoryResolved(this, this._isMandatory, this._isReadOnly, this._isVisible, this._isOwningEntityValid, this._propDef);
            }
        }

        /// <summary>
        /// Builds an entry for every ControlTypesEnum value, each computed by
        /// _Resolve_isControlVisibleForType.
        /// </summary>
        private static Dictionary<ControlTypesEnum, bool> _Resolve_isControlVisible(Crud crud, bool isOwningEntityValid, bool visible, bool isReference, string inputControl, string displayControl)
        {
            var controlTypesEnumValues = Enum.GetValues(typeof(ControlTypesEnum)) as ControlTypesEnum[];
            var result = new Dictionary<ControlTypesEnum, bool>();
            foreach (var controlTypesEnum in controlTypesEnumValues)
            {
                result[controlTypesEnum] = _Resolve_isControlVisibleForType(controlTypesEnum, crud, isOwningEntityValid, visible, isReference, inputControl, displayControl);
            }
            return result;
        }

        /// <summary>
        /// Every type needs the visible flag, a valid owning entity and Read permission when a Crud
        /// is present. After that, Input is hidden when it has no id, when a display control
        /// exists, or when the map is a reference, and Display is hidden when it has no id.
        /// Example: both "G_inpX" and "G_dispX" set on a non-reference map give Input false and
        /// Display, Label and Grid true.
        /// </summary>
        private static bool _Resolve_isControlVisibleForType(ControlTypesEnum controlTypesEnum, Crud crud, bool isOwningEntityValid, bool visible, bool isReference, string inputControl, string displayControl)
        {
            var result = true;
            if (result)
            {
                result &= visible;
            }
            if (result)
            {
                result &= isOwningEntityValid;
            }
            if (result && (crud != null))
            {
                result &= crud.Read;
            }
            if (result && string.IsNullOrEmpty(inputControl) && (controlTypesEnum == ControlTypesEnum.Input))
            {
                result = false;
            }
            else if (result && string.IsNullOrEmpty(displayControl) && (controlTypesEnum == ControlTypesEnum.Display))
            {
                result = false;
            }
            else if (result && !string.IsNullOrEmpty(displayControl) && (controlTypesEnum == ControlTypesEnum.Input))
            {
                result = false;
            }
            // If the property is reference then hide the input control
            if (result & isReference)
            {
                if (controlTypesEnum == ControlTypesEnum.Input)
                    result = false;
            }
            return result;
        }

        public bool IsControlVisible(ControlTypesEnum controlTypesEnum)
        {
            return _isCtrlVisible[controlTypesEnum];
        }

        /// <summary>
        /// The setter replaces the dictionary wholesale. IsControlVisible and ToXElement then index
        /// the new dictionary directly.
        /// </summary>
        [DataMember]
        public Dictionary<ControlTypesEnum, bool> IsCtrlVisible
        {
            get { return _isCtrlVisible; }
            set { _isCtrlVisible = value; }
        }

        /// <summary>
        /// Usable as a Comparison delegate. Null sorts before any map, and the same reference
        /// compares equal. A missing SortOrder counts as int.MaxValue, so unordered maps come last.
        /// Ties fall to the property definitions' SortOrder when both exist, then to a
        /// culture-sensitive comparison of ids. Example: SortOrder 5 against null gives 5 compared
        /// with int.MaxValue, so the first map sorts first.
        /// </summary>
        public static int SortComparison(ControlMap x, ControlMap y)
        {
            var result = 0;
            var canCompare = true;
            if (object.ReferenceEquals(x, y))
            {
                canCompare = false;
            }
            else if (x == null)
            {
                result = -1;
                canCompare = false;
            }
            else if (y == null)
            {
                result = 1;
                canCompare = false;
            }
            
            if ( canCompare) // do normal comparison
            {
                var xSortOrder = x.SortOrder ?? int.MaxValue;
                var ySortOrder = y.SortOrder ?? int.MaxValue;
                result = xSortOrder.CompareTo(ySortOrder);
                if (result == 0)
                {
                    if ((x.PropDef != null) && (y.PropDef != null))
                    {
                        result = x.PropDef.SortOrder.CompareTo(y.PropDef.SortOrder);
                    }                    
                    if (result == 0)
                    {
                        result = string.Compare(x._id, y._id);
                    }
                }
            }
            
            return result;
        }
        // The resolver is used for processing LabelText since at this moment
        // it just requires an ItemPropertyDef and and UOM. This is to avoid premature work for the
        // layer of nicetiness, and still be able to be discovered to be deleted if we decide that nicetiness isn't
        // what we want.
        private static LabelTextResolver _LabelTextResolver = new LabelTextResolver();
        private static LabelTextResolverData _LabelTextResolverData = new LabelTextResolverData();
    }
}
