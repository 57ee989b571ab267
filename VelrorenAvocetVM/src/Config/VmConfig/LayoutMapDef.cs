/*
 * Abstract base for layout maps, giving each an Id and a clone contract. Subclasses implement
 * XmlClone and can use CopyForXmlClone to carry the Id over.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;


namespace Velroren.AvocetVM.Config.VmConfig
{
  public abstract class LayoutMapDef : VmConfigElementBase, IXmlCloneable<LayoutMapDef>
  {
    private string _id;

    /// <summary>
    /// Each concrete map returns a clone of its own runtime type; LayoutMapContainerDef's deep
    /// clone relies on this.
    /// </summary>
    public abstract LayoutMapDef XmlClone(bool deep);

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

    protected override void CopyForXmlClone(VmConfigElementBase source, bool deep)
    {
      // If the source is not a LayoutMapDef, the cast yields null and the Id is left unchanged.
      LayoutMapDef lmd = source as LayoutMapDef;
      if (lmd != null)
      {
        _id = lmd._id;
      }
    }

    public override string ToString()
    {
      // Returns null when Id was never set.
      return _id;
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      Type type = typeof(LayoutMapDef);
      VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      XUtils.AppendAttributeAttributeOverride(xao, type, "Id");
      return xao;
    }
  }
}
