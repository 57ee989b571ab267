/*
 * Extends the column reference with an optional item property definition. Only the four-argument
 * constructor looks that definition up, and every other constructor leaves PropertyDef null.
 */
using System;
using System.Data;
using System.Diagnostics;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Data.ColRef {
    public class DbColRefDomain : DbColRef {
        Velroren.AvocetVM.ItemCore.ItemPropertyDef _itemPropertyDef;

        private DbColRefDomain(){}

        public DbColRefDomain(string columnName) : base(columnName){
        }
        public DbColRefDomain(string columnName, int index) : base(columnName, index){
        }
        public DbColRefDomain(string columnName, DataTable table) : base(columnName, table) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="column"></param>
        public DbColRefDomain(System.Data.DataColumn column) : base(column) { }

        /// <summary>
        /// The column name is prefix plus base name, but the lookup uses the base name alone. For
        /// example, prefix "W_" and "PRESS" give the column "W_PRESS" and look up "PRESS" under
        /// itemType.
        /// </summary>
        public DbColRefDomain(string itemType, string prefix, string baseColumnName, int index)
            : base(prefix + baseColumnName, index)
        {
            // A missing item or property definition is swallowed, so the reference is still built
            // with a null PropertyDef. Other exceptions propagate.
            try
            {
                _itemPropertyDef = ItemTypeDefCache.GetPropertyDef(itemType, baseColumnName);
            }
            catch (ItemDefMissingException)
            {
            }
            catch (ItemPropertyDefMissingException)
            {
            }
        }

        public static DbColRefDomain Empty {
            [System.Diagnostics.DebuggerStepThroughAttribute]
            get { 
                return new DbColRefDomain(null, -1);
            }
        }

        public Velroren.AvocetVM.ItemCore.ItemPropertyDef PropertyDef {
            get {
                return _itemPropertyDef;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}[{1}]", base.ColumnName, base.Index);
        }
    }
}
