using System;
using System.Xml.Linq;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Utilities;
using VmConfig = Velroren.AvocetVM.Config.VmConfig;


using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>Represents an invoke plugin definition.</summary>
	[Serializable()]
	[DataContract]
	public class InvokePluginDef : IXmlCloneable<InvokePluginDef>
	{
		string _id;
		string _type;
		string _titleRes;
		string _text;
		string _platform;
		VmConfig.NodeIconDef _icon;
		XElement _pluginConfig;

		/// <summary>Gets/Sets the ID of the plugin. Used in the PluginConfig that is executed</summary>
		[DataMember]
		public string Id{get{return _id;}set{_id = value;}}
		/// <summary>Gets/Sets the type of the plugin.</summary>
		[DataMember]
		public string Type{get{return _type;}set{_type = value;}}
		/// <summary>Gets/Sets the title of the plugin executable item resource identifier</summary>
		[DataMember]
		public string TitleRes{get{return _titleRes;}set{_titleRes = value;}}
		/// <summary>Gets/Sets the text of the plugin executable item</summary>
		[DataMember]
		public string Text {get{return _text;}set{_text = value;}}
		/// <summary>Gets/Sets the platform of the plugin executable item</summary>
		[DataMember]
		public string Platform {get{return _platform;}set{_platform = value;}}
		/// <summary>Gets/Sets the icon reference definition pointing at file or remote id.</summary>
		[DataMember]
		public VmConfig.NodeIconDef Icon{get{return _icon;}set{_icon = value;}}
		/// <summary>Gets/Sets the plugin specific configuration node specific to the plugin being executed</summary>
		[XmlIgnore]
		public XElement PluginConfig{get{return _pluginConfig;}set{_pluginConfig = value;}}

		#region Implementation of IXmlCloneable<IinvokePluginDef>

		/// <summary>Creates a duplicate of the current instance with no object links shared.</summary>
		/// <param name="deep">Determines how child objects are cloned.  If <c>false</c>, child objects are shared
		/// between the current instance and the clone.  If <c>true</c>, child objects are also cloned.</param>
		/// <returns>A duplicate of the current instance with no shared object links.</returns>
		public InvokePluginDef XmlClone(bool deep)
		{
			// Value fields are copied as references; strings are immutable, so only Icon and
			// PluginConfig need fresh copies to avoid shared state.
			return new InvokePluginDef
				   {
					   Id = _id, 
					   Type = _type,
					   TitleRes = _titleRes,
					   Text = _text,
					   Platform = _platform,
					   Icon = _icon == null ? null : _icon.XmlClone(deep),

					   PluginConfig = _pluginConfig == null ? null : new XElement(_pluginConfig)
				   };
		}

		#endregion

		/// <summary>Appends XmlAttributeOverrides object-level property attribute customisations</summary>
		public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			Type t = typeof(InvokePluginDef);

			// The icon type's own overrides are appended first so the entries below for
			// NodeIconDef are added on top of them.
			xao = VmConfig.NodeIconDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

			// Two root names are registered, the capitalised one for reading and the lower-case
			// one for writing, per the trailing notes.
			XUtils.AppendTypeAttributeOverride(xao, t, "InvokePlugin");	// For Xml deserialization
			XUtils.AppendTypeAttributeOverride(xao, t, "invokePlugin");	// For Xml serialization
			XUtils.AppendElementAttributeOverride(xao, t, "Icon", "icon");
			XUtils.AppendElementAttributeOverride(xao, t, "Menu", "menu");
			XUtils.AppendElementAttributeOverride(xao, t, "TitleRes", "titleRes");
			XUtils.AppendElementAttributeOverride(xao, t, "Text", "text");
			// TitleRes and Text are mapped both as element and as attribute, so either XML form
			// maps to the same property.
			XUtils.AppendAttributeAttributeOverride(xao, t, "TitleRes", "titleRes");
			XUtils.AppendAttributeAttributeOverride(xao, t, "Text", "text");
			XUtils.AppendAttributeAttributeOverride(xao, t, "Platform", "platform");
			XUtils.AppendAttributeAttributeOverride(xao, t, "Id", "id");
			XUtils.AppendAttributeAttributeOverride(xao, t, "Type", "type");

			// NodeIconDef
			XUtils.AppendTypeAttributeOverride(xao, typeof(VmConfig.NodeIconDef), "icon");
			// The icon's default image is written as the "id" attribute, not under its property
			// name.
			XUtils.AppendAttributeAttributeOverride(xao, typeof(VmConfig.NodeIconDef), "DefaultImageId", "id");
			XUtils.AppendAttributeAttributeOverride(xao, typeof(VmConfig.NodeIconDef), "ExpandedImageId", "expandedId");
			XUtils.AppendAttributeAttributeOverride(xao, typeof(VmConfig.NodeIconDef), "Type", "type");

			return xao;
		}
	}
}
