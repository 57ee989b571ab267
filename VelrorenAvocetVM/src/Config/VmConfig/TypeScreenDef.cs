/*
 * Binds a type name and an optional subtype name to a screen whose settings sit in a
 * ScreenInternalConfigDef. ScreenId and ScreenLinkToolbarId read through to that config and create
 * it on first write, and the serializer skips them. TypeName and SubTypeName are written as the
 * type and subtype attributes, and Config as a config element.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class TypeScreenDef : VmConfigElementBase, IXmlCloneable<TypeScreenDef>
	{
        private string _typeName;
        private string _subTypeName;
        private ScreenInternalConfigDef _config;
		#region construct, copy
		public TypeScreenDef()
		{
		}
		#endregion
        
        /// <summary>
        /// Reads null with no config; writing with no config creates one holding just this value,
        /// so setting ScreenId then ScreenLinkToolbarId on a fresh instance yields one config with
        /// both set.
        /// </summary>
        [XmlIgnore]
		public string ScreenId { get { return _config != null ? _config.ScreenId: null; } set { if (_config != null) { _config.ScreenId = value; } else { _config = new ScreenInternalConfigDef { ScreenId = value }; } } }

        [XmlIgnore]
		public string ScreenLinkToolbarId { get { return _config != null ? _config.ScreenLinkToolbarId : null; } set { if (_config != null) { _config.ScreenLinkToolbarId = value; } else { _config = new ScreenInternalConfigDef { ScreenLinkToolbarId = value }; } } }
        
		public string TypeName { [DebuggerStepThrough()] get { return _typeName; } [DebuggerStepThrough()] set { _typeName = value; } }
        public string SubTypeName { [DebuggerStepThrough()] get { return _subTypeName; } [DebuggerStepThrough()] set { _subTypeName = value; } }
        public ScreenInternalConfigDef Config { [DebuggerStepThrough()] get { return _config; } [DebuggerStepThrough()] set { _config = value; } }


		public TypeScreenDef XmlClone(bool deep)
           {
            TypeScreenDef config = new TypeScreenDef
                {
                    _subTypeName = _subTypeName,
                  _typeName = _typeName,
                };
            config.CopyForXmlClone(this, deep);
            // The names are always copied; Config is cloned only on a deep copy, so a shallow
            // clone starts with no config and its ScreenId reads null.
            if (deep)
			{
				config._config = DeepCloneableUtils.GetXmlCloneSafe(_config, deep);
            }
            return config;
           }


		#region Xml serialization
		// Conventions:
		//	- Elements are used for references to other VM types
		//	- Properties used only for xml de/serialization are suffixed with "ForXml"

		static public XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			System.Type typeTypeScreen = typeof(TypeScreenDef);
			// Keeps the value each call returns as the working override set, registering the base
			// class first, then ScreenInternalConfigDef, then this type's own names.
			xao = VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);    // Base class
            // Referenced classes
            xao = ScreenInternalConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            
            // Case: attribute
            // Note: attribute with different name from property
            XUtils.AppendAttributeAttributeOverride(xao, typeTypeScreen, "TypeName", "type");
            XUtils.AppendAttributeAttributeOverride(xao, typeTypeScreen, "SubTypeName", "subtype");

            XUtils.AppendElementAttributeOverride(xao, typeTypeScreen, "Config", "config");
            return xao;
		}
		#endregion

	}
}
