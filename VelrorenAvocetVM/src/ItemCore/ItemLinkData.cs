/*
 * Carries one link between two items as XML-attribute strings and dates: the link's own id and
 * type, the from and to ends, an optional collection end, and a validity span. Nothing here checks
 * that the ids or types exist.
 */
using System;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// A basic relationship between two item, treats item type 
    /// strings as passive identifiers (recieves them but does not 
    /// verify them).
    /// </summary>     
    [Serializable()]
    public class ItemLinkData
    {
        /// <summary>
        /// Every string field starts as "" rather than null, so an unset value is still written as
        /// an empty attribute, since XmlSerializer writes no attribute for a null string.
        /// </summary>
        private string linkId = "";
        [XmlAttribute()]
        public string LinkId
        {
            get { return this.linkId; }
            set { this.linkId = value; }
        }

        private string linkType = "";
        [XmlAttribute()]
        public string LinkType
        {
            get { return this.linkType; }
            set { this.linkType = value; }
        }

        /// <summary>
        /// As in ItemData, an unset span runs from 1900-01-01 to 9000-01-01.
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

        private string fromId = "";
        [XmlAttribute()]
        public string FromId
        {
            get { return this.fromId; }
            set { this.fromId = value; }
        }

        private string fromType = "";
        [XmlAttribute()]
        public string FromType
        {
            get { return this.fromType; }
            set { this.fromType = value; }
        }

        private string toId = "";
        [XmlAttribute()]
        public string ToId
        {
            get { return this.toId; }
            set { this.toId = value; }
        }

        private string toType = "";
        [XmlAttribute()]
        public string ToType
        {
            get { return this.toType; }
            set { this.toType = value; }
        }

        /// <summary>
        /// The collection end stays "" when a link has none; ItemLinkDataFull fills it only when
        /// the source link's CollectionId is non-empty.
        /// </summary>
        private string collectionId = "";
        [XmlAttribute()]
        public string CollectionId
        {
            get { return this.collectionId; }
            set { this.collectionId = value; }
        }

        private string collectionType = "";
        [XmlAttribute()]
        public string CollectionType
        {
            get { return this.collectionType; }
            set { this.collectionType = value; }
        }

        #region Constructors

        /// <summary>
        /// Needed by XmlSerializer; it leaves every field at its initializer.
        /// </summary>
        public ItemLinkData()
		{
		}
        
        #endregion
    }
}
