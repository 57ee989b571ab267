/*
 * Holds a named, extendable set of item templates and maps it to XML. The templates sit in one
 * list that code reaches through ItemTemplates and the serializer reaches through
 * ItemTemplatesForXml. XmlClone copies the id and extends value, lets the base class copy its own
 * fields, and clones templates only on a deep copy. AppendXmlAttributeOverrides registers the base
 * and template overrides before naming this type's attributes and elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
    public class ItemTemplateContainerDef : VmConfigElementBase,
        IXmlCloneable<ItemTemplateContainerDef>
    {
        #region Fields (3)

        private string _configId;
        private string _extends;
        private List<ItemTemplateDef> _itemTemplates = new List<ItemTemplateDef>();
        #endregion Fields

        #region Constructors (1)

        public ItemTemplateContainerDef()
        {
        }

        #endregion Constructors

        #region Properties (4)

        /// <summary>
        /// Gets or sets the config id.
        /// </summary>
        /// <value>The config id.</value>
        public string ConfigId { get { return _configId; } set { _configId = value; } }

        /// <summary>
        /// Gets or sets the extends.
        /// </summary>
        /// <value>The extends.</value>
        public string Extends { get { return _extends; } set { _extends = value; } }

        /// <summary>
        /// Ignored by the serializer so that the templates are written only once, through
        /// ItemTemplatesForXml.
        /// </summary>
        [XmlIgnore]
        public List<ItemTemplateDef> ItemTemplates
        {
            get { return _itemTemplates; }
            set { _itemTemplates = MiscUtils.ToList(value); }
        }

        /// <summary>
        /// Gets or sets the item templates for XML.
        /// </summary>
        /// <value>The item templates for XML.</value>
        public ItemTemplateDef[] ItemTemplatesForXml
        {
            // An empty list yields null rather than an empty array, so XmlSerializer writes no
            // itemTemplate elements.
            get { return _itemTemplates.Count <= 0 ? null : _itemTemplates.ToArray(); }
            set { _itemTemplates = MiscUtils.ToList(value); }
        }
        #endregion Properties

        #region Methods (3)

        // Public Methods (3) 
        public ItemTemplateDef GetItemTemplate(string id)
        {
            // Matches with string equality, so the first template whose Id equals id wins among
            // duplicates, and null comes back when none match.
            return _itemTemplates.FirstOrDefault(item => item.Id == id);
        }
		public ItemTemplateContainerDef XmlClone(bool deep)
        {
            var result = new ItemTemplateContainerDef
            {
                _configId = this._configId,
                _extends = this._extends
            };
            result.CopyForXmlClone(this, deep);
            // A shallow clone keeps the empty list from the field initializer, so it has no
            // templates and shares none with the source.
            if (deep)
            {
                result._itemTemplates = this._itemTemplates.GetXmlClones(deep).ToList();
            }
            return result;
        }
        /// <summary>
        /// Appends the XML attribute overrides.
        /// </summary>
        /// <returns>The XML attribute overrides.</returns>
        /// <param name="xao">Xao.</param>
        /// <param name="formatVersion">Format version.</param>
        /// <param name="isSerializing">If set to <c>true</c> is serializing.</param>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
        {
			var type = typeof(ItemTemplateContainerDef);
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            ItemTemplateDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            // ConfigId and Extends become the id and extends attributes, and each template is
            // written as an itemTemplate element.
            xao.AppendAttributeAttributeOverride(type, "ConfigId", "id");
            xao.AppendAttributeAttributeOverride(type, "Extends", "extends");
            xao.AppendElementAttributeOverride(type, "ItemTemplatesForXml", "itemTemplate");
            return xao;
        }
        #endregion Methods
    }
}
