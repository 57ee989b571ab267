/*
 * Holds an item's id, type and validity span as XML-attribute properties, and builds an id-keyed
 * SerializableDictionary from a list of such records.
 */
using System;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// The base version of an item.
    /// </summary>
    [Serializable()]
    public class ItemData 
    {
        private string itemId;
        [XmlAttribute()]
        public string ItemId 
        { 
            get{return this.itemId;} 
            set{this.itemId = value;}
        }

        private string itemType;
        [XmlAttribute()]
        public string ItemType 
        { 
            get { return this.itemType; } 
            set { this.itemType = value; }
        }

        /// <summary>
        /// An unset span defaults to ItemDates.Start through ItemDates.End, 1900-01-01 to
        /// 9000-01-01, so a new record covers that whole range.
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

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances.
        /// </summary>
        public ItemData()
		{
		}

        public ItemData(string itemId, string itemType, DateTime startTime, DateTime endTime)
        {
            this.itemId = itemId;
            this.itemType = itemType;
            this.startTime = startTime;
            this.endTime = endTime;
        }

        #endregion

    #region Convert Functions

        /// <summary>
        /// Sizes the dictionary to list.Count up front; a null list throws NullReferenceException
        /// there, and a null element throws it at itemData.ItemId.
        /// </summary>
        static public SerializableDictionary<string, ItemData> ItemIdDict(List<ItemData> list)
        {
            SerializableDictionary<string, ItemData> idDict = new SerializableDictionary<string, ItemData>(list.Count);
            foreach (ItemData itemData in list)
            {
                idDict.Add(itemData.ItemId, itemData);
            }
            return idDict;
        }



    #endregion


    }
}
