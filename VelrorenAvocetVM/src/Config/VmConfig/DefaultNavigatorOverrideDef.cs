using System;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
    /// <summary>
    /// Maps a source type to a navigator id. Both are written as attributes, "sourceType" and
    /// "navigator".
    /// </summary>
    public class DefaultNavigatorOverrideDef : VmConfigElementBase,
        IXmlCloneable<DefaultNavigatorOverrideDef>
    {
		#region Fields (2)

        private string _sourceType;
        private string _navigator;
        #endregion Fields

        #region Constructors (3)

        public DefaultNavigatorOverrideDef()
        {
        }

        public DefaultNavigatorOverrideDef(string sourceType, string navigator)
        {
            _navigator = navigator;
            _sourceType = sourceType;
        }
        /// <summary>
        /// Copies only the two strings. Base-class state is copied separately by CopyForXmlClone in
        /// XmlClone.
        /// </summary>
        public DefaultNavigatorOverrideDef(DefaultNavigatorOverrideDef other)
        {
            // This throws NullReferenceException if other is null.
            this._navigator = other._navigator;
            this._sourceType = other._sourceType;
        }
        #endregion Constructors

		#region Properties (2)
        /// <summary>
        /// Gets or sets the source type.
        /// </summary>
        /// <value>The source type.</value>
        public string SourceType { get { return _sourceType; } set { _sourceType = value; } }

        /// <summary>
        /// Gets or sets the navigator id.
        /// </summary>
        /// <value>The navigator id.</value>
        public string NavigatorId { get { return _navigator; } set { _navigator = value; } }
		#endregion Properties

        #region Methods (2)

        // Public Methods (2) 

        /// <summary>
        /// Appends the XML attribute overrides.
        /// </summary>
        /// <returns>The XML attribute overrides.</returns>
        /// <param name="xao">Xao.</param>
        /// <param name="formatVersion">Format version.</param>
        /// <param name="isSerializing">If set to <c>true</c> is serializing.</param>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
        {
			var type = typeof(DefaultNavigatorOverrideDef);
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao.AppendAttributeAttributeOverride(type, "SourceType", "sourceType");
            xao.AppendAttributeAttributeOverride(type, "NavigatorId", "navigator");
            return xao;
        }
        /// <summary>
        /// Generate a clone-copy of this item, optionally performing a deep copy.
        /// </summary>
        /// <returns>A cloned copy of this instance.</returns>
        /// <param name="deep">If set to <c>true</c> [deep].</param>
		public DefaultNavigatorOverrideDef XmlClone(bool deep)
        {
            // Both string fields are copied by the copy constructor, so deep and shallow clones
            // come out the same for this type.
            var result = new DefaultNavigatorOverrideDef(this);
            result.CopyForXmlClone(this, deep);
            return result;
        }
        #endregion Methods
    }
}
