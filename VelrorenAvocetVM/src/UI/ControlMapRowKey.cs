/*
 * Pairs a control map id with a row id to key per-row enabled state, with equality that compares
 * both ids. The type also implements the comparer interface itself and compares keys through the
 * same helpers.
 */
using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.UI
{
    class ControlMapRowKey : IEqualityComparer<ControlMapRowKey>, IEquatable<ControlMapRowKey>
    {
        /// <summary>
        /// Only the public constructor sets these ids and nothing changes them, so a key's hash
        /// stays fixed while it sits in a dictionary.
        /// </summary>
        private string _controlMapId, _rowId;

        private ControlMapRowKey() { }

        public ControlMapRowKey(string controlMapId, string rowId)
        {
            _controlMapId = controlMapId;
            _rowId = rowId;
        }

        public string RowId
        {
            get
            {
                return _rowId;
            }
        }

        public string ControlMapId
        {
            get
            {
                return _controlMapId;
            }
        }

        /// <summary>
        /// Orders by control map id, then by row id, using String.Compare. A null key sorts before
        /// a non-null one, and two nulls are equal. Example: ("NAME","1") and ("NAME","2") tie on
        /// the first id and differ on the second. Only a zero result is used, to mean equal.
        /// </summary>
        private int _InternalCompare(ControlMapRowKey lhs, ControlMapRowKey rhs)
        {
            int rc = 0;
            bool lhsIsNull = object.Equals(lhs, null), rhsIsNull = object.Equals(rhs, null);

            if (lhsIsNull && rhsIsNull)
            {
                rc = 0;
            }
            else if (lhsIsNull && !rhsIsNull)
            {
                rc = -1;
            }
            else if (!lhsIsNull && rhsIsNull)
            {
                rc = 1;
            }
            else
            {
                if (rc == 0)
                {
                    rc = String.Compare(lhs._controlMapId, rhs._controlMapId);
                }
                if (rc == 0)
                {
                    rc = String.Compare(lhs._rowId, rhs._rowId);
                }
            }
            return rc;
        }

        /// <summary>
        /// Sums the hash codes of both ids, so both must be non-null for a non-null key. A null key
        /// hashes to 0.
        /// </summary>
        private int _InternalGetHashCode(ControlMapRowKey key)
        {
            int returnVal = 0;
            if (key != null)
            {
                returnVal = key._rowId.GetHashCode() + key._controlMapId.GetHashCode();
            }
            return returnVal;
        }

        public int GetHashCode(object obj)
        {
            return _InternalGetHashCode(obj as ControlMapRowKey);
        }
        #region IEqualityComparer<ControlMapRowKey> Members

        bool IEqualityComparer<ControlMapRowKey>.Equals(ControlMapRowKey x, ControlMapRowKey y)
        {
            return _InternalCompare(x, y) == 0;
        }

        int IEqualityComparer<ControlMapRowKey>.GetHashCode(ControlMapRowKey obj)
        {
            return _InternalGetHashCode(obj);
        }

        #endregion

        #region IEquatable<ControlMapRowKey> Members

        bool IEquatable<ControlMapRowKey>.Equals(ControlMapRowKey other)
        {
            return _InternalCompare(this, other) == 0;
        }

        #endregion
    }
}
