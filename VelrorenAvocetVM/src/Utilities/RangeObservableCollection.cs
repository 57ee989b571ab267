/*
 * Observable collection that can hold back its CollectionChanged events during bulk changes and
 * then announce them all with one Reset event. While SuppressNotification is true, the overridden
 * OnCollectionChanged drops events rather than queuing them, so listeners must re-read the whole
 * collection after the Reset. BeginEdit and EndEdit, or AddRange on its own, switch suppression on
 * and off around a batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Velroren.AvocetVM.Utilities
{
    public class RangeObservableCollection<T> : ObservableCollection<T>,
        IObservableCollection
    {
        private bool _suppressNotification = false;

        public RangeObservableCollection() : base() { }

        #region IObservableCollection Members

        /// <summary>
        /// Clearing the flag raises a Reset at once, even if nothing changed while it was set. The
        /// flag only gates collection-changed events, so property-change events from the base class
        /// still fire for each Add.
        /// </summary>
        public bool SuppressNotification
        {
            get { return this._suppressNotification; }
            set
            {
                _suppressNotification = value;
                if (!value)
                {
                    this.OnCollectionChanged(new
                        NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        public void Reset()
        {
            // Calls the base method directly, so this Reset reaches listeners even while
            // notifications are suppressed.
            base.OnCollectionChanged(new
                        NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void BeginEdit()
        {
            // There is no nesting count; a single EndEdit or false assignment resumes events even
            // after several BeginEdit calls.
            this.SuppressNotification = true;
        }

        public void EndEdit()
        {
            this.SuppressNotification = false;
            this.OnCollectionChanged(new
                   NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion

        public RangeObservableCollection(IEnumerable<T> collection) : base(collection) { }

        /// <summary>
        /// Events raised while suppressed are discarded, not queued for later.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!this.SuppressNotification)
                base.OnCollectionChanged(e);
        }

        /// <summary>
        /// A null argument throws before suppression starts, so the collection and its notification
        /// state are left as they were.
        /// </summary>
        public void AddRange(ICollection<T> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            this.SuppressNotification = true;

            foreach (T item in items)
            {
                Add(item);
            }
            this.SuppressNotification = false;
            this.OnCollectionChanged(new
                        NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

}
