/*
 * Groups the settings a tree node can carry: its navigator type, link-toolbar options and a
 * container of screen-configuration references, each written as a child element. TreeNodeDef owns
 * one instance and creates it on demand. The static override method chains through the base class
 * and all three referenced types, so a single call prepares the serializer for the whole config
 * subtree.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class TreeNodeConfigDef : VmConfigElementBase, IXmlCloneable<TreeNodeConfigDef>
	{
		private NavigatorTypeDef _navigatorType;
		private LinkToolbarOptDef _linkToolbarOpts;
		private ScreenConfigReferenceContainerDef _screenConfigReferenceContainer;
		#region construct, copy
		public TreeNodeConfigDef()
		{
		}
		#endregion

		public NavigatorTypeDef NavigatorType { [DebuggerStepThrough] get { return _navigatorType; } [DebuggerStepThrough] set { _navigatorType = value; } }
		
		public LinkToolbarOptDef LinkToolbarOpts { get { return _linkToolbarOpts; } set { _linkToolbarOpts = value; } }
		
		public ScreenConfigReferenceContainerDef ScreenConfigReferenceContainer { [DebuggerStepThrough] get { return _screenConfigReferenceContainer; } [DebuggerStepThrough] set { _screenConfigReferenceContainer = value; } }


		public TreeNodeConfigDef XmlClone(bool deep)
		{
			TreeNodeConfigDef config = new TreeNodeConfigDef();
			// CopyForXmlClone receives this instance and the same deep flag before the child
			// definitions are handled.
			config.CopyForXmlClone(this, deep);
			// The three child definitions are cloned only on a deep copy; each goes through
			// GetXmlCloneSafe with the same flag, so the result shares no child object with the
			// source.
			if (deep)
			{
				config._linkToolbarOpts = DeepCloneableUtils.GetXmlCloneSafe(_linkToolbarOpts, deep);
				config._navigatorType = DeepCloneableUtils.GetXmlCloneSafe(_navigatorType, deep);
				config._screenConfigReferenceContainer = DeepCloneableUtils.GetXmlCloneSafe(_screenConfigReferenceContainer, deep);
			}
			return config;
		}


		#region Xml serialization
		// Conventions:
		//	- Elements are used for references to other VM types
		//	- Properties used only for xml de/serialization are suffixed with "ForXml"

		static public XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			System.Type typeTreeNodeConfig = typeof(TreeNodeConfigDef);
			// Registers the base class first, then the referenced types, then this type's own
			// element names, so every type met inside a node config has its overrides in the
			// shared set.
			VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);    // Base class
			// Referenced classes
			NavigatorTypeDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			LinkToolbarOptDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			ScreenConfigReferenceContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			
			// Case: element
			XUtils.AppendElementAttributeOverride(xao, typeTreeNodeConfig, "ScreenConfigReferenceContainer", "screenConfigs");
			XUtils.AppendElementAttributeOverride(xao, typeTreeNodeConfig, "NavigatorType", "navigatorType");
			XUtils.AppendElementAttributeOverride(xao, typeTreeNodeConfig, "LinkToolbarOpts", "linkToolbarOpts");

			// Node
			XUtils.AppendAnyElementAttributeOverride(xao, typeTreeNodeConfig, "Node");
			
			return xao;
		}
		#endregion
	}
}
