using System;

namespace Velroren.AvocetVM.Data.ColRef {

    /// <summary>
    /// Creates a column reference on a column name-index pair. 
    /// </summary>
    public class DbColRef {
        /// <summary>
        /// Defaults mean a reference built through the protected constructor has an empty name and
        /// is invalid until a name and index are given.
        /// </summary>
        private string _columnName = "";
        private int _index = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        protected DbColRef()
        {
        }

        /// <summary>
        /// Constructor which requires a column name.
        /// </summary>
        /// <param name="columnName"></param>
        public DbColRef(string columnName) {
            // The index starts at -1, so the reference is invalid until a table assigns an
            // ordinal.
            _Initialize(columnName, -1);
        }

        /// <summary>
        /// Constructor which requires both a column name and an ordinal.
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="index"></param>
        public DbColRef(string columnName, int index) {
            _Initialize(columnName, index);
        }

        /// <summary>
        /// Constructor which requires a column name, and a table.
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="table"></param>
        public DbColRef(string columnName, System.Data.DataTable table) {
            // If the table is null or lacks the column, the index stays -1 instead of throwing.
            int index = -1;
            if (table != null && table.Columns.Contains(columnName)) {
                index = table.Columns[columnName].Ordinal;
            }
            _Initialize(columnName, index);
        }

        /// <summary>
        /// Constructor which requires a data column.
        /// </summary>
        /// <param name="column"></param>
        public DbColRef(System.Data.DataColumn column)
        {
            if (column == null)
                throw new ArgumentNullException("column");

            _Initialize(column.ColumnName, column.Ordinal);
        }
        
        /// <summary>
        /// An empty integer column reference.
        /// </summary>
        public static DbColRef Empty {
            [System.Diagnostics.DebuggerStepThroughAttribute]
            get {
                // A new instance is returned on each call, so changing its Index never affects
                // other callers.
                return new DbColRef(null,-1);
            }
        }

        private void _Initialize(string columnName, int index) {
            _columnName = columnName;
            _index = index;
        }

        /// <summary>
        /// Implicitly converts an int column reference to an integer.
        /// </summary>
        /// <param name="colRef"></param>
        /// <returns></returns>
        public static implicit operator int(DbColRef colRef) {
            // Returns -1 for an unresolved column; callers indexing a row with it must check
            // IsValid first.
            return colRef._index;
        }

        /// <summary>
        /// Returns the column name of the column reference.
        /// </summary>
        public string ColumnName {
            [System.Diagnostics.DebuggerStepThroughAttribute]
            get {
                return _columnName;
            }
        }

        /// <summary>
        /// Returns or updates that column index of the column reference.
        /// </summary>
        public int Index {
            [System.Diagnostics.DebuggerStepThroughAttribute]
            get {
                return _index;
            }
            [System.Diagnostics.DebuggerStepThroughAttribute]
            set {
                // Set by containers when binding to a table; -1 marks the column as absent.
                _index = value;
            }
        }

        /// <summary>
        /// Handles an equality comparison to an object.
        /// Compares both column name and index to ensure an exact match.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            DbColRef other = obj as DbColRef;
            // The cast forces the overloaded operator, which treats a null argument as unequal.
            if (other == (DbColRef)null) return false;
            return _InnerMatch(this, other);
        }

        /// <summary>
        /// Returns true only if the index is zero or greater.
        /// </summary>
        public bool IsValid {
            [System.Diagnostics.DebuggerStepThroughAttribute]
            get {
                return _index >= 0;
            }
        }

        /// <summary>
        /// Hashes only the name, so references that differ only by index share a hash while Equals
        /// keeps them distinct. Throws if the name is null, as with Empty.
        /// </summary>
        public override int GetHashCode()
        {
            return _columnName.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}[{1}]", _columnName, _index);
        }

        private static bool _InnerMatch(DbColRef a, DbColRef b)
        {
            // Both name and ordinal must match; the same column bound to two tables with different
            // layouts is not equal.
            return a._columnName == b._columnName && a._index == b._index;
        }

        public static bool operator ==(DbColRef a, DbColRef b)
        {
            // The object casts keep this from calling the operator again, which would recurse.
            if ((object)a == (object)b) return true;
            if ((object)a == null || (object)b == null) return false;
            return _InnerMatch(a, b);
        }

        public static bool operator !=(DbColRef a, DbColRef b)
        {
            return !(a == b);
        }
    }
}
