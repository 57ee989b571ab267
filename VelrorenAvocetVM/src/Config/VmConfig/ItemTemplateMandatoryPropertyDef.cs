/*
 * Holds the name of one property that an item template requires, serialized as a single attribute.
 * ItemTemplateDef keeps a list of these and calls XmlClone on each during its deep clone. The deep
 * flag has no effect, because the only field is a string.
 */
using System;
using System.Xml.Serialization;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
  public class ItemTemplateMandatoryPropertyDef : IXmlCloneable<ItemTemplateMandatoryPropertyDef>
  {
    private string _propertyName;

    public ItemTemplateMandatoryPropertyDef()
    {
    }

    public ItemTemplateMandatoryPropertyDef(string propertyName)
    {
      this._propertyName = propertyName;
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

    public ItemTemplateMandatoryPropertyDef XmlClone(bool deep)
    {
      ItemTemplateMandatoryPropertyDef clone = new ItemTemplateMandatoryPropertyDef()
      {
        _propertyName = this._propertyName,
      };
      return clone;
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      Type type = typeof(ItemTemplateMandatoryPropertyDef);
      // Maps PropertyName to the XML attribute "name", the same name ItemTemplatePropertyDef uses
      // for its own PropertyName.
      XUtils.AppendAttributeAttributeOverride(xao, type, "PropertyName", "name");
      return xao;
    }
  }
}
