using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;
using System.Data;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// Holds one reference per column name, keyed by the full, prefixed name.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{this}", Type = "DbColRefContainer")]
    public class DbColRefContainer
    {

        protected Dictionary<string, DbColRef> collColRef;
        
        /// <summary>
        /// Used to initialize the column references.
        /// </summary>
        /// <param name="table">The data table used to associated/update the indexes with the correct column names.</param>
        /// <param name="isQualified">True to indicate if the table columns are qualified by a prefix or qualifier.</param>
        /// <param name="qualifier">The qualifier.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="typeName">The type name.</param>
        public virtual void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
        { }

        /// <summary>
        /// The only constructor
        /// </summary>
        public DbColRefContainer()
        { }

        protected void _PreConstruct()
        {
            // Must run before any _AddColumnToHash call; calling it again discards every reference
            // already added.
            collColRef = new Dictionary<String, DbColRef>();
        }

        /// <summary>
        /// Updates the column name indexes within the column references.
        /// </summary>
        /// <param name="dt"></param>
        protected void _SetColumnReferences(DataTable dt)
        {
            if (collColRef != null)
            {
                foreach (DbColRef r in collColRef.Values)
                {
                    // Each index is set from the given table alone, so binding to a second table
                    // replaces, not merges, the earlier ordinals.
                    if (dt.Columns.Contains(r.ColumnName))
                        r.Index = dt.Columns[r.ColumnName].Ordinal;
                    else
                        r.Index = -1;
                }
            }
        }

        /// <summary>
        /// Gets a collection of the column references exposed by this container.
        /// </summary>
        /// <returns></returns>
        public ICollection<DbColRef> GetColumnReferences()
        {
            // Throws if the container was never initialized, since the dictionary is still null.
            return collColRef.Values;
        }

        /// <summary>
        /// Gets a column reference via its column name.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public DbColRef GetColumnReference(string columnName)
        {
            DbColRef colRef=null;
            // Returns null instead of throwing for an unknown name; the key includes any prefix or
            // qualifier.
            if (!collColRef.TryGetValue(columnName, out colRef)) colRef = null;
            return colRef;
        }

        protected void _AddColumnToHash(DbColRef colRef)
        {
            // Duplicate names would make name lookup ambiguous, so a second add of the same name
            // throws.
            if (collColRef.ContainsKey(colRef.ColumnName))
            {
                throw new Exception(String.Format("The column {0} already exists in this DbColRefContainer.", colRef.ColumnName));
            }
            else
            {
                collColRef.Add(colRef.ColumnName, colRef);
            }
        }

        /// <summary>
        /// Sets the index values in this object's internal cache of column references to -1, 
        /// use this method when the columns and the order of the column data are invalid for this implementation.
        /// </summary>
        public void ClearColumnReferences() {
            foreach (DbColRef r in collColRef.Values) r.Index = -1;
        }

        public void SetColumnReferences(DataRow row) {
            // Uses the row's owning table, so every row of that table shares the same ordinals.
            _SetColumnReferences(row.Table);
        }

        public void SetColumnReferences(DataTable dt) {
            _SetColumnReferences(dt);
        }

        /// <summary>
        /// Retrieves the column name/ordinal pair that references each other between the data table columns and the current object.
        /// </summary>
        /// <param name="source">The data table to scan.</param>
        /// <param name="target">The import object wrapping a data table.</param>
        /// <returns>An array of Pairs of int's.</returns>
        public static Pair<int, int>[] GetOrdinalMaps(DbColRefContainer source, DbColRefContainer target)
        {
            // Only columns that resolve on both sides are paired, as (source ordinal, target
            // ordinal). Example: source COMMENT at 3 and target COMMENT at 7 give (3, 7); a column
            // missing on either side is skipped.
            List<Pair<int, int>> ordmap = new List<Pair<int, int>>();
            if (source != null && target != null)
            {
                foreach (DbColRef srcColRef in source.collColRef.Values)
                {
                    DbColRef targetColRef;
                    if (srcColRef.IsValid && target.collColRef.TryGetValue(srcColRef.ColumnName, out targetColRef) && targetColRef.IsValid)
                    {
                        ordmap.Add(new Pair<int, int>(srcColRef.Index, targetColRef.Index));
                    }
                }
            }
            return ordmap.ToArray();
        }
    }
}
