using System;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Generic class for system data transport. This class contains an item property
    /// for a distinct item item type and property. This class is generaly used along
    /// side ItemDataFull and can not refer directly to a full item because it must contain
    /// the item type of the referenced item at the time when it was created.
    /// 
    /// NOTE: There is four attributes that have the critical function of identifyting its source
    /// item and it uniqueness within the propery type
    /// 
    /// ItemType
    /// Property Type
    /// StartTime
    /// Value
    /// 
    /// Inherited elements:
    /// PropertyId: The string identifier for this class describing its source
    /// ItemType: The string identifier for the item type of the source item
    /// PropertyType: The string identifier for the type of this item property.
    ///             TEXT, NUMBER, DATE
    /// 
    /// </summary>
    [Serializable()]
    public class PropertyData
    {
        private string propertyId;
        [XmlAttribute()]
        public string PropertyId
        {
            get { return this.propertyId; }
            set { this.propertyId = value; }
        }

        private string itemType;
        [XmlAttribute()]
        public string ItemType
        {
            get { return this.itemType; }
            set { this.itemType = value; }
        }

        private string propertyType;
        [XmlAttribute()]
        public string PropertyType
        {
            get { return this.propertyType; }
            set { this.propertyType = value; }
        }
        
        /// <summary>
        /// The validity range of one dated value; defaults match the standard open range.
        /// </summary>
        private DateTime startTime = ItemDates.Start;
        [XmlAttribute()]
        public DateTime StartTime
        {
            get { return this.startTime; }
            set { this.startTime = value; }
        }

        private DateTime endTime = ItemDates.End;
        [XmlAttribute()]
        public DateTime EndTime
        {
            get { return this.endTime; }
            set { this.endTime = value; }
        }

        private string propertyString;
        [XmlAttribute()]
        public string PropertyString
        {
            get { return this.propertyString; }
            set { this.propertyString = value; }
        }
        
        /// <summary>
        /// Only one of the four value fields is filled per row, chosen by PropertyType; the others
        /// keep their defaults, such as zero or DateTime.MinValue.
        /// </summary>
        private DateTime propertyDate;
        [XmlAttribute()]
        public DateTime PropertyDate
        {
            get { return this.propertyDate; }
            set { this.propertyDate = value; }
        }
        
        private decimal propertyDecimal;
        [XmlAttribute()]
        public decimal PropertyDecimal
        {
            get { return this.propertyDecimal; }
            set { this.propertyDecimal = value; }
        }
        
        private long propertyLong;
        [XmlAttribute()]
        public long PropertyLong
        {
            get { return this.propertyLong; }
            set { this.propertyLong = value; }
        }
        #region Create Functions
        /// <summary>
        /// Copies the dated value's range and routes the value by property type; a null Value
        /// throws on ToString for the string cases.
        /// </summary>
        static public PropertyData GetPropertyData(string itemType, string propertyId, string propertyType,DatedObject datedObject)
        {
            PropertyData propertyData = new PropertyData();
            propertyData.EndTime = datedObject.End;
            propertyData.ItemType = itemType;
            propertyData.PropertyId = propertyId;
            propertyData.StartTime = datedObject.Start;
            propertyData.PropertyType = propertyType;
            switch (propertyData.PropertyType)
            {
                case PropertyTypes.Bool:
                    // Booleans are carried as text, matching the string data type
                    // PropertyDataTypes gives Bool.
                    propertyData.PropertyString = datedObject.Value.ToString();
                    break;
                case PropertyTypes.Date:
                case PropertyTypes.Datetime:
                    // Convert throws when the value cannot be read as a date, which aborts the
                    // whole item or link conversion.
                    propertyData.PropertyDate = Convert.ToDateTime(datedObject.Value);
                    break;
                case PropertyTypes.Int:
                case PropertyTypes.Duration:
                    // Duration is stored as a whole number here, although PropertyDataTypes maps
                    // it to decimal; a fractional value is rounded by Convert.ToInt64, so 2.5
                    // becomes 2.
                    propertyData.PropertyLong = Convert.ToInt64(datedObject.Value);
                    break;
                case PropertyTypes.Number:
                case PropertyTypes.Currency:
                case PropertyTypes.Percent:
                    // Numbers, currency and percentages keep full decimal precision.
                    propertyData.PropertyDecimal = Convert.ToDecimal(datedObject.Value);
                    break;
                default:
                    // Every other type, including text, codes, references, GUIDs and blob ids, is
                    // carried as its string form.
                    propertyData.PropertyString = datedObject.Value.ToString();
                    break;
            }
            return propertyData;
        }
        #endregion
    }
}
