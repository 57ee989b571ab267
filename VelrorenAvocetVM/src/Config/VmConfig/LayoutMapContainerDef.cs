/*
 * Groups layout maps under a data context key. The list holds LayoutMapDef, which is abstract, so
 * the XML element name decides which concrete map type is created: TableLayoutMap, ChildLayoutMap
 * or StaticLayoutMap. XmlClone copies the key and the base state, then either clones each map or
 * shares the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Xml.Serialization;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;


namespace Velroren.AvocetVM.Config.VmConfig
{
  public class LayoutMapContainerDef : VmConfigElementBase, IXmlCloneable<LayoutMapContainerDef>
  {
    private string _dataContextKey;
    private List<LayoutMapDef> _layoutMaps = new List<LayoutMapDef>();

    public LayoutMapContainerDef()
    {
    }

    public string DataContextKey
    {
      [DebuggerStepThrough]
      get
      {
        return _dataContextKey;
      }
      [DebuggerStepThrough]
      set
      {
        _dataContextKey = value;
      }
    }

    [XmlIgnore]
    public List<LayoutMapDef> LayoutMaps
    {
      [DebuggerStepThrough]
      get
      {
        return _layoutMaps;
      }
    }

    public LayoutMapDef[] LayoutMapsForXml
    {
      [DebuggerStepThrough]
      get
      {
        // Null for an empty list keeps the serializer from writing any map elements.
        if (_layoutMaps.Count <= 0)
        {
          return null;
        }
        return _layoutMaps.ToArray();
      }
      [DebuggerStepThrough]
      set
      {
        _layoutMaps = MiscUtils.ToList(value);
      }
    }

    public LayoutMapContainerDef XmlClone(bool deep)
    {
      LayoutMapContainerDef clone = new LayoutMapContainerDef()
      {
        _dataContextKey = this._dataContextKey,
      };
      clone.CopyForXmlClone(this, deep);
      if (deep)
      {
        // Each map's own XmlClone returns its concrete type, so a deep clone keeps table, child
        // and static maps distinct.
        clone._layoutMaps = DeepCloneableUtils.GetXmlClones(this._layoutMaps, deep).ToList();
      }
      else
      {
        // A shallow clone shares the same list instance, so adding or removing maps on either
        // object shows on both.
        clone._layoutMaps = this._layoutMaps;
      }
      return clone;
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      Type type = typeof(LayoutMapContainerDef);
      // The subclasses' overrides are registered too, because their elements appear inside this
      // container.
      VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      LayoutMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      TableLayoutMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      ChildLayoutMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      StaticLayoutMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

      // Each concrete subclass gets its own element name, used to pick the element on write and
      // the type on read. A map whose runtime type is none of these three cannot be written by a
      // serializer built from these overrides.
      XUtils.AppendElementAttributeOverride(xao, type, "LayoutMapsForXml", new System.Xml.Serialization.XmlElementAttribute(typeof(TableLayoutMapDef)) { ElementName = "TableLayoutMap" },
                                                                  new System.Xml.Serialization.XmlElementAttribute(typeof(ChildLayoutMapDef)) { ElementName = "ChildLayoutMap" },
                                                                  new System.Xml.Serialization.XmlElementAttribute(typeof(StaticLayoutMapDef)) { ElementName = "StaticLayoutMap" });
      return xao;
    }
  }
}
