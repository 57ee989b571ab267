/*
 * Holds one item template read from or written to XML: identity strings, an optional template
 * type, an optional hidden flag, a list of property name/value pairs and a list of mandatory
 * property names. XmlSerializer works through the string and array "ForXml" properties, while code
 * uses the typed Nullable properties and the live lists. Both forms read and write the same
 * backing fields. AppendXmlAttributeOverrides must be run into the overrides object before a
 * serializer is built, because it sets the attribute and element names used in the file. XmlClone
 * copies the scalars and, when deep, clones both lists entry by entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
  public class ItemTemplateDef : VmConfigElementBase, IXmlCloneable<ItemTemplateDef>
  {
    /// <summary>
    /// Null means the template type was not given; the typed property is ignored by the serializer
    /// and TemplateTypeForXml carries the value as text.
    /// </summary>
    private Nullable<ItemTemplateType> _templateType;
    private string _id;
    private string _resourceId;
    private string _text;
    private string _typeName;
    private Nullable<bool> _hidden;
    private List<ItemTemplatePropertyDef> _properties = new List<ItemTemplatePropertyDef>();
    private List<ItemTemplateMandatoryPropertyDef> _mandatoryProperties = new List<ItemTemplateMandatoryPropertyDef>();

    public ItemTemplateDef()
    {
    }

    [XmlIgnore]
    public Nullable<ItemTemplateType> TemplateType
    {
      [DebuggerStepThrough]
      get
      {
        return _templateType;
      }
      [DebuggerStepThrough]
      set
      {
        _templateType = value;
      }
    }

    /// <summary>
    /// This string form exists because XmlSerializer cannot write a Nullable enum as an attribute.
    /// The override in AppendXmlAttributeOverrides names it "templateType".
    /// </summary>
    public string TemplateTypeForXml
    {
      get
      {
        return MiscUtils.GetEnumString<ItemTemplateType>(_templateType);
      }
      set
      {
        _templateType = MiscUtils.GetEnumValue<ItemTemplateType>(value);
      }
    }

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

    public string ResourceId
    {
      get
      {
        return _resourceId;
      }
      set
      {
        _resourceId = value;
      }
    }

    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        _text = value;
      }
    }

    public string TypeName
    {
      [DebuggerStepThrough]
      get
      {
        return _typeName;
      }
      [DebuggerStepThrough]
      set
      {
        _typeName = value;
      }
    }

    [XmlIgnore]
    public Nullable<bool> Hidden
    {
      [DebuggerStepThrough]
      get
      {
        return _hidden;
      }
      [DebuggerStepThrough]
      set
      {
        _hidden = value;
      }
    }

    /// <summary>
    /// Follows the same pattern as TemplateTypeForXml: Hidden is ignored by the serializer, and
    /// this string through TypeConvertUtils is what appears in the "Hidden" attribute.
    /// </summary>
    [XmlAttribute(AttributeName = "Hidden")]
    public string HiddenForXml
    {
      get
      {
        return TypeConvertUtils.ToString(_hidden);
      }
      set
      {
        _hidden = TypeConvertUtils.ToNullableBool(value);
      }
    }

    public ItemTemplateDef XmlClone(bool deep)
    {
      // The initializer can set private fields because the clone is the same class; all six copied
      // fields are strings or Nullable values, so the copies are independent.
      ItemTemplateDef clone = new ItemTemplateDef()
      {
        _id = this._id,
        _typeName = this._typeName,
        _resourceId = this._resourceId,
        _templateType = this._templateType,
        _text = this._text,
        _hidden = this._hidden,
      };
      // Lets VmConfigElementBase copy its own state onto the clone, the same hook each subclass
      // here calls from its XmlClone.
      clone.CopyForXmlClone(this, deep);
      // With deep set, each entry of both lists is cloned through its own XmlClone, so editing an
      // entry on the clone leaves the source's entries unchanged.
      if (deep)
      {
        clone._mandatoryProperties = DeepCloneableUtils.GetXmlClones(this._mandatoryProperties, deep).ToList();

        clone._properties = DeepCloneableUtils.GetXmlClones(this._properties, deep).ToList();

      }
      return clone;
    }

    /// <summary>
    /// Registers this type's XML names on xao and returns the same object, so calls can be chained.
    /// </summary>
    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      Type type = typeof(ItemTemplateDef);
      // The base type and both child entry types are registered first, so one overrides object
      // covers the whole template subtree when it is handed to a serializer.
      VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      ItemTemplatePropertyDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      ItemTemplateMandatoryPropertyDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

      // The attribute names are camel case, except "Hidden", which matches the name already
      // declared on HiddenForXml.
      XUtils.AppendAttributeAttributeOverride(xao, type, "Id", "id");
      XUtils.AppendAttributeAttributeOverride(xao, type, "TypeName", "typeName");
      XUtils.AppendAttributeAttributeOverride(xao, type, "TemplateTypeForXml", "templateType");
      XUtils.AppendAttributeAttributeOverride(xao, type, "HiddenForXml", "Hidden");

      XUtils.AppendAttributeAttributeOverride(xao, type, "Text", "text");

      XUtils.AppendAttributeAttributeOverride(xao, type, "ResourceId", "resourceId");

      XUtils.AppendElementAttributeOverride(xao, type, "PropertiesForXml", "property");
      XUtils.AppendElementAttributeOverride(xao, type, "MandatoryPropertiesForXml", "mandatoryProperty");

      return xao;
    }

    /// <summary>
    /// Returns the live list, so adding to it changes what is serialized. Deserialization replaces
    /// the list through PropertiesForXml, so a reference taken earlier no longer reflects the
    /// template.
    /// </summary>
    [XmlIgnore]
    public List<ItemTemplatePropertyDef> Properties
    {
      [DebuggerStepThrough]
      get
      {
        return _properties;
      }
    }

    public ItemTemplatePropertyDef[] PropertiesForXml
    {
      [DebuggerStepThrough]
      get
      {
        // Returning null for an empty list makes the serializer write no "property" elements at
        // all.
        if (_properties.Count <= 0)
        {
          return null;
        }
        return _properties.ToArray();
      }
      [DebuggerStepThrough]
      set
      {
        _properties = MiscUtils.ToList(value);
      }
    }

    [XmlIgnore]
    public List<ItemTemplateMandatoryPropertyDef> MandatoryProperties
    {
      [DebuggerStepThrough]
      get
      {
        return _mandatoryProperties;
      }
    }

    public ItemTemplateMandatoryPropertyDef[] MandatoryPropertiesForXml
    {
      [DebuggerStepThrough]
      get
      {
        if (_mandatoryProperties.Count <= 0)
        {
          return null;
        }
        return _mandatoryProperties.ToArray();
      }
      [DebuggerStepThrough]
      set
      {
        _mandatoryProperties = MiscUtils.ToList(value);
      }
    }
  }
}
