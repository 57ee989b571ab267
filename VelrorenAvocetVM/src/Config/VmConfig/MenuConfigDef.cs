/*
 * Describes a menu configuration: a component id, a config id, the id it extends, one main toolbar
 * and a list of screen link toolbars. GetScreenLinkToolbar looks a toolbar up by Id, and Sort
 * orders the list by Id. XmlClone first shares the toolbar and list with the source, then, when
 * deep, replaces both with clones. The overrides name the toolbar element "toolbar" and each list
 * entry "screenLinkToolbar"; ComponentId gets no override here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
  public class MenuConfigDef : VmConfigElementBase, IXmlCloneable<MenuConfigDef>
  {
    private string _componentId;
    private string _configId;
    private string _extends;
    private ToolbarDef _mainToolbar;

    private List<ScreenLinkToolbarDef> _screenLinkToolbars = new List<ScreenLinkToolbarDef>();

    public MenuConfigDef()
    {
    }

    public string ComponentId
    {
      [DebuggerStepThrough]
      get
      {
        return _componentId;
      }
      [DebuggerStepThrough]
      set
      {
        _componentId = value;
      }
    }

    public string ConfigId
    {
      [DebuggerStepThrough]
      get
      {
        return _configId;
      }
      [DebuggerStepThrough]
      set
      {
        _configId = value;
      }
    }

    public string Extends
    {
      [DebuggerStepThrough]
      get
      {
        return _extends;
      }
      [DebuggerStepThrough]
      set
      {
        _extends = value;
      }
    }

    public ToolbarDef MainToolbar
    {
      get
      {
        return _mainToolbar;
      }
      set
      {
        _mainToolbar = value;
      }
    }

    public ScreenLinkToolbarDef GetScreenLinkToolbar(string id)
    {
      // Returns the first toolbar whose Id equals id by ordinal string comparison, or null when
      // none matches. With duplicate Ids, the later entries are never found.
      return _screenLinkToolbars.FirstOrDefault(item => item.Id == id);
    }
    
    [XmlIgnore]
    public List<ScreenLinkToolbarDef> ScreenLinkToolbars
    {
      [DebuggerStepThrough]
      get
      {
        return _screenLinkToolbars;
      }
      [DebuggerStepThrough]
      set
      {
        // Replaces the whole list; a reference obtained earlier from the getter keeps pointing at
        // the old list.
        _screenLinkToolbars = MiscUtils.ToList(value);
      }
    }

    public ScreenLinkToolbarDef[] ScreenLinkToolbarsForXml
    {
      [DebuggerStepThrough]
      get
      {
        if (_screenLinkToolbars.Count <= 0)
        {
          // Null for an empty list means no screenLinkToolbar elements are written.
          return null;
        }
        return _screenLinkToolbars.ToArray();
      }
      [DebuggerStepThrough]
      set
      {
        _screenLinkToolbars = MiscUtils.ToList(value);
      }
    }

    public MenuConfigDef XmlClone(bool deep)
    {
      // The initializer shares the toolbar and list references. A shallow clone keeps them, so
      // list changes through either object show in both.
      MenuConfigDef clone = new MenuConfigDef()
      {
        _componentId = this._componentId,
        _configId = this._configId,
        _extends = this._extends,
        _mainToolbar = this._mainToolbar,
        _screenLinkToolbars = this._screenLinkToolbars,
      };
      clone.CopyForXmlClone(this, deep);
      if (deep)
      {
        // A deep clone replaces the shared references with a fresh copy of the toolbar and of each
        // list entry.
        clone._mainToolbar = DeepCloneableUtils.GetXmlCloneSafe(this._mainToolbar, true);
        clone._screenLinkToolbars = DeepCloneableUtils.GetXmlClones(this._screenLinkToolbars, deep).ToList();
      }
      return clone;
    }

    public void Sort()
    {
      // Sorts the list in place by Id. This changes both the order written to XML and which entry
      // GetScreenLinkToolbar finds first when Ids repeat.
      _screenLinkToolbars.Sort(item => { return item.Id; });
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
    {
      Type type = typeof(MenuConfigDef);
      // The base and both toolbar types are registered on the same object, so the whole menu
      // subtree is covered by one serializer.
      VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      ToolbarDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      ScreenLinkToolbarDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
      // ConfigId is written as the attribute "id" and Extends as "extends".
      XUtils.AppendAttributeAttributeOverride(xao, type, "ConfigId", "id");
      XUtils.AppendAttributeAttributeOverride(xao, type, "Extends", "extends");
      XUtils.AppendElementAttributeOverride(xao, type, "ScreenLinkToolbarsForXml", "screenLinkToolbar");
      XUtils.AppendElementAttributeOverride(xao, type, "MainToolbar", "toolbar");

      return xao;
    }
  }
}
