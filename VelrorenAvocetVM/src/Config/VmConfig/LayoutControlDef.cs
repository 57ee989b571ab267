/*
 * Base for layout control definitions: an id, three optional flags (read-only, visible,
 * mandatory), default value fields and label settings read from XML. Each Nullable flag has a
 * typed property for code and a string "ForXml" twin for the serializer, both over one backing
 * field, so null keeps "not set in the file" distinct from false. The class is abstract and has no
 * XmlClone of its own. A subclass clone calls CopyForXmlClone, which chains to VmConfigElementBase
 * and then copies every field declared here. AppendXmlAttributeOverrides supplies the XML
 * attribute names for the flags and the label property.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Config.VmConfig
{
  public abstract class LayoutControlDef : VmConfigElementBase
  {
    private string _id;
    /// <summary>
    /// Null means the flag was absent from the XML; the same holds for _isVisible, _isMandatory and
    /// _labelStyle.
    /// </summary>
    private Nullable<bool> _readOnly;
    private Nullable<bool> _isVisible;
    private Nullable<bool> _isMandatory;
    private string _defaultValue;
    private string _defaultValueEnumId;
    private Nullable<ControlMapLabelStyle> _labelStyle;
    private string _labelConfig;
    private string _labelTypeName;
    private string _labelPropertyName;

    public LayoutControlDef()
    {
    }

    [XmlAttribute]
    public string Id
    {
      [DebuggerStepThrough]
      get
      {
        return _id;
      }
      [DebuggerStepThrough]
      set
      {
        _id = value;
      }
    }

    [XmlIgnore]
    public Nullable<bool> ReadOnly
    {
      [DebuggerStepThrough]
      get
      {
        return _readOnly;
      }
      [DebuggerStepThrough]
      set
      {
        _readOnly = value;
      }
    }

    /// <summary>
    /// XmlSerializer cannot write Nullable&lt;bool&gt; as an attribute, so the flag travels as text
    /// through TypeConvertUtils; the override renames it "IsReadOnly".
    /// </summary>
    public string IsReadOnlyForXml
    {
      get
      {
        return TypeConvertUtils.ToString(_readOnly);
      }
      set
      {
        _readOnly = TypeConvertUtils.ToNullableBool(value);
      }
    }

    [XmlIgnore]
    public Nullable<bool> IsVisible
    {
      [DebuggerStepThrough]
      get
      {
        return _isVisible;
      }
      [DebuggerStepThrough]
      set
      {
        _isVisible = value;
      }
    }

    public string IsVisibleForXml
    {
      get
      {
        return TypeConvertUtils.ToString(_isVisible);
      }
      set
      {
        _isVisible = TypeConvertUtils.ToNullableBool(value);
      }
    }

    [XmlIgnore]
    public Nullable<bool> IsMandatory
    {
      [DebuggerStepThrough]
      get
      {
        return _isMandatory;
      }
      set
      {
        _isMandatory = value;
      }
    }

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

    /// <summary>
    /// DefaultValue and DefaultValueEnumId are plain attributes, stored as given with no conversion
    /// or check in this class.
    /// </summary>
    [XmlAttribute]
    public string DefaultValue
    {
      get
      {
        return _defaultValue;
      }
      set
      {
        _defaultValue = value;
      }
    }

    [XmlAttribute]
    public string DefaultValueEnumId
    {
      get
      {
        return _defaultValueEnumId;
      }
      set
      {
        _defaultValueEnumId = value;
      }
    }

    [XmlIgnore]
    public Nullable<ControlMapLabelStyle> LabelStyle
    {
      [DebuggerStepThrough]
      get
      {
        return _labelStyle;
      }
      [DebuggerStepThrough]
      set
      {
        _labelStyle = value;
      }
    }

    /// <summary>
    /// The enum is carried as text through MiscUtils, so an absent attribute can leave LabelStyle
    /// null rather than a default member.
    /// </summary>
    [XmlAttribute(AttributeName = "LabelStyle")]
    public string LabelStyleForXml
    {
      get
      {
        return MiscUtils.GetEnumString<ControlMapLabelStyle>(_labelStyle);
      }
      set
      {
        _labelStyle = MiscUtils.GetEnumValue<ControlMapLabelStyle>(value);
      }
    }

    public string LabelConfig
    {
      [DebuggerStepThrough]
      get
      {
        return _labelConfig;
      }
      [DebuggerStepThrough]
      set
      {
        _labelConfig = value;
      }
    }

    public string LabelTypeName
    {
      [DebuggerStepThrough]
      get
      {
        return _labelTypeName;
      }
      [DebuggerStepThrough]
      set
      {
        _labelTypeName = value;
      }
    }

    public string LabelPropertyName
    {
      [DebuggerStepThrough]
      get
      {
        return _labelPropertyName;
      }
      [DebuggerStepThrough]
      set
      {
        _labelPropertyName = value;
      }
    }

    /// <summary>
    /// Returns the id, which is null on an instance whose Id was never set.
    /// </summary>
    public override string ToString()
    {
      return _id;
    }

    protected override void CopyForXmlClone(VmConfigElementBase source, bool deep)
    {
      // The base runs first, so its fields are on the clone before this level's fields. A subclass
      // that overrides this must call base to keep these fields.
      base.CopyForXmlClone(source, deep);
      // For a source that is not a LayoutControlDef, the cast yields null; only the base copy
      // happens and these fields keep their defaults.
      LayoutControlDef lcd = source as LayoutControlDef;
      if (lcd != null)
      {
        _defaultValue = lcd._defaultValue;
        _defaultValueEnumId = lcd._defaultValueEnumId;
        _id = lcd._id;
        _isMandatory = lcd._isMandatory;
        _isVisible = lcd._isVisible;
        _labelConfig = lcd._labelConfig;
        _labelPropertyName = lcd._labelPropertyName;
        _labelStyle = lcd._labelStyle;
        _labelTypeName = lcd._labelTypeName;
        _readOnly = lcd._readOnly;
      }
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      Type type = typeof(LayoutControlDef);
      // Base names are registered first on the same object, so a serializer built from xao sees
      // both levels.
      VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

      // Id is registered without an explicit name. The flag properties are exposed under their
      // names without the "ForXml" suffix, and LabelPropertyName is written as "LabelProperty".
      XUtils.AppendAttributeAttributeOverride(xao, type, "Id");
      XUtils.AppendAttributeAttributeOverride(xao, type, "IsReadOnlyForXml", "IsReadOnly");
      XUtils.AppendAttributeAttributeOverride(xao, type, "IsMandatoryForXml", "IsMandatory");
      XUtils.AppendAttributeAttributeOverride(xao, type, "IsVisibleForXml", "IsVisible");
      XUtils.AppendAttributeAttributeOverride(xao, type, "LabelPropertyName", "LabelProperty");

      return xao;
    }

  }
}
