/*
 * Holds one name/value pair of an item template, written as two XML attributes. ItemTemplateDef
 * owns a list of these, registers these overrides alongside its own, and clones each entry during
 * its deep clone.
 */
using System;
using System.Xml.Serialization;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
  public class ItemTemplatePropertyDef : IXmlCloneable<ItemTemplatePropertyDef>
  {
    private string _propertyName;
    private string _value;

    public ItemTemplatePropertyDef()
    {
    }

    public ItemTemplatePropertyDef(string propertyName, string value)
    {
      this._propertyName = propertyName;
      this._value = value;
    }

    public string PropertyName
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return _propertyName;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        _propertyName = value;
      }
    }

    public string Value
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return _value;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        _value = value;
      }
    }

    /// <summary>
    /// Both fields are strings, so this is a complete copy whatever deep is; the clone and the
    /// source share no mutable state.
    /// </summary>
    public ItemTemplatePropertyDef XmlClone(bool deep)
    {
      ItemTemplatePropertyDef clone = new ItemTemplatePropertyDef()
      {
        _propertyName = this._propertyName,
        _value = this._value,
      };
      return clone;
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      Type type = typeof(ItemTemplatePropertyDef);
      // Registers PropertyName as attribute "name" and Value as "value". For example, PropertyName
      // "Color" with Value "Red" round-trips as name="Color" value="Red".
      XUtils.AppendAttributeAttributeOverride(xao, type, "PropertyName", "name");
      XUtils.AppendAttributeAttributeOverride(xao, type, "Value", "value");

      return xao;
    }
  }
}
