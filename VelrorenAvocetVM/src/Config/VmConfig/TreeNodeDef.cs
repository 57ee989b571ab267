/*
 * Models one node of a configuration tree and, through the recursive _treeNodes list, the subtree
 * below it. A node has an id, a nullable type, label and appearance text, an optional icon and an
 * optional TreeNodeConfigDef. Convenience members such as ImageId, NavigatorType and
 * AddScreenConfig reach into the icon and config and create them on first write. Children are kept
 * in a List for code and shown to the XML serializer as an array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class TreeNodeDef : VmConfigElementBase, IXmlCloneable<TreeNodeDef>
	{
		private TreeNodeType? _nodeType;
		private string _id;
		private string _labelResourceId;
		private string _defaultLabelText;
		private NodeIconDef _icon;
		private string _defaultAppearance;
		private TreeNodeConfigDef _treeNodeConfig;
        /// <summary>
        /// Starts as an empty list, and the XML setter replaces it with a new list, so it does not
        /// become null.
        /// </summary>
        private List<TreeNodeDef> _treeNodes = new List<TreeNodeDef>();

        #region construction and copy
        public TreeNodeDef()
		{
		}
		/// <summary>
		/// The name becomes the default label text, not the Id, which stays null until set; the
		/// layer goes to LayerTag.
		/// </summary>
		public TreeNodeDef(string name, TreeNodeType nodeType, string layer)
			: this()
		{
			_defaultLabelText = name;
			_nodeType = nodeType;
			LayerTag = layer;
		}
		#endregion

		[XmlIgnore]
		public TreeNodeType? NodeType { [DebuggerStepThrough()] get { return _nodeType; } [DebuggerStepThrough()] set { _nodeType = value; } }
		[XmlAttribute(AttributeName = "NodeType")]
		public string NodeTypeForXml { get { return _nodeType.GetEnumString(); } set { _nodeType = value.GetEnumValue<TreeNodeType>(); } }
		public string Id { [DebuggerStepThrough()] get { return _id; } [DebuggerStepThrough()] set { _id = value; } }
		public string LabelResourceId { [DebuggerStepThrough()] get { return _labelResourceId; } [DebuggerStepThrough()] set { _labelResourceId = value; } }
		public string DefaultLabelText { [DebuggerStepThrough()] get { return _defaultLabelText; } [DebuggerStepThrough()] set { _defaultLabelText = value; } }
		public NodeIconDef Icon { [DebuggerStepThrough()] get { return _icon; } [DebuggerStepThrough()] set { _icon = value; } }

		public string DefaultAppearance { [DebuggerStepThrough()] get { return _defaultAppearance; } [DebuggerStepThrough()] set { _defaultAppearance = value; } }

		#region Convenience methods
        
		/// <summary>
		/// Reads null when there is no icon; writing creates a NodeIconDef holding only this id, so
		/// even writing null leaves an icon object behind.
		/// </summary>
		[XmlIgnore]
		public string ImageId { get { return _icon != null ? _icon.DefaultImageId : null; } set { if (_icon != null) { _icon.DefaultImageId = value; } else { _icon = new NodeIconDef { DefaultImageId = value }; } } }
		[XmlIgnore]
		public string ExpandedImageId { get { return _icon != null ? _icon.ExpandedImageId : null; } set { if (_icon != null) { _icon.ExpandedImageId = value; } else { _icon = new NodeIconDef { ExpandedImageId = value }; } } }
		/// <summary>
		/// The setter covers three states: an existing navigator type gets its id replaced, a
		/// config without one gets a new NavigatorTypeDef, and a missing config is created along
		/// with it. Example: on a fresh node, NavigatorType = "x" leaves
		/// TreeNodeConfig.NavigatorType.NavigatorId equal to "x".
		/// </summary>
		[XmlIgnore]
		public string NavigatorType { get { return _treeNodeConfig != null && _treeNodeConfig.NavigatorType != null ? _treeNodeConfig.NavigatorType.NavigatorId : null; } set 
		{
			if (_treeNodeConfig != null && _treeNodeConfig.NavigatorType != null) { _treeNodeConfig.NavigatorType.NavigatorId = value; } 
			else if (_treeNodeConfig != null && _treeNodeConfig.NavigatorType == null)
			{
				_treeNodeConfig.NavigatorType = new NavigatorTypeDef {NavigatorId = value}; 
			}
			else if (_treeNodeConfig == null)
			{
				_treeNodeConfig = new TreeNodeConfigDef();
				_treeNodeConfig.NavigatorType = new NavigatorTypeDef { NavigatorId = value };
			}
		} }
		
		/// <summary>
		/// Acts only on Screen nodes and ignores other types. The reference keeps just
		/// screenConfig.Id, so a null argument throws on a Screen node; config and container are
		/// created when absent.
		/// </summary>
		public void AddScreenConfig(ScreenConfigDef screenConfig)
		{
			if (_nodeType == TreeNodeType.Screen)
			{
				var sc = new ScreenConfigReferenceDef {ScreenConfigId = screenConfig.Id};
                if (_treeNodeConfig != null && _treeNodeConfig.ScreenConfigReferenceContainer != null)
                {
                    _treeNodeConfig.ScreenConfigReferenceContainer.ScreenConfigReferences.Add(sc);
                }
                else if (_treeNodeConfig != null && _treeNodeConfig.ScreenConfigReferenceContainer == null)
                {
                    var scc = new ScreenConfigReferenceContainerDef();
                    scc.ScreenConfigReferences.Add(sc);
                    _treeNodeConfig.ScreenConfigReferenceContainer = scc;
                }
                else if (_treeNodeConfig == null)
                {
                    _treeNodeConfig = new TreeNodeConfigDef();
                    var scc = new ScreenConfigReferenceContainerDef();
                    scc.ScreenConfigReferences.Add(sc);
                    _treeNodeConfig.ScreenConfigReferenceContainer = scc;
                }
			}
		}
		/// <summary>
		/// Also limited to Screen nodes, and creates nothing. It builds a new reference with the
		/// same ScreenConfigId and passes it to Remove, so what is removed depends on how that
		/// collection compares references.
		/// </summary>
		public void DeleteScreenConfig(ScreenConfigDef screenConfig)
		{
			if (_nodeType == TreeNodeType.Screen)
			{
				var sc = new ScreenConfigReferenceDef { ScreenConfigId = screenConfig.Id };
                if (_treeNodeConfig != null && _treeNodeConfig.ScreenConfigReferenceContainer != null)
				{
                    _treeNodeConfig.ScreenConfigReferenceContainer.ScreenConfigReferences.Remove(sc);
				}
			}
		}
		#endregion

		/// <summary>
		/// Searches direct children only, returning the first whose Id equals id by string
		/// equality, or null when none does.
		/// </summary>
		public TreeNodeDef GetTreeNode(string id)
		{
			return _treeNodes.FirstOrDefault(item => item.Id == id);
		}

		[XmlIgnore]
		public List<TreeNodeDef> TreeNodes { [DebuggerStepThrough()] get { return _treeNodes; } }

		// This is a clone of the above children typed as array which xml serialization is needed
		public TreeNodeDef[] TreeNodesForXml 
		{ [DebuggerStepThrough()] set { _treeNodes = value.ToList(); } 
			// Returns null when there are no children, so no node element is written; the setter
			// copies the array into a new list, and a null array makes ToList throw.
			[DebuggerStepThrough()] get { return _treeNodes.Count > 0 ? _treeNodes.ToArray() : null; } }

		public TreeNodeConfigDef TreeNodeConfig { [DebuggerStepThrough()] get { return _treeNodeConfig; } [DebuggerStepThrough()] set { _treeNodeConfig = value; } }
		#region IXmlCloneable<TreeNode> Members

		public TreeNodeDef XmlClone(bool deep)
		{
			TreeNodeDef treeNodeDef = new TreeNodeDef
       		{
           		_defaultAppearance=_defaultAppearance,
           		_defaultLabelText = _defaultLabelText,
				_id = _id,
				_labelResourceId = _labelResourceId,
				_nodeType = _nodeType,
       		};
			treeNodeDef.CopyForXmlClone(this, deep);
			// Scalars are always copied; icon, config and children are cloned only on a deep copy,
			// so a shallow clone has no icon or config and an empty child list.
			if (deep)
			{
				treeNodeDef._icon = DeepCloneableUtils.GetXmlCloneSafe(_icon, deep);
				treeNodeDef._treeNodeConfig = DeepCloneableUtils.GetXmlCloneSafe(_treeNodeConfig, deep);
				// Each child is cloned with the same flag, so a deep copy recurses through the
				// whole subtree.
				treeNodeDef._treeNodes = DeepCloneableUtils.GetXmlClones(_treeNodes, deep).ToList();
			}
			return treeNodeDef;
		}
		#endregion

		/// <summary>
		/// Returns the Id, which is null for a node built with the name constructor until set.
		/// </summary>
		public override string ToString()
		{
			return Id;
		}

		#region Xml serialization
		// Conventions:
		//	- Elements are used for references to other VM types
		//	- Properties used only for xml de/serialization are suffixed with "ForXml"

		static public XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			// Registers NodeIconDef and TreeNodeConfigDef first so the icon and config elements
			// are configured; children later serialize as repeated node elements through
			// TreeNodesForXml.
			System.Type typeTreeNode = typeof(TreeNodeDef);
			// Attributes
			NodeIconDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			TreeNodeConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

			XUtils.AppendAttributeAttributeOverride(xao, typeTreeNode, "Id", "id");
			XUtils.AppendAttributeAttributeOverride(xao, typeTreeNode, "NodeTypeForXml", "type");

			// Element
			XUtils.AppendElementAttributeOverride(xao, typeTreeNode, "DefaultAppearance", "defaultAppearance");
			XUtils.AppendElementAttributeOverride(xao, typeTreeNode, "DefaultLabelText", "text");
			XUtils.AppendElementAttributeOverride(xao, typeTreeNode, "Icon", "icon");
			XUtils.AppendElementAttributeOverride(xao, typeTreeNode, "LabelResourceId", "titleRes");
			XUtils.AppendElementAttributeOverride(xao, typeTreeNode, "TreeNodeConfig", "config");

			// Node
			XUtils.AppendElementAttributeOverride(xao, typeTreeNode, "TreeNodesForXml", "node");
			return xao;
		}
		#endregion

	}
}
