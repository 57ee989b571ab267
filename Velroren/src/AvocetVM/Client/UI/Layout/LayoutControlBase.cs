/*
 * Holds the settings a single layout control reads from its markup (id, visibility, read-only and
 * mandatory flags, label settings and a default value) and works out that control's default value
 * when it is first asked for. Properties are set from outside, typically by the factory.
 * GetDefaultValue then resolves the raw default once, on its first call. It uses the control map
 * found through the parent layout map's DataContext and the control's id, and caches the outcome
 * in the instance fields. Later calls reuse that cache. CopyForClone copies every field, including
 * that cache, so a subclass's DeepClone can produce a copy attached to another parent map.
 */
namespace Velroren.AvocetVM.Client.UI.Layout
{
    using System;
    using System.Collections.Generic;
    using Velroren.AvocetVM.UI.Layout;
    using Velroren.AvocetVM.Utilities;
    using Velroren.AvocetVM.UI;

    /// <summary>
    ///  Base layout control class
    /// 
    /// </summary>
    public abstract class LayoutControlBase :  ILayoutControl, IParentedDeepCloneable<ILayoutMap, ILayoutControl>
    {
        #region Fields

        /// <summary>
        /// Maps a property type name to the default-value identifiers allowed for it. It is filled
        /// once by the static constructor and shared by every instance. Keys are compared
        /// case-sensitively, so only "DATE" and "DATETIME" match, and any other property type has
        /// no allowed identifiers at all.
        /// </summary>
        private static Dictionary<string, HashSet<LayoutControlDefaultValueEnumId>> _validIdentifierLookup = new Dictionary<string, HashSet<LayoutControlDefaultValueEnumId>>();
        private string _id;
        private bool? _isVisible;
        private bool? _isReadOnly;
        private bool? _isMandatory;
        private ControlMapLabelStyle? _labelStyle;
        private string _labelConfig;
        private string _labelTypeName;
        private string _labelPropertyName;
        private LayoutControlDefaultValueType? _defaultValueType;
        private LayoutControlDefaultValueEnumId? _defaultValueEnumId;
        /// <summary>
        /// Cached result of converting _rawDefaultValueLiteral to its database form. It is filled
        /// only on the string-literal path of GetDefaultValue.
        /// </summary>
        private object _resolvedDefaultValueLiteral;
        private string _rawDefaultValueLiteral;

        private ILayoutMap _parent;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Static constructor
        /// </summary>
        static LayoutControlBase()      
        {
            // A DATE property accepts only date-only identifiers. A DATETIME property, set on the
            // next line, also accepts those same date-only identifiers, as well as the date-time
            // ones.
            _validIdentifierLookup["DATE"] = new HashSet<LayoutControlDefaultValueEnumId>() {LayoutControlDefaultValueEnumId.NowDate, LayoutControlDefaultValueEnumId.LastCommittedDate};
            _validIdentifierLookup["DATETIME"] = new HashSet<LayoutControlDefaultValueEnumId>() { LayoutControlDefaultValueEnumId.NowDateTime, LayoutControlDefaultValueEnumId.NowDate, LayoutControlDefaultValueEnumId.LastCommittedDateTime, LayoutControlDefaultValueEnumId.LastCommittedDate };
        }


        protected LayoutControlBase() 
        {
        }

        protected LayoutControlBase(ILayoutMap parent, string id)   
        {
            _parent = parent;
            _id = id;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Subclasses call this from DeepClone so that the base fields match the source. The
        /// resolved default value and its type are copied along with the raw inputs, so a clone of
        /// an already-resolved control does not run resolution or validation again. The resolved
        /// literal is an object reference, so source and clone share the same instance.
        /// </summary>
        protected void CopyForClone(LayoutControlBase source, ILayoutMap newParent, bool deep)
        {
            this._rawDefaultValueLiteral = source._rawDefaultValueLiteral;
            this._defaultValueEnumId = source._defaultValueEnumId;
            this._defaultValueType = source._defaultValueType;
            this._resolvedDefaultValueLiteral = source._resolvedDefaultValueLiteral;
            this._id = source._id;
            this._isMandatory = source._isMandatory;
            this._labelConfig = source._labelConfig;
            this._labelPropertyName = source._labelPropertyName;
            this._labelStyle = source._labelStyle;
            this._labelTypeName = source._labelTypeName;
            // The parent is the only field not taken from the source; the clone belongs to the new
            // layout map.
            this._parent = newParent;
            this._isReadOnly = source._isReadOnly;
            this._isVisible = source._isVisible;
        }

        /// <summary>
        /// Returns the control's default value. On the first call, _defaultValueType is still null,
        /// and the raw settings are resolved into a fixed kind (None, StringLiteral or Identifier)
        /// and cached. Every later call only reads that cache. Requires a non-null cmmContainer and
        /// Parent whenever a raw literal or an identifier is set, because resolution dereferences
        /// both.
        /// </summary>
        public object GetDefaultValue(IControlMapManagerContainer cmmContainer, ILayoutControlDefaultValueProvider provider)
        {
            object defaultValue = null;

            if (this._defaultValueType == null)
            {
                // A non-empty raw literal takes precedence over an identifier. For example,
                // DefaultValue="5" with DefaultValueEnumId also set resolves as StringLiteral, and
                // the identifier is discarded.
                if (!string.IsNullOrEmpty(this._rawDefaultValueLiteral))
                {
                    this._defaultValueType = LayoutControlDefaultValueType.StringLiteral;
                    // The conversion happens here, once. The result is kept in
                    // _resolvedDefaultValueLiteral and returned as-is on later calls.
                    this._resolvedDefaultValueLiteral = _ResolveLayoutControlDefaultValue(this._defaultValueType.Value, this._rawDefaultValueLiteral, this._id, this._parent, cmmContainer);
                    

                    this._defaultValueEnumId = LayoutControlDefaultValueEnumId.Undefined;
                }
                else if (this._defaultValueEnumId != null)
                {
                    this._defaultValueType = LayoutControlDefaultValueType.Identifier;
                    this._resolvedDefaultValueLiteral = null;
                    // Validates the identifier against the control's property type, and throws
                    // ConfigurationException if they are incompatible. For example, NowDateTime on
                    // a DATE property throws, while NowDate on a DATETIME property passes.
                    this._defaultValueEnumId = _ResolveLayoutControlDefaultValueEnumId(this._defaultValueType.Value, this._defaultValueEnumId.Value, this._id, this._parent, cmmContainer);
                }
                else
                {
                    // Neither a literal nor an identifier is set, so the control has no default,
                    // and every call returns null.
                    this._defaultValueType = LayoutControlDefaultValueType.None;
                    this._resolvedDefaultValueLiteral = null;
                    this._defaultValueEnumId = LayoutControlDefaultValueEnumId.Undefined;                    
                }
            }

            switch (this._defaultValueType)
            {
                case LayoutControlDefaultValueType.None:                    
                    break;
                case LayoutControlDefaultValueType.StringLiteral:
                    defaultValue = this._resolvedDefaultValueLiteral;
                    break;
                case LayoutControlDefaultValueType.Identifier:
                    // An identifier only names a kind of value; the actual value comes from the
                    // provider. With a null provider the result is null instead of an error.
                    if (provider != null && this._defaultValueEnumId != null)
                    {
                        defaultValue = provider.GetDefaultValue(this._defaultValueEnumId.Value);
                    }
                    break;
                default:
                    // Reached only if the cached type holds an enum value that none of the cases
                    // handles.
                    throw new UnhandledCaseException(this._defaultValueType, "LayoutControlDefaultValueType");
            }

            return defaultValue;
        }

        /// <summary>
        /// Resolves deault value type    
        /// </summary>
        private static object _ResolveLayoutControlDefaultValue(LayoutControlDefaultValueType defaultValueType, string defaultValueRaw, string id, ILayoutMap layoutMap, IControlMapManagerContainer cmmContainer)
        {
            object defaultValueLiteral = null;            
            
            // Returns null unless the type is StringLiteral and a raw string is present. The
            // property type of the control map found by this control's id decides how the string
            // is parsed.
            if (defaultValueType == LayoutControlDefaultValueType.StringLiteral && defaultValueRaw != null)
            {
                // The control map manager is chosen by the parent map's DataContext, so the same
                // id can resolve differently in different data contexts.
                var cmm = cmmContainer.GetControlMapManager(layoutMap.DataContext);                
                var controlMap = cmm.GetControlMap(id);

                // the first time through, we convert the string literal value to the database representation,
                // so if the user is reading the form multiple times, we have already done the conversion/parsing
                // and don't have to do it again and again each time the user accesses the control
                defaultValueLiteral = DataUtils.ToDbPropertyValue(defaultValueRaw, controlMap.PropertyType);
            }

            return defaultValueLiteral;
        }

        /// <summary>
        /// Resolves Default value type indentifier.
        /// <remarks>
        /// May return a differnt LayoutControlDefaultValueEnumId value.
        /// </remarks>
        /// </summary>        
        private LayoutControlDefaultValueEnumId _ResolveLayoutControlDefaultValueEnumId(LayoutControlDefaultValueType defaultValueType, LayoutControlDefaultValueEnumId defaultValueEnumId, string id, ILayoutMap layoutMap, IControlMapManagerContainer cmmContainer)
        {
            // The identifier passed in is returned unchanged. The only effect of this method is
            // the validation below, which throws on an incompatible identifier.
            var resolvedEnumId = defaultValueEnumId;

            if (defaultValueType == LayoutControlDefaultValueType.Identifier)
            {
                var cmm = cmmContainer.GetControlMapManager(layoutMap.DataContext);                
                var controlMap = cmm.GetControlMap(id);

                this._ValidateDefaultValueIdentifierCompatible(controlMap.PropertyType, defaultValueEnumId);
            }

            return resolvedEnumId;
        }

        /// <summary>
        /// Validate that the claimed 'identifier' is valid/reasonable for the given property type.
        /// </summary>        
        private void _ValidateDefaultValueIdentifierCompatible(string propertyType, LayoutControlDefaultValueEnumId identifier)
        {
            bool isSupported = false;

            HashSet<LayoutControlDefaultValueEnumId> supportedValues;
            // A property type that is not a key in the lookup leaves isSupported false. As a
            // result, any identifier on such a property is rejected.
            if (_validIdentifierLookup.TryGetValue(propertyType, out supportedValues))
            {
                isSupported = supportedValues.Contains(identifier);
            }

            if (!isSupported)
            {
                throw new ConfigurationException(string.Format("The DefaultValue Identifier {0} is invalid for PropertyType {1}.", identifier, propertyType));
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Must be the layout map the control is added to; LayoutMapBase.AddControl rejects the
        /// control otherwise.
        /// </summary>
        public ILayoutMap Parent          
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public string RawDefaultValueLiteral
        {
            get { return this._rawDefaultValueLiteral; }
            set { this._rawDefaultValueLiteral = value; }
        }

        public LayoutControlDefaultValueEnumId? DefaultValueEnumId
        {
            get { return this._defaultValueEnumId; }
            set { this._defaultValueEnumId = value; }
        }

        /// <summary>
        /// Shares _isReadOnly with IsReadOnly, so setting either one changes both.
        /// </summary>
        [Obsolete("Use IsReadOnly instead.")]
        public bool? ReadOnly          
        {
            get {  return _isReadOnly; }
            set {  _isReadOnly = value ; }
        }

        public bool? IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Shares _isVisible with IsVisible.
        /// </summary>
        [Obsolete("Use IsVisible instead.")]
        public bool? Visible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public bool? IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public bool? IsMandatory
        {
            get { return _isMandatory; }
            set { _isMandatory = value; }
        }

        public ControlMapLabelStyle? LabelStyle
        {
            get { return _labelStyle; }
            set { _labelStyle = value; }
        }

        public string LabelConfig
        {
            get { return _labelConfig; }
            set { _labelConfig = value; }
        }

        public string LabelPropertyName
        {
            get { return _labelPropertyName; }
            set { _labelPropertyName = value; }
        }

        public string LabelTypeName
        {
            get { return _labelTypeName; }
            set { _labelTypeName = value; }
        }

        /// <summary>
        /// Returns the id, which is null until one is assigned.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }


        /// <summary>
        /// Implementations are expected to create a new instance, call CopyForClone with newParent,
        /// and add their own fields.
        /// </summary>
        public abstract ILayoutControl DeepClone(ILayoutMap newParent);

        #endregion Properties
    }
}
