/*
 * Holds a data context key and a list of layout map links. Links can enter through
 * AddLayoutMapLink, which skips null entries and links with no Id, or through the list setters,
 * which replace the whole list without those checks. XmlClone either clones each link or shares
 * the list. The overrides name each link element "LayoutMapLink".
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
  public class LayoutMapLinkContainerDef : VmConfigElementBase, IXmlCloneable<LayoutMapLinkContainerDef>
  {
    private string _dataContextKey;
    private List<LayoutMapLinkDef> _layoutMapLinks = new List<LayoutMapLinkDef>();

    public LayoutMapLinkContainerDef()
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

    public LayoutMapLinkContainerDef XmlClone(bool deep)
    {
      LayoutMapLinkContainerDef clone = new LayoutMapLinkContainerDef()
      {
        _dataContextKey = this._dataContextKey,
      };
      clone.CopyForXmlClone(this, deep);
      if (deep)
      {
        clone._layoutMapLinks = DeepCloneableUtils.GetXmlClones(this._layoutMapLinks, deep).ToList();
      }
      else
      {
        // A shallow clone shares the list, so AddLayoutMapLink or DeleteLayoutMapLink on the clone
        // also changes the source.
        clone._layoutMapLinks = this._layoutMapLinks;
      }
      return clone;
    }

    public void AddLayoutMapLink(LayoutMapLinkDef item)
    {
      _AddLayoutMapLinks(item);
    }

    public void DeleteLayoutMapLink(LayoutMapLinkDef item)
    {
      _RemoveLayoutMapLink(item);
    }

    private void _RemoveLayoutMapLink(LayoutMapLinkDef item)
    {
      if (item != null)
      {
        // List.Remove takes out only the first match and does nothing if the item is absent.
        // LayoutMapLinkDef does not override Equals, so the match is by reference, not by Id.
        _layoutMapLinks.Remove(item);
      }
    }

    private void _AddLayoutMapLinks(LayoutMapLinkDef item)
    {
      // There is no duplicate check: adding the same instance twice, or two links with the same
      // Id, stores both.
      if ((item != null) && (!string.IsNullOrEmpty(item.Id)))
      {
        _layoutMapLinks.Add(item);

      }
    }
    [XmlIgnore]
    public List<LayoutMapLinkDef> LayoutMapLinks
    {
      [DebuggerStepThrough]
      get
      {
        return _layoutMapLinks;
      }
      [DebuggerStepThrough]
      set
      {
        // Replaces the whole list, so links set this way bypass the null and Id checks in
        // AddLayoutMapLink.
        _layoutMapLinks = MiscUtils.ToList(value);
      }
    }

    public LayoutMapLinkDef[] LayoutMapLinksForXml
    {
      [DebuggerStepThrough]
      get
      {
        // Null for an empty list means no LayoutMapLink elements are written.
        if (_layoutMapLinks.Count <= 0)
        {
          return null;
        }
        return _layoutMapLinks.ToArray();
      }
      [DebuggerStepThrough]
      set
      {
        _layoutMapLinks = MiscUtils.ToList(value);
      }
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      Type type = typeof(LayoutMapLinkContainerDef);
      VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      LayoutMapLinkDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      // DataContextKey becomes an attribute of the same name, and each list entry becomes its own
      // "LayoutMapLink" element.
      XUtils.AppendAttributeAttributeOverride(xao, type, "DataContextKey", "DataContextKey");
      XUtils.AppendElementAttributeOverride(xao, type, "LayoutMapLinksForXml", "LayoutMapLink");

      return xao;
    }
  }
}
