using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
    /// <summary>
    /// A navigator profile bundles a set of default navigator overrides under an identifier.
    /// </summary>
    public class DefaultNavigatorProfileDef : VmConfigElementBase,
        IXmlCloneable<DefaultNavigatorProfileDef>
    {
        #region Fields (2)

        /// <summary>
        /// A profile has an id and an ordered list of source-type-to-navigator overrides, written
        /// as "override" elements.
        /// </summary>
        private string _id;
        private List<DefaultNavigatorOverrideDef> _defaultNavigatorOverrides = new List<DefaultNavigatorOverrideDef>();
        #endregion Fields

        #region Constructors (1)

        public DefaultNavigatorProfileDef()
        {
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// Gets or sets the identifier for this profile.
        /// </summary>
        /// <value>The identifier.</value>
        [XmlAttribute]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets the default navigator overrides.
        /// </summary>
        /// <value>The default navigator overrides.</value>
        [XmlIgnore]
        public List<DefaultNavigatorOverrideDef> DefaultNavigatorOverrides { get { return _defaultNavigatorOverrides; } }
        /// <summary>
        /// Gets or sets the default navigator overrides for XML.
        /// </summary>
        /// <value>The default navigator overrides for XML.</value>
        public DefaultNavigatorOverrideDef[] DefaultNavigatorOverridesForXml
        {
            get { return _defaultNavigatorOverrides.Count <= 0 ? null : _defaultNavigatorOverrides.ToArray(); }
            set { _defaultNavigatorOverrides = MiscUtils.ToList(value); }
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
			var type = typeof(DefaultNavigatorProfileDef);
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            DefaultNavigatorOverrideDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            // Id already carries [XmlAttribute]. This override also fixes the attribute name as
            // lowercase "id".
            xao.AppendAttributeAttributeOverride(type, "Id", "id");
            xao.AppendElementAttributeOverride(type, "DefaultNavigatorOverridesForXml", "override");
            return xao;
        }
        /// <summary>
        /// Generate a clone-copy of this item, optionally performing a deep copy.
        /// </summary>
        /// <returns>A cloned copy of this instance.</returns>
        /// <param name="deep">If set to <c>true</c> [deep].</param>
		public DefaultNavigatorProfileDef XmlClone(bool deep)
        {
            // The id is set in the initializer, and base fields are then copied by
            // CopyForXmlClone. The overrides list is replaced only when deep, so a shallow clone
            // starts with an empty list.
            var result = new DefaultNavigatorProfileDef
            {
                _id = this._id
            };
            result.CopyForXmlClone(this, deep);
            if (deep)
            {
                result._defaultNavigatorOverrides = this._defaultNavigatorOverrides.GetXmlClones(deep).ToList();
            }
            return result;
        }
        /// <summary>
        /// Gets the element tree.
        /// </summary>
        /// <returns>The element tree.</returns>
        public override Tree<ISerializableConfigElement> GetElementTree()
        {
            var result = new Tree<ISerializableConfigElement>(this);
            result.AddChildren(_defaultNavigatorOverrides.Select(item => item.GetElementTree()));
            return result;
        }
        #endregion Methods
    }
}
