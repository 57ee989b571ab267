/*
 * Supplies value equality for ControlMapRowKey as the comparer of the manager's enabled-state
 * dictionary, reading both ids through the public properties. Two keys are equal when
 * String.Compare finds both their control map ids and their row ids equal; null keys equal only
 * each other.
 */
using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.UI
{
    class ControlMapRowKeyComparer : IEqualityComparer<ControlMapRowKey>
    {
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

        /// <summary>
        /// Adds the two id hashes, so both ids must be non-null. A null key hashes to 0.
        /// </summary>
        private int _InternalGetHashCode(ControlMapRowKey key)
        {
            int returnVal = 0;
            if (key != null)
            {
                returnVal = key.RowId.GetHashCode() + key.ControlMapId.GetHashCode();
            }
            return returnVal;
        }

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
                    rc = String.Compare(lhs.ControlMapId, rhs.ControlMapId);
                }
                if (rc == 0)
                {
                    rc = String.Compare(lhs.RowId, rhs.RowId);
                }
            }
            return rc;
        }
    }
}
