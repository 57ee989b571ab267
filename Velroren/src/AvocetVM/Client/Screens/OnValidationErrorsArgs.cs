/*
 * Event arguments for the steps before and after validation errors are shown, each in a row form
 * (DataRow) and a table form (DataTable), and each carrying an integer data context. The two
 * "before" types receive the current error descriptors, which they expose only through a
 * ReadOnlyCollectionWrapper. They also keep a separate, writable list of additional descriptors
 * that handlers can replace or append to. The two "after" types carry only the row or table and
 * the context. The row and table variants of each pair have the same shape and differ only in the
 * object they carry.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Client.Screens
{
    #region BeforeShowRowValidationErrorsArgs

    public class BeforeShowRowValidationErrorsArgs : EventArgs
    {
        private DataRow _row;
        /// <summary>
        /// Current descriptors are exposed only through the read-only wrapper, so handlers add
        /// errors through the additional list instead of changing the set they were given.
        /// </summary>
        private ReadOnlyCollectionWrapper<RowErrorDescriptor> _currentDescriptors;
        private int _dataContext;
        /// <summary>
        /// Kept as a concrete List so that AddRange is available to AppendAdditionalDescriptors;
        /// the property exposes it only as an ICollection.
        /// </summary>
        private List<RowErrorDescriptor> _additionalDescriptors;

        private BeforeShowRowValidationErrorsArgs()
        {
        }

        public BeforeShowRowValidationErrorsArgs(DataRow row, int dataContext, ICollection<RowErrorDescriptor> currentDescriptors)
        {
            _row = row;
            _dataContext = dataContext;
            // The wrapper is built around the collection the caller passed in; it is not copied
            // into a new list here.
            _currentDescriptors = new ReadOnlyCollectionWrapper<RowErrorDescriptor>(currentDescriptors);
            _additionalDescriptors = new List<RowErrorDescriptor>();
        }

        public DataRow Row
        {
            get
            {
                return _row;
            }
        }

        public ReadOnlyCollectionWrapper<RowErrorDescriptor> CurrentDescriptors
        {
            get
            {
                return _currentDescriptors;
            }
        }

        public int DataContext
        {
            get
            {
                return _dataContext;
            }
        }

        public ICollection<RowErrorDescriptor> AdditionalDescriptors
        {
            get
            {
                return _additionalDescriptors;
            }
            set
            {
                if (value != null)
                {
                    // The setter copies the items into a new list. Example: assigning a two-item
                    // collection and then calling AppendAdditionalDescriptor leaves three items in
                    // this list, while the caller's collection still holds two. Assigning null
                    // resets the list to empty.
                    _additionalDescriptors = new List<RowErrorDescriptor>(value);
                }
                else
                {
                    _additionalDescriptors = new List<RowErrorDescriptor>();
                }
            }
        }

        public void AppendAdditionalDescriptor(RowErrorDescriptor descriptor)
        {
            if (descriptor != null)
            {
                // The list is null only on an instance made through the private parameterless
                // constructor; creating it here keeps the append from throwing.
                if (_additionalDescriptors == null)
                {
                    _additionalDescriptors = new List<RowErrorDescriptor>();
                }
                _additionalDescriptors.Add(descriptor);
            }
        }

        /// <summary>
        /// A null sequence is ignored. Null elements inside a non-null sequence are added as they
        /// are, unlike the single-item overload, which skips a null descriptor.
        /// </summary>
        public void AppendAdditionalDescriptors(IEnumerable<RowErrorDescriptor> descriptors)
        {
            if (descriptors != null)
            {
                if (_additionalDescriptors == null)
                {
                    _additionalDescriptors = new List<RowErrorDescriptor>();
                }
                _additionalDescriptors.AddRange(descriptors);
            }
        }
    }

    #endregion BeforeShowRowValidationErrorsArgs

    #region BeforeShowTableValidationErrorsArgs

    /// <summary>
    /// Table counterpart of BeforeShowRowValidationErrorsArgs, with the same descriptor rules: a
    /// read-only view of the current descriptors, a copying setter for the additional ones, and
    /// appends that ignore null.
    /// </summary>
    public class BeforeShowTableValidationErrorsArgs : EventArgs
    {
        private DataTable _table;
        private ReadOnlyCollectionWrapper<RowErrorDescriptor> _currentDescriptors;
        private int _dataContext;
        private List<RowErrorDescriptor> _additionalDescriptors;

        private BeforeShowTableValidationErrorsArgs()
        {
        }

        public BeforeShowTableValidationErrorsArgs(DataTable table, int dataContext, ICollection<RowErrorDescriptor> currentDescriptors)
        {
            _table = table;
            _dataContext = dataContext;
            _currentDescriptors = new ReadOnlyCollectionWrapper<RowErrorDescriptor>(currentDescriptors);
            _additionalDescriptors = new List<RowErrorDescriptor>();
        }

        public DataTable Table
        {
            get
            {
                return _table;
            }
        }

        public ReadOnlyCollectionWrapper<RowErrorDescriptor> CurrentDescriptors
        {
            get
            {
                return _currentDescriptors;
            }
        }

        public int DataContext
        {
            get
            {
                return _dataContext;
            }
        }

        public ICollection<RowErrorDescriptor> AdditionalDescriptors
        {
            get
            {
                return _additionalDescriptors;
            }
            set
            {
                if (value != null)
                {
                    _additionalDescriptors = new List<RowErrorDescriptor>(value);
                }
                else
                {
                    _additionalDescriptors = new List<RowErrorDescriptor>();
                }
            }
        }

        public void AppendAdditionalDescriptor(RowErrorDescriptor descriptor)
        {
            if (descriptor != null)
            {
                if (_additionalDescriptors == null)
                {
                    _additionalDescriptors = new List<RowErrorDescriptor>();
                }
                _additionalDescriptors.Add(descriptor);
            }
        }

        public void AppendAdditionalDescriptors(IEnumerable<RowErrorDescriptor> descriptors)
        {
            if (descriptors != null)
            {
                if (_additionalDescriptors == null)
                {
                    _additionalDescriptors = new List<RowErrorDescriptor>();
                }
                _additionalDescriptors.AddRange(descriptors);
            }
        }
    }

    #endregion BeforeShowTableValidationErrorsArgs

    #region AfterShowRowValidationErrorsArgs

    /// <summary>
    /// Arguments for the step after a row's errors have been shown: only the row and its data
    /// context, and no descriptor collections for a handler to change.
    /// </summary>
    public class AfterShowRowValidationErrorsArgs : EventArgs
    {
        private DataRow _row;
        private int _dataContext;

        private AfterShowRowValidationErrorsArgs()
        {
        }
        public AfterShowRowValidationErrorsArgs(DataRow row, int dataContext)
        {
            _row = row;
            _dataContext = dataContext;
        }

        public DataRow Row
        {
            get
            {
                return _row;
            }
        }

        public int DataContext
        {
            get
            {
                return _dataContext;
            }
        }
    }

    #endregion AfterShowRowValidationErrorsArgs

    #region AfterShowTableValidationErrorsArgs

    /// <summary>
    /// Table counterpart of AfterShowRowValidationErrorsArgs, carrying only the table and its data
    /// context.
    /// </summary>
    public class AfterShowTableValidationErrorsArgs : EventArgs
    {
        private DataTable _table;
        private int _dataContext;

        private AfterShowTableValidationErrorsArgs()
        {
        }

        public AfterShowTableValidationErrorsArgs(DataTable table, int dataContext)
        {
            _table = table;
            _dataContext = dataContext;
        }

        public DataTable Table
        {
            get
            {
                return _table;
            }
        }

        public int DataContext
        {
            get
            {
                return _dataContext;
            }
        }
    }

    #endregion AfterShowTableValidationErrorsArgs
}
