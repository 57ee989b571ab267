/*
 * Describes one data context and the join definitions that make up its rows. Assigning
 * PrimaryJoinDef or OtherJoinDefs calls _SetJoinDefs, which rebuilds per-join arrays and a
 * column-to-join map from AllJoinDefs. In that list the primary always sits at index 0, and
 * indexes in the arrays and the map match positions in the list. GetJoinDefForColumn reads that
 * map to resolve a column back to its join. The rebuild reads TransactionType from every entry, so
 * the primary has to be set before OtherJoinDefs is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens
{
    public class DataContextDef
    {
        ItemDef[] _joinTransactionDefs;
        string[] _rowStatusColumnNames;
        string[] _updateSourceColumnNames;
        /// <summary>
        /// Maps each generated column name to its join's position in AllJoinDefs. When two joins
        /// produce the same column name, the later join's index wins.
        /// </summary>
        Dictionary<string, int> _columnToIndexLookup = new Dictionary<string, int>();
        string _changeInterval;
        PrimaryJoinDef _primaryJoinDef;
        List<TransactionJoinDefBase> _otherJoinDefs = new List<TransactionJoinDefBase>();

        /// <summary>
        /// Returns null for a null or unknown column. ElementAtOrDefault also yields null if a
        /// stored index is beyond the current list.
        /// </summary>
        internal TransactionJoinDefBase GetJoinDefForColumn(string columnName)
        {
            //look up join def for a given column
            int j = -1;
            // A failed TryGetValue sets j to 0, which would wrongly select the primary, so it is
            // reset to -1.
            if (columnName != null && !this._columnToIndexLookup.TryGetValue(columnName, out j))
                j = -1;

            if (j == -1)
                return null;

            return this.AllJoinDefs.ElementAtOrDefault(j);
        }

        public int DataContext { get; set; }
        public string Key { get; set; }
        public string ItemType { get; set; }
        /// <summary>
        /// Null while no primary join has been assigned.
        /// </summary>
        public string TransactionType { get { return this._primaryJoinDef == null ? null : this._primaryJoinDef.TransactionType; } }
        public string ScreenConfigId { get; set; }

        /// <summary>
        /// one or more screens must specify this to indicate that the transactions can be read/written from the non-Failover Database.
        /// </summary>
        public bool ReadWriteData { get; set; }

        /// <summary>
        /// indicates that no items are present and a default item should be created.
        /// </summary>
        public bool AutoCreateRecord { get; set; }

        public AutoCreateSourceType SourceType { get; set; }

        //propert can be built from primaryJoinDef.
        public string DateTimeColumnName { get; set; }

        //property can be built from primaryJoinDef.
        public string RowIdColumnName { get; set; }

        //property can be built from primaryJoinDef.
        public string PeriodColumnName { get; set; }

        public int? ParentDataContext { get; set; }

        public PrimaryJoinDef PrimaryJoinDef
        {
            get { return this._primaryJoinDef; }
            set
            {
                // A null assignment is ignored, so the previous primary and all derived lookups
                // stay as they were.
                if (value != null)
                {
                    this._primaryJoinDef = value;
                    this._SetJoinDefs(this.AllJoinDefs);
                }
            }
        }

        public List<TransactionJoinDefBase> OtherJoinDefs
        {
            get { return this._otherJoinDefs; }
            set
            {
                // Null is accepted. AllJoinDefs then contains only the primary.
                this._otherJoinDefs = value;
                this._SetJoinDefs(this.AllJoinDefs);
            }
        }
        /// <summary>
        /// Builds a new list on every call, with the primary first and the others after it in their
        /// order. Changing the returned list does not affect this object.
        /// </summary>
        public List<TransactionJoinDefBase> AllJoinDefs
        {
            get
            {
                if(this.OtherJoinDefs != null)
                    return (new PrimaryJoinDef[] { this.PrimaryJoinDef }).Concat(this.OtherJoinDefs).ToList();
                return new List<TransactionJoinDefBase>() { this.PrimaryJoinDef };
            }
        }

        public bool UseChildChangeInterval { get; set; }
        public List<string>Dependents { get; set; }

        public string[] UpdateSourceColumnNames
        {
            get
            {
                return this._updateSourceColumnNames;
            }
        }

        public string ChangeInterval
        {
            get { return this._changeInterval; }
        }

        public string[] RowStatusColumnNames
        {
            get
            {
                return this._rowStatusColumnNames;
            }
        }

        public ItemDef[] JoinTransactionDefs
        {
            get
            {
                return this._joinTransactionDefs;
            }
        }

        public bool AutoLayout { get; set; }
        
        public bool GetData { get; set; }

        public List<LaunchButton> LaunchButtons { get; set; }

        public override string ToString()
        {
            return this.Key;
        }

        private void _SetJoinDefs(List<TransactionJoinDefBase> joinDefs)
        {
            // All three arrays are sized to the join count, and slot i belongs to the join at
            // position i.
            this._joinTransactionDefs = new ItemDef[joinDefs.Count];
            this._columnToIndexLookup.Clear();
            this._rowStatusColumnNames = new string[joinDefs.Count];
            this._updateSourceColumnNames = new string[joinDefs.Count];

            for (int i = 0; i < joinDefs.Count; i++)
            {
                var joinDef = joinDefs[i];
                // Each join's ItemDef and property definitions are looked up by its
                // TransactionType, so a join with a null TransactionType cannot be processed.
                this.JoinTransactionDefs[i] = ItemTypeDefCache.GetItemDef(joinDef.TransactionType);

                var propertyDefs = ItemTypeDefCache.GetPropertyDefs(joinDef.TransactionType).Values;

                foreach (var p in propertyDefs)
                {
                    var columnName = joinDef.GetColumnName(p.Name);
                    // Every property of the join's transaction type is registered under the column
                    // name the join generates for it, for example with its prefix.
                    this._columnToIndexLookup[columnName] = i;
                }

                this.RowStatusColumnNames[i] = joinDef.GetColumnName("ROW_STATUS");
                this.UpdateSourceColumnNames[i] = joinDef.GetColumnName("UPDATE_SOURCE");
            }

            // Only index 0 acts, so ChangeInterval always comes from the primary join's ItemDef.
            for (int i = 0; i < this.JoinTransactionDefs.Length; i++)
            {
                if (i == 0)
                {
                    this._changeInterval = this.JoinTransactionDefs[i].ChangeInterval;
                }
            }

            // These checks run after the arrays and map are rebuilt, so on an exception the
            // lookups already reflect the rejected list.
            if (!joinDefs.Any())
            {
                throw new ConfigurationException(string.Format("No JoinDefs specified. The first joinDef must be a Primary."));
            }

            // The comparison is ordinal and case-sensitive, so only the exact text "Primary"
            // passes.
            if (joinDefs[0].JoinType != "Primary")
            {
                throw new ConfigurationException(string.Format("The first joinDef must be a Primary.  JoinType={0}.", joinDefs[0].JoinType));
            }

            // These fixed names overwrite any values assigned earlier through the public setters.
            this.PeriodColumnName = "PERIOD";
            this.RowIdColumnName = "ROW_ID";
            this.DateTimeColumnName = "START_DATETIME";
        }
    }
}
