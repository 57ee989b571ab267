/*
 * Carries a screen's internal settings on top of the CoreConfigDef fields: an optional graph
 * definition and four lists of containers, for control-map overrides, layout-map links, layout
 * maps and screen plugins. Each list is exposed twice, as a get-only List for code and as an array
 * twin that the XML serializer reads and replaces. XmlClone builds a fresh instance, copies the
 * base state, and on a deep clone rebuilds the graph and clones every container.
 * AppendXmlAttributeOverrides first registers the base and each child type's mappings, then names
 * this type's own elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   public class ScreenInternalConfigDef : CoreConfigDef, IXmlCloneable<ScreenInternalConfigDef>
   {
      /// <summary>
      /// Null until it is assigned directly or by the serializer.
      /// </summary>
      private GraphDefinition _graphDefinition;
      private List<ControlMapContainerDef> _controlMapOverrideContainers = new List<ControlMapContainerDef>();
      private List<LayoutMapLinkContainerDef> _layoutMapLinkContainers = new List<LayoutMapLinkContainerDef>();
      private List<LayoutMapContainerDef> _layoutMapContainers = new List<LayoutMapContainerDef>();
      private List<ScreenPluginsContainer> _screenPluginsContainers = new List<ScreenPluginsContainer>();

      public ScreenInternalConfigDef()
      {
         
      }

      /// <summary>
      /// There is no setter: callers add and remove containers on the returned list, and only the
      /// array twin below can replace it.
      /// </summary>
      [XmlIgnore]
      public List<ControlMapContainerDef> ControlMapOverrideContainers
      {
         get { return _controlMapOverrideContainers; }
      }

      public ControlMapContainerDef[] ControlMapOverrideContainersForXml
      {
         // Null when empty, so no ControlMapOverrides element is written; the same rule holds for
         // the other three array twins.
         get { return _controlMapOverrideContainers.Count <= 0 ? null : _controlMapOverrideContainers.ToArray(); }
         set { _controlMapOverrideContainers = MiscUtils.ToList<ControlMapContainerDef>(value); }
      }

      [XmlIgnore]
      public List<LayoutMapLinkContainerDef> LayoutMapLinkContainers
      {
         get { return _layoutMapLinkContainers; }
      }

      public LayoutMapLinkContainerDef[] LayoutMapLinkContainersForXml
      {
         get { return _layoutMapLinkContainers.Count <= 0 ? null : _layoutMapLinkContainers.ToArray(); }
         set { _layoutMapLinkContainers = MiscUtils.ToList<LayoutMapLinkContainerDef>(value); }
      }
     
      [XmlIgnore]
      public List<LayoutMapContainerDef> LayoutMapContainers
      {
         get { return _layoutMapContainers; }
      }

      public LayoutMapContainerDef[] LayoutMapContainersForXml
      {
         get { return _layoutMapContainers.Count <= 0 ? null : _layoutMapContainers.ToArray(); }
         set { _layoutMapContainers = MiscUtils.ToList<LayoutMapContainerDef>(value); }
      }

      public GraphDefinition GraphDefinition
      {
         get { return _graphDefinition; }
         set { _graphDefinition = value; }
      }

      [XmlIgnore]
      public List<ScreenPluginsContainer> ScreenPluginContainers
      {
         get { return _screenPluginsContainers; }
      }

      public ScreenPluginsContainer[] ScreenPluginContainersForXml
      {
         get { return _screenPluginsContainers.Count <= 0 ? null : _screenPluginsContainers.ToArray(); }
         set { _screenPluginsContainers = MiscUtils.ToList<ScreenPluginsContainer>(value); }
      }

      public ScreenInternalConfigDef XmlClone(Boolean deep)
      {
         ScreenInternalConfigDef clone = new ScreenInternalConfigDef();

         clone.CopyForXmlClone(this, deep);

         if (deep)
         {
            // The graph is rebuilt through GraphDefinition.Create from the original, not through
            // GetXmlCloneSafe like the nested members of other definitions.
            clone._graphDefinition = GraphDefinition.Create(_graphDefinition);
            // Each container is cloned deep in turn; a shallow clone keeps the four empty lists
            // and a null graph.
            clone._controlMapOverrideContainers = _controlMapOverrideContainers.GetXmlClones(deep).ToList();
            clone._layoutMapLinkContainers = _layoutMapLinkContainers.GetXmlClones(deep).ToList();
            clone._layoutMapContainers = _layoutMapContainers.GetXmlClones(deep).ToList();
            clone._screenPluginsContainers = _screenPluginsContainers.GetXmlClones(deep).ToList();
         }

         return clone;
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         // The results of these calls are not assigned, and the xao passed in is the one returned.
         CoreConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         ControlMapContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         LayoutMapLinkContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         LayoutMapContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         ScreenPluginsContainer.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         Type cType = typeof(ScreenInternalConfigDef);

         // Maps each array twin to its XML element name. Because the property names and element
         // names differ, renaming a property means changing its string here as well.
         XUtils.AppendElementAttributeOverride(xao, cType, "ControlMapOverrideContainersForXml", "ControlMapOverrides");
         XUtils.AppendElementAttributeOverride(xao, cType, "LayoutMapContainersForXml", "LayoutMaps");
         XUtils.AppendElementAttributeOverride(xao, cType, "LayoutMapLinkContainersForXml", "LayoutMapLinks");
         XUtils.AppendElementAttributeOverride(xao, cType, "ScreenPluginContainersForXml", "ScreenPlugins");
         XUtils.AppendElementAttributeOverride(xao, cType, "GraphDefinition", "GraphDefinition");

         return xao;
      }


   }
}
