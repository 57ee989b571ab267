/*
 * Describes the icon of a tree node: a type plus image ids for the normal and the expanded state,
 * all serialized as XML attributes. TreeNodeDef reaches these ids through its ImageId and
 * ExpandedImageId properties, which create an instance on first write.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class NodeIconDef : IXmlCloneable<NodeIconDef>
	{
		private string _type;
		private string _defaultImageId;
		private string _expandedImageId;

		#region constructor, copy
		public NodeIconDef()
		{
		}
		#endregion

		public string Type { [DebuggerStepThrough] get { return _type; } [DebuggerStepThrough] set { _type = value; } }
		public string DefaultImageId { [DebuggerStepThrough] get { return _defaultImageId; } [DebuggerStepThrough] set { _defaultImageId = value; } }
		public string ExpandedImageId { [DebuggerStepThrough] get { return _expandedImageId; } [DebuggerStepThrough] set { _expandedImageId = value; } }

		#region IXmlCloneable Members
		public NodeIconDef XmlClone(bool deep)
		{
			// Only immutable strings are held, so this copy is complete whatever deep says.
			return new NodeIconDef {_defaultImageId = _defaultImageId, _expandedImageId = _expandedImageId, _type = _type};
		}
		#endregion

		#region Xml serialization
		// Conventions:
		//	- Elements are used for references to other VM types
		//	- Properties used only for xml de/serialization are suffixed with "ForXml"

		static public XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			System.Type typeNodeIcon = typeof(NodeIconDef); 
			// Chains to the VmConfigElementBase and TreeNodeConfigDef overrides before adding its
			// own, so this one call registers those types as well.
			VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			TreeNodeConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			// Case: attribute
			XUtils.AppendAttributeAttributeOverride(xao, typeNodeIcon, "DefaultImageId", "id");
			// Property and XML names differ: DefaultImageId is written as id and ExpandedImageId
			// as expandedId, while Type becomes type.
			XUtils.AppendAttributeAttributeOverride(xao, typeNodeIcon, "ExpandedImageId", "expandedId");
			XUtils.AppendAttributeAttributeOverride(xao, typeNodeIcon, "Type", "type");

			return xao;
		}
		#endregion
	}
}
