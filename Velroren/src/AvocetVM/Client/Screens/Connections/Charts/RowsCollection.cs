/*
 * Holds chart rows sorted by date together with a parallel list of their timestamps, kept index
 * for index, so that date lookups can use binary search. Each bulk operation (construction,
 * trimming either end, merging) turns change notifications off while it edits. It then raises a
 * single Reset if anything changed, rather than one event per row.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

#endregion

namespace Velroren.AvocetVM.Client.Screens.Connections.Charts
{
    public class RowsCollection : ObservableCollection<GridRowViewModel>
    {
        /// <summary>
        /// Parallel to the collection: _timeStamps[i] is the date of this[i], in ascending order.
        /// </summary>
        private List<DateTime> _timeStamps;
        /// <summary>
        /// While this is false, OnCollectionChanged swallows events.
        /// </summary>
        private bool _reportCollectionChangedEvents;

        /// <summary>
        /// Sorts the caller's list in place by date before copying it in. Raises Reset only when
        /// the list is non-empty.
        /// </summary>
        internal RowsCollection(List<GridRowViewModel> rowsList)
        {
            _reportCollectionChangedEvents = false;
            try
            {
                rowsList.Sort((x, y) => x.Date.CompareTo(y.Date));
                this.AddRange(rowsList);
                _timeStamps = rowsList.Select(vm => vm.Date).ToList();
            }
            finally
            {
                _reportCollectionChangedEvents = true;
                if (rowsList.Count > 0)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        /// <summary>
        /// The last timestamp is the latest because the list is sorted. An empty collection reports
        /// one day before now.
        /// </summary>
        internal DateTime MaxDate
        {
            get
            {
                if (_timeStamps.Count > 0)
                {
                    return _timeStamps[_timeStamps.Count - 1];
                }
                else
                {
                    return DateTime.Now.AddDays(-1);
                }
            }
        }

        /// <summary>
        /// An empty collection reports one day after now, so MinDate is later than MaxDate when
        /// there are no rows.
        /// </summary>
        internal DateTime MinDate
        {
            get
            {
                if (_timeStamps.Count > 0)
                {
                    return _timeStamps[0];
                }
                else
                {
                    return DateTime.Now.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Removes rows dated before newStart from the front and stops at the first row at or after
        /// it. For example, dates 1, 2, 3 with newStart 2 remove only 1. The return inside try
        /// still runs finally, so Reset is raised when rows were removed.
        /// </summary>
        internal void SetStart (DateTime newStart)
        {
            _reportCollectionChangedEvents = false;
            bool modified = false;
            try
            {
                while (this.Count > 0)
                {
                    if (_timeStamps[0] < newStart)
                    {
                        modified = true;
                        _timeStamps.RemoveAt(0);
                        this.RemoveItem(0);
                    }
                    else
                        return;
                }
            }
            finally
            {
                _reportCollectionChangedEvents = true;
                if (modified)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        /// <summary>
        /// Suppresses every event raised while a bulk operation is running, including those from
        /// RemoveItem and InsertItem.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_reportCollectionChangedEvents)
                return;
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Removes rows dated after newEnd from the back and stops at the first row that is not
        /// later than newEnd.
        /// </summary>
        internal void SetEnd (DateTime newEnd)
        {
            _reportCollectionChangedEvents = false;
            bool modified = false;
            try
            {
                for (int i = this.Count - 1; i >= 0; --i)
                {
                    if (_timeStamps[i] > newEnd)
                    {
                        modified = true;
                        _timeStamps.RemoveAt(i);
                        this.RemoveItem(i);
                    }
                    else
                        return;
                }
            }
            finally
            {
                _reportCollectionChangedEvents = true;
                if (modified)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        /// <summary>
        /// For each incoming row, BinarySearch looks up its date. A miss returns the bitwise
        /// complement of the insert point, so ~index keeps the order. A hit overwrites Value1 on
        /// the existing row and keeps the original row object. For example, timestamps [t1, t3] and
        /// an incoming t2 give ~1, so the row is inserted at 1. Only insertions trigger Reset here.
        /// </summary>
        internal void AddArray(List<GridRowViewModel> rowsList)
        {
            _reportCollectionChangedEvents = false;
            bool modified = false;
            try
            {
                foreach (var rowModel in rowsList)
                {
                    var index = _timeStamps.BinarySearch(rowModel.Date);
                    if (index < 0)
                    {
                        modified = true;
                        index = ~index;
                        // An insert point equal to Count appends the row at the end of both lists.
                        if (index < this.Count)
                        {
                            this.InsertItem(index, rowModel);
                            _timeStamps.Insert(index, rowModel.Date);
                        }
                        else
                        {
                            this.Add(rowModel);
                            _timeStamps.Add(rowModel.Date);
                        }
                    }
                    else
                    {
                        this[index].Value1 = rowModel.Value1;
                    }
                }
            }
            finally
            {
                _reportCollectionChangedEvents = true;
                if (modified)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }
    }
}
