using System;
using System.Collections.Generic;

using System.Xml.Serialization;


namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// ItemData Extension that contains a 
    /// collection of all property values associated with the item.
    /// 
    /// This is a flat structure for easy serialization.
    /// 
    /// </summary>
    [Serializable()]
    public class ItemDataFull : ItemData
    {
        /// <summary>
        /// Starts empty rather than null so a freshly built or deserialized item can be appended to
        /// without a null check.
        /// </summary>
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

        public ItemDataFull()
            : base()
		{
		}


        public ItemDataFull(string itemId, string itemType, DateTime startTime, DateTime endTime)
            : base(itemId, itemType, startTime, endTime)
		{              
		}

        #region Create Operator

        /// <summary>
        /// Since the ItemDataFull and the Item object are essentially either non-normalize or normalized versions 
        /// of the same data content. Then the conversion operator is fairly clean to read.
        /// 
        /// </summary>
        /// <param name="item">The Item object of either version</param>
        /// <returns>A non-normalized data structure that has only basic data types</returns>
        public static implicit operator ItemDataFull(Item item)
        {
            // A null item throws here; the live item's dates are copied as they stand.
            ItemDataFull itemDataFull = new ItemDataFull(item.ItemId, item.ItemType, item.Start, item.End);
            List<PropertyData> propertyDataCollection = new List<PropertyData>();
            // Flattens every dated value of every property into one PropertyData row, so a
            // property with three dated values yields three rows sharing the same property id and
            // item type.
            foreach (ItemProperty itemProperty in item.Properties)
            {
                foreach (DatedObject attributeValue in itemProperty)
                {
                    // The row is tagged with the owning item's type, which is what keeps rows from
                    // different item types distinct once they are mixed in one list.
                    PropertyData propertyData = PropertyData.GetPropertyData(item.ItemType, itemProperty.PropertyName, itemProperty.PropertyDefinition.Type, attributeValue);
                    propertyDataCollection.Add(propertyData);
                }
            }
            itemDataFull.propertyValues = propertyDataCollection;
            return itemDataFull;
        }

        #endregion
    }
}
