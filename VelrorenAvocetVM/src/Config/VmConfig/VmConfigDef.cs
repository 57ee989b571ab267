/*
 * Root of the VM config. It holds each top-level container (screens, toolbars, screen configs,
 * trees, item templates, navigator overrides and menu), lists of component menus and component
 * trees, and loose XML elements kept in FreeElements. Sort orders the menu and screen parts in
 * place. GetElementTree gathers the members into a tree rooted at this object.
 * PopulateXmlAttributeOverrides sets the XML names a parser uses to read the config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Config.UiConfig;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	/// <summary>
	/// Root element of the XML VM Config element. Contains a list of the first level child elements of the config.
	/// </summary>
	public class VmConfigDef : ISerializableConfigElement
	{
		private string _layerName;
		private ScreenContainerDef _screenContainer;
		private ToolbarSetContainerDef _standardScreenToolbarContainer;
		private ScreenConfigContainerDef _screenConfigContainer;
		private TreeContainerDef _treeContainer;
		private ItemTemplateContainerDef _itemTemplateContainer;
		private DefaultNavigatorOverrideContainerDef _defaultNavigatorOverrideContainer;
		private MenuConfigDef _menuConfig;
		/// <summary>
		/// These lists start empty, so Sort, GetElementTree and the ForXml getters can use them
		/// without null checks. The setters copy through ToList, which throws on null.
		/// </summary>
		private List<TreeContainerDef> _componentTreeContainers = new List<TreeContainerDef>();
		private List<MenuConfigDef> _componentMenuConfigs = new List<MenuConfigDef>();
		private List<XElement> _freeElements = new List<XElement>();


		#region *** Public Properties ***


		public string LayerName
		{
			get { return _layerName; }
			set { _layerName = value; }
		}

		[XmlIgnore]
		public Version FormatVersion { get; set; }

		/// <summary>
		/// The getter returns null when FormatVersion is unset, so the attribute is left out. The
		/// setter throws on null or malformed version text, the same as in the UI config.
		/// </summary>
		public string FormatVersionForXml
		{
			get
			{
				string rslt = null;

				if (FormatVersion != null)
					rslt = FormatVersion.ToString();

				return rslt;
			}

			set
			{
				FormatVersion = new Version(value);
			}
		}

		public ScreenContainerDef ScreenContainer
		{
			get { return _screenContainer; }
			set { _screenContainer = value; }
		}

		public ToolbarSetContainerDef StandardScreenToolbarContainer
		{
			get { return _standardScreenToolbarContainer; }
			set { _standardScreenToolbarContainer = value; }
		}

		public ScreenConfigContainerDef ScreenConfigContainer
		{
			get { return _screenConfigContainer; }
			set { _screenConfigContainer = value; }
		}

		[XmlIgnore]
		public List<TreeContainerDef> ComponentTreeContainers
		{
			get { return _componentTreeContainers; }
			// Stores a copy, so later changes to the caller's list do not reach this object.
			set { _componentTreeContainers = value.ToList(); }
		}

		public TreeContainerDef[] ComponentTreeContainersForXml
		{
			get
			{
				// An empty list is reported as null, so the serializer sees no component trees
				// rather than an empty array.
				if (_componentTreeContainers.Count <= 0)
					return null;

				return _componentTreeContainers.ToArray();
			}

			set { _componentTreeContainers = value.ToList(); }
		}

		public TreeContainerDef TreeContainer
		{
			get { return _treeContainer; }
			set { _treeContainer = value; }
		}

		public ItemTemplateContainerDef ItemTemplateContainer
		{
			get { return _itemTemplateContainer; }
			set { _itemTemplateContainer = value; }
		}

		public DefaultNavigatorOverrideContainerDef DefaultNavigatorOverrideContainer
		{
			get { return _defaultNavigatorOverrideContainer; }
			set { _defaultNavigatorOverrideContainer = value; }
		}

		public MenuConfigDef MenuConfig
		{
			get { return _menuConfig; }
			set { _menuConfig = value; }
		}

		[XmlIgnore]
		public List<MenuConfigDef> ComponentMenuConfigs => _componentMenuConfigs;

		public MenuConfigDef[] ComponentMenuConfigsForXml
		{
			get
			{
				if (_componentMenuConfigs.Count <= 0)
					return null;

				return _componentMenuConfigs.ToArray();
			}

			set { _componentMenuConfigs = value.ToList(); }
		}
		
		public void Sort()
		{
			// Steps run in this order: the main menu, then component menus ordered by ConfigId,
			// then the contents of each component menu, then the screen and screen-config
			// containers. Trees, item templates, navigator overrides and toolbars keep their
			// current order.
			if (_menuConfig != null)
				_menuConfig.Sort();

			_componentMenuConfigs.Sort(item => item.ConfigId);
			
			foreach (var m in _componentMenuConfigs)
				m.Sort();

			if (_screenContainer != null)
				_screenContainer.Sort();

			if (_screenConfigContainer != null)
				_screenConfigContainer.Sort();
		}

		public List<XElement> FreeElements
		{
			get { return _freeElements; }
			set { _freeElements = value.ToList(); }
		}

		#endregion



		#region *** Public Methods ***

		public Tree<ISerializableConfigElement> GetElementTree()
		{
			// The root node is this object. Component menus and trees are added as subtrees built
			// by their own GetElementTree. Navigator overrides, item templates, the screen
			// container and toolbars are added as single children. The menu, screen-config
			// container and main tree contribute through their own GetElementTree calls.
			Tree<ISerializableConfigElement> rslt = new Tree<ISerializableConfigElement>(this);

			rslt.AddChildren(_componentMenuConfigs.Select(item => item.GetElementTree()));
			rslt.AddChildren(_componentTreeContainers.Select(item => item.GetElementTree()));
			rslt.AddChild(_defaultNavigatorOverrideContainer);
			rslt.AddChild(_itemTemplateContainer);
			rslt.AddChildren(_menuConfig.GetElementTree());
			rslt.AddChildren(_screenConfigContainer.GetElementTree());
			rslt.AddChild(_screenContainer);
			rslt.AddChild(_standardScreenToolbarContainer);
			rslt.AddChildren(_treeContainer.GetElementTree());

			return rslt;
		}

		public static XmlAttributeOverrides PopulateXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			Type type = typeof (VmConfigDef);
			// Only the screen-container and toolbar overrides are pulled in before the root's own
			// names are set.
			ScreenContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			ToolbarSetContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

			// The root element is named vmConfig. Layer name and format version become attributes;
			// containers become child elements under camel-case names; component menus and trees
			// appear as ComponentMenuConfig and ComponentTreeContainer elements.
			xao.AppendTypeAttributeOverride(type, "vmConfig");
			xao.AppendAttributeAttributeOverride(type, "LayerName");
			xao.AppendAttributeAttributeOverride(type, "FormatVersionForXml", "FormatVersion");
			xao.AppendElementAttributeOverride(type, "ComponentMenuConfigsForXml", "ComponentMenuConfig");
			xao.AppendElementAttributeOverride(type, "ComponentTreeContainersForXml", "ComponentTreeContainer");
			xao.AppendElementAttributeOverride(type, "DefaultNavigatorOverrideContainer", "defaultNavigatorOverrides");
			xao.AppendElementAttributeOverride(type, "DefaultScreenOverrideContainer", "defaultScreenOverrides");
			xao.AppendElementAttributeOverride(type, "ItemTemplateContainer", "itemTemplates");
			xao.AppendElementAttributeOverride(type, "MenuConfig", "menuConfig");
			xao.AppendElementAttributeOverride(type, "ScreenConfigContainer", "screenConfigs");
			xao.AppendElementAttributeOverride(type, "ScreenContainer", "screens");
			xao.AppendElementAttributeOverride(type, "StandardScreenToolbarContainer", "standardScreenToolbars");
			xao.AppendElementAttributeOverride(type, "TreeContainer", "treeRoot");
			// FreeElements is registered through the any-element override.
			xao.AppendAnyElementAttributeOverride(type, "FreeElements");

			return xao;
		}

		#endregion
	}
}
