using System;
using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using System.Linq;

namespace Velroren.AvocetVM.UI
{
    /// <summary>
    /// String id used to collect user Item Selections.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ItemSelection
    {
        private string _itemId;
        private string _itemType;
        private string _name;
        private DateTime _startDatetime;
        private DateTime _endDatetime;
        private decimal? _itemOrder;
        private string _product;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelection"/> class.
        /// </summary>
        public ItemSelection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelection"/> class.
        /// </summary>
        /// <param name="itemId">unique id for this denormalized object</param>
        /// <param name="itemType">used to group items on the screen... these would be the four area categories with two more available: events and reports</param>
        /// <param name="name">The name.</param>
        /// <param name="startDatetime">The start datetime.</param>
        /// <param name="endDatetime">The end datetime.</param>
        public ItemSelection(string itemId, string itemType, string name, DateTime startDatetime, DateTime endDatetime, string product = null)
        {
            // Item order is left null here; use the overload taking itemOrder when sorting within
            // a category matters.
            _Initialize(itemId, itemType, name, null, startDatetime, endDatetime, product);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelection"/> class.
        /// </summary>
        /// <param name="itemId">unique id for this denormalized object</param>
        /// <param name="itemType">used to group items on the screen... these would be the four area categories with two more available: events and reports</param>
        /// <param name="name">The name.</param>
        /// <param name="itemOrder">used to determine the order items are sorted in each area category.</param>
        /// <param name="startDatetime">The start datetime.</param>
        /// <param name="endDatetime">The end datetime.</param>
        public ItemSelection(string itemId, string itemType, string name, decimal? itemOrder, DateTime startDatetime, DateTime endDatetime, string product = null)
        {
            _Initialize(itemId, itemType, name, itemOrder, startDatetime, endDatetime, product);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelection"/> class.
        /// </summary>
        /// <param name="other">The other ItemSelection instance.</param>
        public ItemSelection(ItemSelection other)
        {
            // Copies field values; other must not be null or this throws NullReferenceException.
            _Initialize(other.ItemId, other.ItemType, other.Name, other.ItemOrder, other.StartDatetime, other.EndDatetime, other.Product);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelection"/> class.
        /// </summary>
        /// <param name="item">Item object</param>
        /// <param name="nameAsOfDate">Valid datetime as-of date.</param>
        /// <param name="nameIfMissing">Name to use if item doesn't have a name as-of nameAsOfDate</param>
        public ItemSelection(Item item, DateTime nameAsOfDate, string nameIfMissing)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // The name is looked up as of the given date, falling back to nameIfMissing when the
            // item has no name then.
            var name = item.GetNameSafe(nameAsOfDate, nameIfMissing);
            // Product and item order are not carried over from the item and stay null.
            _Initialize(item.ItemId, item.ItemType, name, null, item.Start, item.End, null);
        }

        private void _Initialize(string itemId, string itemType, string name, decimal? itemOrder, DateTime startDatetime, DateTime endDatetime, string product = null )
        {
            _itemId = itemId;
            _itemType = itemType;
            _name = name;
            _itemOrder = itemOrder;
            _startDatetime = startDatetime;
            _endDatetime = endDatetime;
            _product = product;
        }

        public static ItemSelection CreateSystemItemSelection()
        {
            // Marker selection spanning the full ItemDates range, with type and name both
            // "SYSTEM".
            return new ItemSelection("SystemIdBlobKey.............FILL", "SYSTEM", "SYSTEM", null, ItemDates.Start, ItemDates.End, null);
                
        }

        #region properties

        /// <summary>
        /// Gets or sets the ItemId, supports databinding.
        /// </summary>
        /// <value>The ItemId.</value>
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public string ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        /// <summary>
        /// Gets or sets the type of the item, supports databinding.
        /// </summary>
        /// <value>The type of the item.</value>
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public string ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        /// <summary>
        /// Gets or sets the item order.
        /// </summary>
        /// <value>The item order.</value>
        [System.Xml.Serialization.XmlElement()]
        [SQLite.Ignore()]
        public decimal? ItemOrder
        {
            get { return _itemOrder; }
            set { _itemOrder = value; }
        }

        /// <summary>
        /// Gets or sets the item display name, supports databinding.
        /// </summary>
        /// <value>The name.</value>
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets a DateBound object using private field values: _startDatetime and _endDatetime.
        /// </summary>
        /// <value>The DateBound object.</value>
        [System.Xml.Serialization.XmlIgnore()]
        [SQLite.Ignore()]
        public DateBound DateBound
        {
            get { return new DateBound(_startDatetime, _endDatetime); }
        }

        /// <summary>
        /// Gets or sets the datetime this name object is effective.
        /// </summary>
        /// <value>The start datetime.</value>
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public DateTime StartDatetime
        {
            get { return _startDatetime; }
            set { _startDatetime = value; }
        }

        /// <summary>
        /// Gets or sets the datetime this name object is no longer effective
        /// </summary>
        /// <value>The end datetime.</value>
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public DateTime EndDatetime
        {
            get { return _endDatetime; }
            set { _endDatetime = value; }
        }

        /// <summary>
        /// Gets or sets the Product association.
        /// </summary>
        /// <value>The product.</value>
        [System.Xml.Serialization.XmlAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public string Product
        {
            get { return _product; }
            set { _product = value; }
        }

        #endregion properties

        #region Helper functions

        /// <summary>
        /// Parses a List
        /// </summary>
        /// <param name="isa">The list of ItemSelections.</param>
        /// <returns>string array</returns>
        public static string[] GetItemIds(List<ItemSelection> isa)
        {
            // isa must not be null; unlike GetItemIdList, this throws for a null list. An empty
            // list gives an empty array.
            string[] arr = new string[isa.Count];
            for (int i = 0; i < isa.Count; i++)
                arr[i] = isa[i].ItemId;
            return arr;
        }

        /// <summary>
        /// Parses an ICollection of ItemSelection objects and produces a Generic List of strings representing the ItemIds.
        /// </summary>
        /// <param name="selections">The selections.</param>
        /// <returns>Generic List of ItemIds.</returns>
        public static List<string> GetItemIdList(ICollection<ItemSelection> selections)
        {
            // A null collection yields an empty list rather than null.
            List<string> idList = new List<string>();
            if (selections != null)
                foreach (var i in selections)
                    idList.Add(i.ItemId);
            return idList;
        }

        /// <summary>
        /// Parses an ICollection containing instances of AVM Items and produces a Generic List containing ItemSelection objects.
        /// </summary>
        /// <param name="items">ICollection of items.</param>
        /// <returns>Generic List of ItemSelections</returns>
        public static List<ItemSelection> GetItemSelectionList(ICollection<Item> items)
        {
            List<ItemSelection> selections = new List<ItemSelection>();
            if (items != null)
                foreach (var item in items)
                {
                    // Names are taken as of one millisecond before each item's End, the last
                    // instant inside its range; a missing name becomes an empty string.
                    selections.Add(new ItemSelection(item, item.End.AddMilliseconds(-1), ""));
                }
            return selections;
        }

        /// <summary>
        /// Compares the by name.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public static int CompareByName(ItemSelection x, ItemSelection y)
        {
            int retVal = 0;
            // Reference equality, so two null arguments or the same instance compare as 0; null
            // sorts before any non-null selection.
            if (x != y)
            {
                if (x == null)
                    retVal = -1;
                else if (y == null)
                    retVal = 1;
                else
                    retVal = string.Compare(x.Name, y.Name);
            }
            return retVal;
        }

        #endregion Helper functions
    }

    public static class ItemSelectionExtensions
    {
        public static string FirstItemId(this List<ItemSelection> selections)
        {
            string itemId = null;
            // Returns null for an empty list; a null list throws because FirstOrDefault is called
            // on it.
            ItemSelection isel = selections.FirstOrDefault();
            if(isel != null)
            {
                itemId = isel.ItemId;
            }
            return itemId;
        }
    }
}
