using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
    /// <summary>
    /// A container for default navigator overrides, grouped into navigator profiles.
    /// </summary>
    public class DefaultNavigatorOverrideContainerDef : VmConfigElementBase,
        IXmlCloneable<DefaultNavigatorOverrideContainerDef>
    {
        #region Fields (3)

        /// <summary>
        /// The container id is written as the "id" attribute. Extends is written as "extends" and
        /// holds the id of another container.
        /// </summary>
        private string _configId;
        private List<DefaultNavigatorProfileDef> _defaultNavigatorProfiles = new List<DefaultNavigatorProfileDef>();
        private string _extends;

        #endregion Fields

        #region Constructors (1)

        public DefaultNavigatorOverrideContainerDef()
        {
        }

        #endregion Constructors

        #region Properties (4)

        /// <summary>
        /// The unique name of this set of defaults.
        /// </summary>
        /// <value>The config id.</value>
        public string ConfigId
        {
            get { return _configId; }
            set { _configId = value; }
        }

        /// <summary>
        /// Gets or sets the extends.
        /// </summary>
        public string Extends
        {
            get { return _extends; }
            set { _extends = value; }
        }
        [XmlIgnore]
        public List<DefaultNavigatorProfileDef> DefaultNavigatorProfiles
        {
            get { return _defaultNavigatorProfiles; }
            set { _defaultNavigatorProfiles = MiscUtils.ToList(value); }
        }

        /// <summary>
        /// Gets or sets the navigator profiles for XML.
        /// </summary>
        /// <value>The navigator profiles for XML.</value>
        public DefaultNavigatorProfileDef[] DefaultNavigatorProfilesForXml
        {
            // Null for an empty list means no profile elements are written.
            get { return _defaultNavigatorProfiles.Count <= 0 ? null : _defaultNavigatorProfiles.ToArray(); }
            set { _defaultNavigatorProfiles = MiscUtils.ToList(value); }
        }
        #endregion Properties

        #region Methods (3)

        // Public Methods (3) 

        /// <summary>
        /// Appends the XML attribute overrides.
        /// </summary>
        /// <returns>The XML attribute overrides.</returns>
        /// <param name="xao">Xao.</param>
        /// <param name="formatVersion">Format version.</param>
        /// <param name="isSerializing">If set to <c>true</c> is serializing.</param>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
        {
			var type = typeof(DefaultNavigatorOverrideContainerDef);
            // The return values are discarded here; this relies on the calls adding to the same
            // xao instance that is passed in.
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            DefaultNavigatorProfileDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao.AppendAttributeAttributeOverride(type, "ConfigId", "id");
            xao.AppendAttributeAttributeOverride(type, "Extends", "extends");
            xao.AppendElementAttributeOverride(type, "DefaultNavigatorProfilesForXml", "profile");
            return xao;
        }

		/// <summary>
		/// Base fields are copied by CopyForXmlClone, as in the profile and item-template clones. A
		/// shallow clone carries ConfigId, Extends and the base fields and has no profiles.
		/// </summary>
		public DefaultNavigatorOverrideContainerDef XmlClone(bool deep)
        {
            var result = new DefaultNavigatorOverrideContainerDef
            {
                _configId = this._configId,
                _extends = this._extends
            };
            result.CopyForXmlClone(this, deep);
            if (deep)
            {
                result._defaultNavigatorProfiles = this._defaultNavigatorProfiles.GetXmlClones(deep).ToList();
            }
            return result;
        }
        /// <summary>
        /// The tree mirrors the XML nesting: this container, then one subtree per profile, in list
        /// order.
        /// </summary>
        public override Tree<ISerializableConfigElement> GetElementTree()
        {
            var result = new Tree<ISerializableConfigElement>(this);
            result.AddChildren(_defaultNavigatorProfiles.Select(item => item.GetElementTree()));
            return result;
        }
        #endregion Methods
    }
}
