/*
 * Collects pending validation changes: rows to add, rows to update, and unique ids to remove, each
 * exposed through a read-only wrapper. The append methods skip null rows and null or empty ids but
 * keep duplicates, and Clear empties all three lists.
 */
namespace Velroren.AvocetVM.Validation
{
    using System.Collections.Generic;
    using System.Data;

    using Velroren.AvocetVM.Utilities;

    public class ValidationManagerChanges
    {
        private List<DataRow> _toAdd = new List<DataRow>();

        private List<DataRow> _toUpdate = new List<DataRow>();

        private List<string> _toRemove = new List<string>();

        public ValidationManagerChanges()
        {
        }

        /// <summary>
        /// Copies the contents of other's three lists, so other must not be null; the DataRow
        /// objects are shared with other, not cloned.
        /// </summary>
        public ValidationManagerChanges(ValidationManagerChanges other)
        {
            this._toAdd.AddRange(other._toAdd);
            this._toUpdate.AddRange(other._toUpdate);
            this._toRemove.AddRange(other._toRemove);
        }

        public ReadOnlyCollectionWrapper<DataRow> ToAdd
        {
            get { return new ReadOnlyCollectionWrapper<DataRow>(this._toAdd); }
        }

        public ReadOnlyCollectionWrapper<DataRow> ToUpdate
        {
            get { return new ReadOnlyCollectionWrapper<DataRow>(this._toUpdate); }
        }

        public ReadOnlyCollectionWrapper<string> ToRemove
        {
            get { return new ReadOnlyCollectionWrapper<string>(this._toRemove); }
        }

        public void Clear()
        {
            this._toAdd.Clear();
            this._toUpdate.Clear();
            this._toRemove.Clear();
        }

        public void AppendAdd(DataRow row)
        {
            if (null != row)
            {
                this._toAdd.Add(row);
            }
        }

        public void AppendUpdate(DataRow row)
        {
            if (null != row)
            {
                this._toUpdate.Add(row);
            }
        }

        /// <summary>
        /// Ids are kept in append order and may repeat.
        /// </summary>
        public void AppendRemove(string validationUniqueId)
        {
            if (false == string.IsNullOrEmpty(validationUniqueId))
            {
                this._toRemove.Add(validationUniqueId);
            }
        }
    }
}
