/*
 * Describes how one control maps onto a property: its identity, size, flags, binding and
 * id-creation behaviour, and UI and label styling. Each nullable or enum setting has an
 * [XmlIgnore] typed property for code and a string twin ending in ForXml that XmlSerializer reads
 * and writes. XmlClone copies every own field and then the inherited part.
 * AppendXmlAttributeOverrides maps the members to XML attributes after the base type's overrides.
 */
using System.Xml.Serialization;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
    public class ControlMapDef : VmConfigElementBase, IXmlCloneable<ControlMapDef>
    {
        private string _id;
        private string _prefix;
        private string _typeName;
        private string _property;
        /// <summary>
        /// The nullable fields keep "not set" apart from values such as 0 or false; each typed
        /// property and its ForXml twin read and write the same field.
        /// </summary>
        private int? _width;
        private int? _height;
        private bool? _allowChangeOnNewOnly;
        private bool? _allowUnitSelection;
        private bool? _isReadOnly;
        private bool? _isMandatory;
        private AutoBindType? _autoBind;
        /// <summary>
        /// Enum settings are nullable too, so "not configured" stays distinct from every enum
        /// member.
        /// </summary>
        private ControlMapAutoCreateControlIdBehavior? _autoCreateControlIdBehavior;
        private UIStyle? _uiStyle;
        private ControlMapLabelStyle? _labelStyle;
        /// <summary>
        /// The label text, config and font weight are plain strings with no conversion, mapped to
        /// XML attributes of the same name.
        /// </summary>
        private string _altLabelText;
        private string _labelConfig;
        private string _labelFontWeight;
        private string _displayProperty;

        public ControlMapDef()
        {
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        public string Property
        {
            get { return _property; }
            set { _property = value; }
        }

        /// <summary>
        /// Only the string form below is serialized; this typed property is hidden from
        /// XmlSerializer so the same data is not written twice.
        /// </summary>
        [XmlIgnore]
        public int? Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        /// <summary>
        /// XmlSerializer reaches _width through this string: the getter formats it with
        /// TypeConvertUtils.ToString and the setter parses it with TypeConvertUtils.ToNullableInt.
        /// </summary>
        public string WidthForXml
        {
            get
            {
                return TypeConvertUtils.ToString(_width);
            }
            set
            {
                _width = TypeConvertUtils.ToNullableInt(value);
            }
        }

        [XmlIgnore]
        public int? Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Follows the same pattern as WidthForXml, over _height.
        /// </summary>
        public string HeightForXml
        {
            get
            {
                return TypeConvertUtils.ToString(_height);
            }
            set
            {
                _height = TypeConvertUtils.ToNullableInt(value);
            }
        }

        [XmlIgnore]
        public bool? AllowChangeOnNewOnly
        {
            get
            {
                return _allowChangeOnNewOnly;
            }
            set
            {
                _allowChangeOnNewOnly = value;
            }
        }

        /// <summary>
        /// String form of AllowChangeOnNewOnly, parsed with TypeConvertUtils.ToNullableBool.
        /// </summary>
        public string AllowChangeOnNewOnlyForXml
        {
            get
            {
                return TypeConvertUtils.ToString(_allowChangeOnNewOnly);
            }
            set
            {
                _allowChangeOnNewOnly = TypeConvertUtils.ToNullableBool(value);
            }
        }

		/// <summary>
		/// Determines whether a measurement unit selector will be shown on the vm for this control map or not.
		/// </summary>
		[XmlIgnore]
		public bool? AllowUnitSelection
        {
            get
            {
                return _allowUnitSelection;
            }
            set
            {
                _allowUnitSelection = value;
            }
        }

        /// <summary>
        /// String form of AllowUnitSelection; its attribute name is set in
        /// AppendXmlAttributeOverrides.
        /// </summary>
        public string AllowUnitSelectionForXml
        {
            get
            {
                return TypeConvertUtils.ToString(_allowUnitSelection);
            }
            set
            {
                _allowUnitSelection = TypeConvertUtils.ToNullableBool(value);
            }
        }

		[XmlIgnore]
		public bool? IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
            }
        }

        /// <summary>
        /// String form of IsReadOnly, registered as the IsReadOnly attribute.
        /// </summary>
        public string IsReadOnlyForXml
        {
            get
            {
                return TypeConvertUtils.ToString(_isReadOnly);
            }
            set
            {
                _isReadOnly = TypeConvertUtils.ToNullableBool(value);
            }
        }

		[XmlIgnore]
        public bool? IsMandatory
        {
            get
            {
                return _isMandatory;
            }
            set
            {
                _isMandatory = value;
            }
        }

        /// <summary>
        /// String form of IsMandatory, registered as the IsMandatory attribute.
        /// </summary>
        public string IsMandatoryForXml
        {
            get
            {
                return TypeConvertUtils.ToString(_isMandatory);
            }
            set
            {
                _isMandatory = TypeConvertUtils.ToNullableBool(value);
            }
        }

        [XmlIgnore]
        public AutoBindType? AutoBind
        {
            get
            {
                return _autoBind;
            }
            set
            {
                _autoBind = value;
            }
        }

        /// <summary>
        /// The attribute name is declared here only, because AppendXmlAttributeOverrides registers
        /// no entry for AutoBindForXml.
        /// </summary>
        [XmlAttribute(AttributeName = "AutoBind")]
        public string AutoBindForXml
        {
            get
            {
                // The enum goes out through the GetEnumString extension and comes back through
                // MiscUtils.GetEnumValue, so it travels as a string.
                return _autoBind.GetEnumString();
            }
            set
            {
                _autoBind = MiscUtils.GetEnumValue<AutoBindType>(value);
            }
        }

        [XmlIgnore]
        public ControlMapAutoCreateControlIdBehavior? AutoCreateControlIdBehavior
        {
            get
            {
                return _autoCreateControlIdBehavior;
            }
            set
            {
                _autoCreateControlIdBehavior = value;
            }
        }

        /// <summary>
        /// This member is also registered in AppendXmlAttributeOverrides, under the same attribute
        /// name.
        /// </summary>
        [XmlAttribute(AttributeName = "AutoCreateControlIdBehavior")]
        public string AutoCreateControlIdBehaviorForXml
        {
            get
            {
                return _autoCreateControlIdBehavior.GetEnumString();
            }
            set
            {
                _autoCreateControlIdBehavior = MiscUtils.GetEnumValue<ControlMapAutoCreateControlIdBehavior>(value);
            }
        }

        [XmlIgnore]
        public UIStyle? UIStyle
        {
            get
            {
                return _uiStyle;
            }
            set
            {
                _uiStyle = value;
            }
        }

        /// <summary>
        /// Like AutoBindForXml, it stores the enum as a string; the overrides also register it
        /// under UIStyle.
        /// </summary>
        [XmlAttribute(AttributeName = "UIStyle")]
        public string UIStyleForXml
        {
            get
            {
                return _uiStyle.GetEnumString();
            }
            set
            {
                _uiStyle = MiscUtils.GetEnumValue<UIStyle>(value);
            }
        }

        [XmlIgnore]
        public ControlMapLabelStyle? LabelStyle
        {
            get
            {
                return _labelStyle;
            }
            set
            {
                _labelStyle = value;
            }
        }

        // Use string instead of nullable enum until serializer is able to cope with ? e.g. 'UIStyle?' is specified more than once
        // https://support.microsoft.com/en-gb/kb/327986
        public string LabelStyleForXml
        {
            get
            {
                // Unlike the other enum twins, this one uses the enum's own ToString, which writes
                // the member name. With no style set it returns null, so XmlSerializer writes no
                // LabelStyle attribute.
                return (_labelStyle != null) ? _labelStyle.ToString() : null;
            }
            set
            {
                // Parsing goes through MiscUtils.GetEnumValue, the same helper the other enum
                // twins use.
                _labelStyle = MiscUtils.GetEnumValue<ControlMapLabelStyle>(value);
            }
        }

        public string AltLabelText
        {
            get { return _altLabelText; }
            set { _altLabelText = value; }
        }

        public string LabelConfig
        {
            get { return _labelConfig; }
            set { _labelConfig = value; }
        }

        public string LabelFontWeight
        {
            get { return _labelFontWeight; }
            set { _labelFontWeight = value; }
        }        

        public string DisplayProperty
        {
            get { return _displayProperty; }
            set { _displayProperty = value; }
        }


        /// <summary>
        /// Hides the base XmlClone, so only calls made through a ControlMapDef reference run it.
        /// All 18 own fields are strings or nullable numbers, booleans and enums, so the deep flag
        /// matters only for CopyForXmlClone.
        /// </summary>
        public new ControlMapDef XmlClone(bool deep)
        {
            var clone = new ControlMapDef
            {
                _allowChangeOnNewOnly = _allowChangeOnNewOnly,
                _allowUnitSelection = _allowUnitSelection,
                _altLabelText = _altLabelText,
                _autoBind = _autoBind,
                _autoCreateControlIdBehavior = _autoCreateControlIdBehavior,
                _displayProperty = _displayProperty,
                _height = _height,
                _id = _id,
                _isMandatory = _isMandatory,
                _isReadOnly = _isReadOnly,
                _labelConfig = _labelConfig,
                _labelFontWeight = _labelFontWeight,
                _labelStyle = _labelStyle,
                _prefix = _prefix,
                _property = _property,
                _typeName = _typeName,
                _uiStyle = _uiStyle,
                _width = _width
            };
            // CopyForXmlClone fills the inherited part from this instance after the own fields are
            // set.
            clone.CopyForXmlClone(this, deep);

            return clone;
        }

        /// <summary>
        /// Hides the base helper. VmConfigElementBase.AppendXmlAttributeOverrides registers the
        /// inherited members first, then this type's members are mapped, and the same xao is
        /// returned.
        /// </summary>
        public new static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, System.Version formatVersion, bool isSerializing)
        {
            var t = typeof(ControlMapDef);
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

            xao.AppendAttributeAttributeOverride(t, "Id");
            xao.AppendAttributeAttributeOverride(t, "Prefix");
            xao.AppendAttributeAttributeOverride(t, "TypeName");
            xao.AppendAttributeAttributeOverride(t, "Property");
            // Each ForXml property is mapped to the attribute name without the suffix; for
            // example, WidthForXml appears in XML as the Width attribute.
            xao.AppendAttributeAttributeOverride(t, "IsReadOnlyForXml", "IsReadOnly");
            xao.AppendAttributeAttributeOverride(t, "AutoCreateControlIdBehaviorForXml", "AutoCreateControlIdBehavior");
            xao.AppendAttributeAttributeOverride(t, "AllowChangeOnNewOnlyForXml", "AllowChangeOnNewOnly");
            xao.AppendAttributeAttributeOverride(t, "AllowUnitSelectionForXml", "AllowUnitSelection");
            xao.AppendAttributeAttributeOverride(t, "WidthForXml", "Width");
            xao.AppendAttributeAttributeOverride(t, "HeightForXml", "Height");
            xao.AppendAttributeAttributeOverride(t, "IsMandatoryForXml", "IsMandatory");
            xao.AppendAttributeAttributeOverride(t, "UIStyleForXml", "UIStyle");
            xao.AppendAttributeAttributeOverride(t, "LabelConfig", "LabelConfig");
            xao.AppendAttributeAttributeOverride(t, "LabelStyleForXml", "LabelStyle");
            xao.AppendAttributeAttributeOverride(t, "LabelFontWeight", "LabelFontWeight");
            xao.AppendAttributeAttributeOverride(t, "AltLabelText", "AltLabelText");
            xao.AppendAttributeAttributeOverride(t, "DisplayProperty", "DisplayProperty");

            return xao;
        }
    }
}
