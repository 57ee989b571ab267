/*
 * Describes one link, read from XML attributes, that points a subtype id or an item template id at
 * the layout map named by Id. A link that names neither becomes the manager's default link.
 * Validate checks the link's shape after deserialization.
 */
using System;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.UI.Layout
{
    public class LayoutMapLink
    {
        int _dataContext;
        string _subTypeId;
        string _itemTemplateId;
        string _id;

        public LayoutMapLink() 
        {
        }

        /// <summary>
        /// The exclusivity check runs first, so a link with both ids and no Id reports the
        /// exclusivity error rather than the missing Id.
        /// </summary>
        public void Validate()
        {
            if(!String.IsNullOrEmpty(_itemTemplateId) && 
               !String.IsNullOrEmpty(_subTypeId))
            {
                throw new VmLogicalException(string.Format(
                    "LayoutMapLink Item Templates and SubTypes are mutually exclusive.  Id={0}.  ItemTemplateId={1}.  SubTypeId={2}",
                    _id, _itemTemplateId, _subTypeId));
            }

            if (String.IsNullOrEmpty(_id))
            {
                throw new VmLogicalException(string.Format(
                    "LayoutMapLink Id attribute is required."));
            }
        }

        #region Id

        [XmlAttribute]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        #endregion
        #region DataContext

        /// <summary>
        /// Not read from XML; the manager stamps its own data context on each link after
        /// deserializing it.
        /// </summary>
        [XmlIgnore]
        public int DataContext
        {
            get { return _dataContext; }
            set { _dataContext = value; }
        }

        #endregion
        #region SubTypeId

        [XmlAttribute]
        public string SubTypeId
        {
            get { return _subTypeId; }
            set { _subTypeId = value; }
        }

        #endregion
        #region ItemTemplateId

        [XmlAttribute]
        public string ItemTemplateId
        {
            get { return _itemTemplateId; }
            set { _itemTemplateId = value; }
        }

        #endregion
    }
}
