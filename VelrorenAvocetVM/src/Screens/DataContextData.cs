using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using System.Data;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.Screens
{
    /// <summary>
    /// Runtime state for one data key: the items, their merged table and view, validation, and the
    /// screen config.
    /// </summary>
    public class DataContextData
    {
        List<Item> _items = null;
        /// <summary>
        /// Gets or sets the dataKey.  This key identifies the set of transaction items in the Transaction Manager.
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// Gets or sets the DataContext value.
        /// </summary>
        public int DataContext { get; set; }
        /// <summary>
        /// Gets or sets the primary item.  Items[0] is always the primary item.
        /// </summary>
        public Item Item { get; set; }
        /// <summary>
        /// Gets or sets the DataTable, which is the merged representation of the transaction item group.
        /// </summary>
        public DataTable DataTable { get; set; }
        /// <summary>
        /// Gets or sets the view of the DataTable.
        /// </summary>
        public DataView DataTableView { get; set; }
        /// <summary>
        /// Gets or sets the error container associated with this dataKey
        /// </summary>
        public RowErrorDescriptorContainer ErrorContainer { get; set; }
        /// <summary>
        /// Gets or sets the ValidationManager associated with this dataKey
        /// </summary>
        public ValidationManager ValidationManager { get; set; }
        /// <summary>
        /// Gets or sets the DataTableBindingAdapter associated with the container DataTable.
        /// </summary>
        public DataTableBindingAdapter TableBindingAdapter { get; set; }
        /// <summary>
        /// Gets or sets the ScreenConfig XML, which drives the appearance, behavior, and validation rules of this context's displays.
        /// </summary>
        public XElement ScreenConfigXml { get; set; }
        /// <summary>
        /// Gets or sets the default ScreenConfig XML, which is used when this context does not return a ScreenConfig.  This 
        /// is typically used for a context that does not display any values.  When data is being drilled down, a primary item is
        /// available so we can look for the ScreenConfig. However, when the operator is at the top level of a branch, 
        /// it is possible there are no selected items.
        /// </summary>
        public XElement DefaultScreenConfigXml { get; set; }
        /// <summary>
        /// Gets or sets the screen indicated current time from the display.  This only applies to time context screens.
        /// </summary>
        public DateTime CurrentDate { get; set; }

        /// <summary>
        /// Gets or sets the list of items associated with this dataKey.  The collection will belong to a single closure group.  The first
        /// item in the list is the "primary" item.
        /// </summary>
        public List<Item> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                // Setting the list also makes its first element the primary item; an empty list
                // throws here, and a null list leaves Item unchanged.
                this._items = value;

                if (this._items != null)
                {
                    this.Item = this._items.First<Item>();
                }
            }
        }
        public DataContextDef ContextDef { get; set; }
        /// <summary>
        /// Throws when Item is null, for example before Items has ever been set.
        /// </summary>
        public override string ToString()
        {
            return this.Key + "-" + this.Item.ItemId;
        }
        /// <summary>
        /// The column's join def and the item list share positions, so the join def's index in
        /// AllJoinDefs picks the item. If the column is unknown, or the list is null or too short,
        /// the result is null.
        /// </summary>
        public Item GetItemForColumn(string columnName)
        {
            var joinDef = this.ContextDef.GetJoinDefForColumn(columnName);

            if (joinDef == null)
            {
                return null;
            }

            var j = this.ContextDef.AllJoinDefs.IndexOf(joinDef);

            Item item = null;
            if (this.Items != null && j >= 0 && j < this.Items.Count)
            {
                item = this.Items[j];
            }

            return item;
        }

        //JoinDefinitions 
        Dictionary<string, TransactionJoinDefBase> _joinDefLookup = new Dictionary<string, TransactionJoinDefBase>();

        public Dictionary<string, TransactionJoinDefBase> JoinDefLookup
        {
            get
            {
                return this._joinDefLookup;
            }
        }

        public ControlMapManager ControlMapManager { get; set; }

        public LayoutMapManager LayoutMapManager { get; set; }

        /// <summary>
        /// Maps every column of the table to a join def and replaces any earlier map.
        /// </summary>
        public void PopulateJoinDefLookup(DataTable table, List<TransactionJoinDefBase> joinDefs, TransactionJoinDefBase primaryJoinDef)
        {
            this._joinDefLookup.Clear();

            foreach (DataColumn c in table.Columns)
            {
                TransactionJoinDefBase joinDef = null;

                //first look for a match with the column prefixes
                foreach (var j in joinDefs)
                {
                    // The first join def whose non-empty prefix starts the column name wins, so
                    // the list order decides between overlapping prefixes. The match is ordinal
                    // and case-sensitive.
                    if (!string.IsNullOrEmpty(j.Prefix) && c.ColumnName.StartsWith(j.Prefix, StringComparison.Ordinal))
                    {
                        joinDef = j;
                        break;
                    }
                }

                //if a match is not found by prefix, default to the primary
                if (joinDef == null)
                {
                    // Columns with no matching prefix go to the primary; if the primary is null
                    // too, the column is left out of the map.
                    joinDef = primaryJoinDef;
                }

                if (joinDef != null)
                {
                    this._joinDefLookup[c.ColumnName] = joinDef;
                }
            }
        }
    }
}
