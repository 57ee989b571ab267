/*
 * Holds one log row as ten XML-attribute values, set one by one through the setters or all at once
 * by the ten-argument constructor, with no checking or conversion.
 */
using System;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    [Serializable()]
    public class LogRowsData
    {
        /// <summary>
        /// No field has an initializer, unlike ItemData and ItemLinkData: strings start null and
        /// are left out of serialized XML until set, and logSeq starts at 0.
        /// </summary>
        long logSeq;
        string itemId;
        string itemType;
        string propertyName;
        string tableName;
        string dbId;
        string rowId;
        string action;
        string version;
        /// <summary>
        /// Starts at DateTime.MinValue, which XmlSerializer still writes as an attribute because
        /// DateTime is a value type.
        /// </summary>
        DateTime lastUpdtDate;

        [XmlAttribute()]
        public long LogSeq
        {
            get { return this.logSeq; }
            set { this.logSeq = value; }
        }
        [XmlAttribute()]
        public string ItemId
        {
            get { return this.itemId; }
            set { this.itemId = value; }
        }
        [XmlAttribute()]
        public string ItemType
        {
            get { return this.itemType; }
            set { this.itemType = value; }
        }
        [XmlAttribute()]
        public string PropertyName
        {
            get { return this.propertyName; }
            set { this.propertyName = value; }
        }
        [XmlAttribute()]
        public string TableName
        {
            get { return this.tableName; }
            set { this.tableName = value; }
        }
        [XmlAttribute()]
        public string DbId
        {
            get { return this.dbId; }
            set { this.dbId = value; }
        }
        [XmlAttribute()]
        public string RowId
        {
            get { return this.rowId; }
            set { this.rowId = value; }
        }
        [XmlAttribute()]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }
        [XmlAttribute()]
        public string Version
        {
            get { return this.version; }
            set { this.version = value; }
        }
        [XmlAttribute()]
        public DateTime LastUpdtDate
        {
            get { return this.lastUpdtDate; }
            set { this.lastUpdtDate = value; }
        }

        #region Constructors

        /// <summary>
        /// Needed by XmlSerializer; leaves every value at its default.
        /// </summary>
        public LogRowsData()
        {
        }

        /// <summary>
        /// Stores the arguments exactly as given, one per field; passing null for a string keeps
        /// that attribute out of the XML.
        /// </summary>
        public LogRowsData(long logSeq, string itemId, string itemType, string propertyName, string tableName, string dbId, string rowId, string action, string version, DateTime lastUpdtDate)
        {
            this.logSeq = logSeq;
            this.itemId = itemId;
            this.itemType = itemType;
            this.propertyName = propertyName;
            this.tableName = tableName;
            this.dbId = dbId;
            this.rowId = rowId;
            this.action = action;
            this.version = version;
            this.lastUpdtDate = lastUpdtDate;
        }
        #endregion
    }
}
