/*
 * Extends the flat link record with the three linked items in ItemDataFull form and a flat list of
 * the link's own property values, and defines an implicit conversion from ItemLink that fills
 * them. The conversion copies the ids, types and dates, looks each end item up by id and converts
 * it, then flattens every dated value of every link property into its own PropertyData.
 */
using System;

using System.Collections.Generic;
using System.Xml.Serialization;


namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Currently this class has much overlap with ItemLink but has also been
    /// designed to hold all peoperty values in one data structure.
    /// 
    /// </summary>
    [Serializable()]
    public class ItemLinkDataFull : ItemLinkData
    {
        /// <summary>
        /// Unlike the inherited fields these carry no XmlAttribute, so XmlSerializer writes each
        /// linked item as a child element with its full data.
        /// </summary>
        private ItemDataFull fromItem;
        public ItemDataFull FromItem
        {
            get { return this.fromItem; }
            set { this.fromItem = value; }
        }

        private ItemDataFull toItem;
        public ItemDataFull ToItem
        {
            get { return this.toItem; }
            set { this.toItem = value; }
        }

        private ItemDataFull collItem;
        public ItemDataFull CollItem
        {
            get { return this.collItem; }
            set { this.collItem = value; }
        }

        private List<PropertyData> propertyValues = new List<PropertyData>();

        /// <summary>
        /// List of PropertyDatas that match
        /// that describe as distinct each
        /// 
        /// Item (The PropertyDatas item type) +
        /// Attribute +
        /// IntervalDate + 
        /// Value
        /// 
        /// </summary>
        public List<PropertyData> PropertyValues
        {
            get { return this.propertyValues; }
            set { this.propertyValues = value; }
        }

        #region Constructors

        public ItemLinkDataFull()
            : base()
        {
        }


        #endregion

       #region Create Operator

        public static implicit operator ItemLinkDataFull(ItemLink itemLink)
        {
            ItemLinkDataFull linkDataFull = new ItemLinkDataFull();
            // A null or empty CollectionId means the link has no collection end, so CollectionId
            // and CollectionType stay "" and CollItem stays null.
            if(!string.IsNullOrEmpty(itemLink.CollectionId))
            {
                linkDataFull.CollectionId = itemLink.CollectionId;
                linkDataFull.CollectionType = itemLink.CollectionType;
                linkDataFull.CollItem = (ItemDataFull)Item.GetItem(itemLink.CollectionId);
            }
            linkDataFull.EndTime = itemLink.EndTime;
            linkDataFull.StartTime = itemLink.StartTime;
            linkDataFull.FromId = itemLink.FromId;
            linkDataFull.FromItem = (ItemDataFull)Item.GetItem(itemLink.FromId);
            linkDataFull.FromType = itemLink.FromType;
            linkDataFull.ToId = itemLink.ToId;
            linkDataFull.ToItem = (ItemDataFull)Item.GetItem(itemLink.ToId);
            linkDataFull.ToType = itemLink.ToType;
            linkDataFull.LinkId = itemLink.LinkId;
            linkDataFull.LinkType = itemLink.LinkType;
            List<PropertyData> propertyDataCollection = new List<PropertyData>();
            // Produces one PropertyData per dated value, tagged with the link type as its item
            // type; for example, two properties with three and one dated values give four entries,
            // in the order the properties enumerate.
            foreach (ItemProperty itemProperty in itemLink.Properties)
            {
                foreach (DatedObject attributeValue in itemProperty)
                {
                    PropertyData propertyData = PropertyData.GetPropertyData(itemLink.LinkType, itemProperty.PropertyName, itemProperty.PropertyDefinition.Type, attributeValue);
                    propertyDataCollection.Add(propertyData);
                }
            }
            linkDataFull.PropertyValues = propertyDataCollection;
            return linkDataFull;
        }

        #endregion
    }
}
