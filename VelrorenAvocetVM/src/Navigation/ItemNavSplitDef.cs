/*
 * Groups a list of split table specs under one table name. The list is exposed both as a plain
 * serialized list and as a lazily created ObservableCollectionWithListSync wrapper for binding.
 * The constructor stores the caller's list by reference.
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
    public class ItemNavSplitDef : NotifyAndErrorsBase
    {
        private string tableName;
        private List<ItemNavSplitTableSpec> itemNavSplitTableSpecs;
        
        [System.Xml.Serialization.XmlIgnore]
        private ObservableCollectionWithListSync<ItemNavSplitTableSpec> itemNavSplitTableSpecsBindable;
        
        public ItemNavSplitDef()
        {
        }

        public ItemNavSplitDef(string tableName, List<ItemNavSplitTableSpec> itemNavSplitTableSpecs)
        {
            this.tableName = tableName;
            this.itemNavSplitTableSpecs = itemNavSplitTableSpecs;
        }

        [DataMember]
        public string TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                SetValue(ref tableName, value, "TableName");
            }
        }

        /// <summary>
        /// This is the list the Bindable wrapper reads when first created, so set it before that
        /// read.
        /// </summary>
        [DataMember]
        public List<ItemNavSplitTableSpec> ItemNavSplitTableSpecs
        {
            get { return itemNavSplitTableSpecs; }
            set { SetValue(ref itemNavSplitTableSpecs, value, "ItemNavSplitTableSpecs"); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollectionWithListSync<ItemNavSplitTableSpec> ItemNavSplitTableSpecsBindable
        {
            get
            {
                // Created once, on first read, over the list held at that moment. Assigning
                // ItemNavSplitTableSpecs afterwards does not replace this wrapper, so it keeps the
                // earlier list.
                return (itemNavSplitTableSpecsBindable = itemNavSplitTableSpecsBindable ?? new ObservableCollectionWithListSync<ItemNavSplitTableSpec>(itemNavSplitTableSpecs));
            }
        }
    }
}
