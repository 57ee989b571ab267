/*
 * Holds the settings of one split table entry: a table name, a unique source column name, the id,
 * type and name of a new item, and a list of column names. Each value is exposed through a
 * SetValue-backed property. The column names are also offered through a lazily created binding
 * wrapper built over the same list.
 */
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Navigation
{
    [DataContract]
    [Serializable]
    public class ItemNavSplitTableSpec : NotifyAndErrorsBase
    {
        private string tableName;
        private string uniqueSourceColName;
        private string newItemId;
        private string newItemType;
        private string newItemName;
        private List<string> columnNames;

        [System.Xml.Serialization.XmlIgnore]
        private ObservableCollectionWithListSync<string> columnNamesBindable;

        public ItemNavSplitTableSpec()
        {
        }

        /// <summary>
        /// Stores columnNames by reference, so the caller's list and ColumnNames are the same
        /// object.
        /// </summary>
        public ItemNavSplitTableSpec(string tableName, string uniqueSourceColName, string newItemId, string newItemType, string newItemName, List<string> columnNames)
        {
            this.tableName = tableName;
            this.uniqueSourceColName = uniqueSourceColName;
            this.newItemId = newItemId;
            this.newItemType = newItemType;
            this.newItemName = newItemName;
            this.columnNames = columnNames;
        }
        [DataMember]
        public string TableName { get { return tableName; } set { SetValue(ref tableName, value, "TableName"); } }
        [DataMember]
        public string UniqueSourceColName { get { return uniqueSourceColName; } set { SetValue(ref uniqueSourceColName, value, "UniqueSourceColName"); } }
        [DataMember]
        public string NewItemId { get { return newItemId; } set { SetValue(ref newItemId, value, "NewItemId"); } }
        [DataMember]
        public string NewItemType { get { return newItemType; } set { SetValue(ref newItemType, value, "NewItemType"); } }
        [DataMember]
        public string NewItemName { get { return newItemName; } set { SetValue(ref newItemName, value, "NewItemName"); } }
        [DataMember]
        public List<string> ColumnNames
        {
            get
            {
                return columnNames;
            }
            set { SetValue(ref columnNames, value, "ColumnNames"); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollectionWithListSync<string> ColumnNamesBindable
        {
            get
            {
                // Built on first read over the list held then, and kept. A later ColumnNames
                // assignment leaves it wrapping the old list. Reading it before any list is set
                // passes null to the wrapper's constructor.
                return (columnNamesBindable = columnNamesBindable ?? new  ObservableCollectionWithListSync<string>(columnNames));
            }
        }
    }
}
