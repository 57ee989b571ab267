/*
 * Holds one layout map link: an id, a sub-type id and an item template id, each a plain XML
 * attribute. LayoutMapLinkContainerDef stores these links and requires a non-empty Id when one is
 * added through AddLayoutMapLink.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;


namespace Velroren.AvocetVM.Config.VmConfig
{
  public class LayoutMapLinkDef : IXmlCloneable<LayoutMapLinkDef>
  {
    private string _id;
    private string _subTypeId;
    private string _itemTemplateId;

    public LayoutMapLinkDef()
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

    [XmlAttribute]
    public string SubTypeId
    {
      [DebuggerStepThrough]
      get
      {
        return _subTypeId;
      }
      [DebuggerStepThrough]
      set
      {
        _subTypeId = value;
      }
    }

    [XmlAttribute]
    public string ItemTemplateId
    {
      [DebuggerStepThrough]
      get
      {
        return _itemTemplateId;
      }
      [DebuggerStepThrough]
      set
      {
        _itemTemplateId = value;
      }
    }

    public LayoutMapLinkDef XmlClone(bool deep)
    {
      // All three fields are strings, so this is a full copy whatever deep is.
      LayoutMapLinkDef clone = new LayoutMapLinkDef()
      {
        _id = this._id,
        _subTypeId = this._subTypeId,
        _itemTemplateId = this._itemTemplateId,
      };
      return clone;
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      
      // Adds nothing to xao. The link is written through the XmlAttribute markers on its
      // properties, and the container's call here leaves xao as it was.
      return xao;
      
    }
  }
}
