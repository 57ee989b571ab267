/*
 * Turns validation results into per-column error messages on DataRows and keeps them indexed for
 * counting and lookup. A RowErrorDescriptor ties one message and ValidationLevel to a row and
 * column ordinal, with optional acknowledgement data. ShowError writes it into the row's RowError
 * and column error text. GetDescriptors builds descriptors from failed row validations.
 * GetCombinedDescriptors merges several collections, so that messages for the same row and column
 * become one descriptor before display. RowErrorDescriptorContainer keeps two indexes over the
 * same descriptor instances, one by row and one by level then row. _Add and _Clear keep both in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.UI
{
    /// <summary>
    /// Most property setters go through SetValue or SetValueStruct with a property-name string;
    /// IsAcknowledgeable is a plain auto-property that bypasses them.
    /// </summary>
    public class RowErrorDescriptor : NotifyWithInstanceBase
    {
        private string _xColumn;
        private DataRow _row;
        private int _ordinal;
        private string _message;
        private string _acknowledgement;
        private string _validationRowId;
        private string _validationRuleId;
        private string _acknowledgementLevel;
        private ValidationLevel _level;


        /// <summary>
        /// Keeps outside code from creating a descriptor without a row and ordinal.
        /// </summary>
        private RowErrorDescriptor() { }

        public static string RowErrorMessage = ResMgr.GetString("Screen.Generic.ValidationErrorsExistCaption", 
                                                                "Validation Errors Exist");
        /// <summary>
        /// Resolved once at type initialization, with fallback text; ShowError prepends these to
        /// the message for Error and Warning levels.
        /// </summary>
        public static string ErrorMessagePrefix = ResMgr.GetString("Screen.Generic.ValidationErrorPrefixCaption", "Error: ");

        public static string WarningMessagePrefix = ResMgr.GetString("Screen.Generic.ValidationWarningPrefixCaption", "Warning: ");

        public RowErrorDescriptor(DataRow row, int ordinal, ValidationLevel level, string message, string xColumn)
        {
            _row = row;
            _ordinal = ordinal;
            _level = level;
            _message = message;
            _xColumn = xColumn;
        }

        public RowErrorDescriptor(DataRow row, int ordinal, ValidationLevel level, string message)
            : this(row, ordinal, level, message, null)
        {
        }

        /// <summary>
        /// Columns.IndexOf returns -1 for an unknown column name, and such a descriptor is then
        /// skipped by ShowError and by GetCombinedDescriptors.
        /// </summary>
        public RowErrorDescriptor(DataRow row, string propertyName, ValidationLevel level, string message, string xColumn)
        {
            _row = row;
            _ordinal = row.Table.Columns.IndexOf(propertyName);
            _level = level;
            _message = message;
            _xColumn = xColumn;
        }

        public RowErrorDescriptor(DataRow row, string propertyName, ValidationLevel level, string message)
            : this(row, propertyName, level, message, null)
        {
        }

        /// <summary>
        /// The only constructor that also takes acknowledgement data; Copy relies on it to carry
        /// every field across.
        /// </summary>
        public RowErrorDescriptor(DataRow row, int ordinal, ValidationLevel level, string message, string xColumn,
                                  string Acknowledgement, string ValidRowId, string ValidationId, string AckLevel, bool isAcknowledgeable)
        {
            _row = row;
            _ordinal = ordinal;
            _level = level;
            _message = message;
            _xColumn = xColumn;
            _acknowledgement = Acknowledgement;
            _acknowledgementLevel = AckLevel;
            _validationRowId = ValidRowId;
            _validationRuleId = ValidationId;
            IsAcknowledgeable = isAcknowledgeable;
        }

        public string XColumn
        {
            get { return _xColumn; }
            set { SetValue(ref _xColumn, value, "XColumn"); }
        }

        public object X
        {
            get
            {
                // Some descriptors have no X...
                if (String.IsNullOrEmpty(XColumn)) return null;

                // If for some reason the Row data has already been deleted skip the accessor.
                if (!_row.IsCurrentRow()) return null;
                
                // The DataRow indexer throws if XColumn is not a column of the row's table.
                return _row[XColumn];
            }
        }

        public DataRow Row
        {
            [DebuggerStepThrough]
            get { return _row; }
            set { SetValue(ref _row, value, "Row"); }
        }

        public int Ordinal
        {
            [DebuggerStepThrough]
            get { return _ordinal; }
            set { SetValueStruct(ref _ordinal, value, "Ordinal"); }
        }

        public string Message
        {
            [DebuggerStepThrough]
            get { return _message; }
            set { SetValue(ref _message, value, "Message"); }
        }
        public string Acknowledgement
        {
            [DebuggerStepThrough]
            get { return _acknowledgement; }
            set { SetValue(ref _acknowledgement, value, "Acknowledgement"); }
        }

        public string ValidationRowId
        {
            [DebuggerStepThrough]
            get { return _validationRowId; }
            set { SetValue(ref _validationRowId, value, "ValidationRowId"); }
        }

        public string ValidationRuleId
        {
            [DebuggerStepThrough]
            get { return _validationRuleId; }
            set { SetValue(ref _validationRuleId, value, "ValidationId"); }
        }

        public bool IsAcknowledgeable { get; set; }

        public string AcknowledgementLevel
        {
            [DebuggerStepThrough]
            get { return _acknowledgementLevel; }
            set { SetValue(ref _acknowledgementLevel, value, "AcknowledgementLevel"); }
        }

        public ValidationLevel Level
        {
            [DebuggerStepThrough]
            get { return _level; }
            set { SetValueStruct(ref _level, value, "Level"); }
        }

        /// <summary>
        /// Call this method to present the error/warning to the user through the row and
        /// column error information of the underlying DataRow.
        /// PRECONDITION:
        ///		(none)
        ///	RESULT:
        ///		Error/warning has been presented to the user.
        /// </summary>
        public void ShowError()
        {
            // Needs a row, a non-empty message and a valid ordinal; otherwise the call does
            // nothing.
            if (_row != null && !String.IsNullOrEmpty(_message) && _ordinal >= 0)
            {
                // Prepare the warning/error level on the Row
                if (!_level.Equals(ValidationLevel.Info))
                {
                    // RowError only escalates: Warning then Error leaves "Error", Error then
                    // Warning still leaves "Error". Info never touches RowError.
                    if (String.IsNullOrEmpty(_row.RowError) || !_row.RowError.Equals(ValidationLevel.Error.ToString()))
                        _row.RowError = _level.ToString();
                }

                // Info messages get no prefix.
                string label = _level == ValidationLevel.Error
                    ? ErrorMessagePrefix
                    : _level == ValidationLevel.Warning ? WarningMessagePrefix : String.Empty;


                // SetColumnError replaces any earlier text on that column, so two descriptors on
                // one column show only the last one. Merge them with GetCombinedDescriptors first.
                _row.SetColumnError(_ordinal, label + _message);


            }
        }

        /// <summary>
        /// This method can be key to en-masse solutions to display error/warning UI.
        /// </summary>
        public static void ShowErrors(ICollection<RowErrorDescriptor> descriptors)
        {
            // Shown in collection order, so for a shared column the last descriptor's text wins.
            foreach (RowErrorDescriptor descriptor in descriptors)
                descriptor.ShowError();
        }


        public int LevelIndex
        {
            // A helpful shortcut used to sort by the enum contained within (as what will
            // be placed in the report is the integer version of the enum).
            get { return Convert.ToInt32(Level); }
            set
            {
                // The enum is copied to a local int and passed through SetValueStruct under
                // "LevelIndex"; assigning Level then stores it, e.g. value 2 sets Level to
                // (ValidationLevel)2.
                int x = (int)_level;
                SetValueStruct(ref x, value, "LevelIndex");
                Level = (ValidationLevel)x;
            }
        }

        public static ObservableCollection<RowErrorDescriptor> GetDescriptors(IValidationReturn validationReturn, string xColumn)
        {
            return _GetDescriptors(new IValidationReturn[] { validationReturn }, xColumn);
        }

        public static ObservableCollection<RowErrorDescriptor> GetDescriptors(ICollection<IValidationReturn> validationReturns, string xColumn = null)
        {
            return _GetDescriptors(validationReturns, xColumn);
        }

        /// <summary>
        /// A null input gives an empty collection. Only Failed results that are
        /// RowValidationReturns with a Validation produce descriptors. Passed and Indeterminate are
        /// skipped, and any other result type throws.
        /// </summary>
        private static ObservableCollection<RowErrorDescriptor> _GetDescriptors(IEnumerable<IValidationReturn> validationReturns, string xColumn)
        {
            ObservableCollection<RowErrorDescriptor> descriptors = new ObservableCollection<RowErrorDescriptor>();
            if (validationReturns != null)
            {
                foreach (IValidationReturn validationReturn in validationReturns)
                {
                    switch (validationReturn.ResultType)
                    {
                        case ValidationResultType.Failed:
                            RowValidationReturn failedValidationReturn = validationReturn as RowValidationReturn;
                            if (failedValidationReturn != null && failedValidationReturn.Validation != null)
                            {
                                IValidation validation = failedValidationReturn.Validation;
                                // The column reference supplies both the ordinal (by int cast) and
                                // the XColumn name, and acknowledgement fields come from the
                                // failed return.
                                RowErrorDescriptor descriptor = new RowErrorDescriptor(
                                                                                        failedValidationReturn.ValidatedRow,
                                                                                        (int)validation.TargetValueColRef,
                                                                                        validation.Level,
                                                                                        failedValidationReturn.Message,
                                                                                        validation.TargetValueColRef.ColumnName)
                                {
                                    Acknowledgement = failedValidationReturn.AcknowledgementComment,
                                    AcknowledgementLevel = failedValidationReturn.AckLevel,
                                    ValidationRowId = ValidationUtils.GetValidationLogRowId(validationReturn),
                                    ValidationRuleId = validation.UniqueId,
                                    IsAcknowledgeable = validation.IsAcknowledgeable
                                };
                                descriptors.Add(descriptor);
                            }
                            break;

                        case ValidationResultType.Passed:
                        case ValidationResultType.Indeterminate:
                            break;

                        default:
                            throw new UnhandledCaseException(validationReturn.ResultType, "validationReturn.ResultType");
                    }
                }
            }

            return descriptors;
        }

        public RowErrorDescriptor Copy()
        {
            // Shallow: the copy points at the same DataRow as the source.
            RowErrorDescriptor result = new RowErrorDescriptor(this.Row, this.Ordinal, this.Level, this.Message, this.XColumn,
                this.Acknowledgement, this.ValidationRowId, this.ValidationRuleId, this.AcknowledgementLevel, this.IsAcknowledgeable);

            return result;
        }

        /// <summary>
        /// Takes only acknowledgement and rule-identity fields; row, ordinal, level and message
        /// stay as they are.
        /// </summary>
        public void CopyAcknowledgement(RowErrorDescriptor source)
        {
            this.Acknowledgement = source.Acknowledgement;
            this.AcknowledgementLevel = source.AcknowledgementLevel;
            this.ValidationRuleId = source.ValidationRuleId;
            this.ValidationRowId = source.ValidationRowId;
            this.IsAcknowledgeable = source.IsAcknowledgeable;
        }

        public RowErrorDescriptor Combine(RowErrorDescriptor other)
        {
            RowErrorDescriptor result = null;

            // Rows are compared by reference; both must also share the ordinal.
            if (other != null && this.Ordinal == other.Ordinal && this.Row == other.Row)
            {
                // Joins messages with a newline and takes the level from
                // ValidationUtils.GetHighestSeverity and XColumn from other. For example, "A" at
                // Warning plus "B" at Error gives "A" newline "B" at that combined level.
                // Acknowledgement fields are not carried over.
                result = new RowErrorDescriptor(this.Row, this.Ordinal, ValidationUtils.GetHighestSeverity(this.Level, other.Level), (this.Message + Environment.NewLine + other.Message), other.XColumn);
            }
            else
            {
                // When the two do not match, other is dropped and the result is a copy of this.
                result = this.Copy();
            }

            return result;
        }




        public static ObservableCollection<RowErrorDescriptor> GetCombinedDescriptors(params ICollection<RowErrorDescriptor>[] descriptorsCollection)
        {
            ObservableCollection<RowErrorDescriptor> result = new ObservableCollection<RowErrorDescriptor>();

            // Common & easy case
            if (descriptorsCollection.Count(descriptors => descriptors.Count > 0) <= 1)
            {
                foreach (ICollection<RowErrorDescriptor> descriptors in descriptorsCollection)
                    result.AddRange(descriptors);
            }

            // It appears there are multiple descriptor collections with entries. We must combine them.
            else
            {
                // Keyed by DataRow, which does not override Equals, so grouping is by row
                // instance.
                Dictionary<DataRow, Dictionary<int, RowErrorDescriptor>> byRowThenOrdinal
                    = new Dictionary<DataRow, Dictionary<int, RowErrorDescriptor>>();

                // Accumulate the descriptors by Row and Ordinal
                foreach (ICollection<RowErrorDescriptor> descriptors in descriptorsCollection)
                {
                    foreach (RowErrorDescriptor descriptor in descriptors)
                    {
                        // Drops descriptors that ShowError would ignore anyway.
                        if (descriptor.Ordinal >= 0 && !String.IsNullOrEmpty(descriptor.Message))
                        {
                            Dictionary<int, RowErrorDescriptor> byOrdinal;
                            if (!byRowThenOrdinal.TryGetValue(descriptor.Row, out byOrdinal))
                            {
                                byOrdinal = new Dictionary<int, RowErrorDescriptor>();
                                byRowThenOrdinal[descriptor.Row] = byOrdinal;
                            }

                            RowErrorDescriptor existingDescriptor;
                            if (!byOrdinal.TryGetValue(descriptor.Ordinal, out existingDescriptor))
                            {
                                // The first descriptor for a slot is stored as a copy, so later
                                // combining never changes the caller's objects.
                                byOrdinal[descriptor.Ordinal] = descriptor.Copy();
                            }
                            else
                            {
                                // Folds left: three descriptors on one row and ordinal become one,
                                // with messages in input order.
                                byOrdinal[descriptor.Ordinal] = existingDescriptor.Combine(descriptor);
                            }
                        }
                    }
                }

                // Now loop over the collection dictionary compiled above and create a new, combined collection.
                foreach (KeyValuePair<DataRow, Dictionary<int, RowErrorDescriptor>> pair in byRowThenOrdinal)
                {
                    foreach (KeyValuePair<int, RowErrorDescriptor> innerPair in pair.Value)
                        result.Add(innerPair.Value);
                }

                return result;
            }

            return result;
        }
    }

    /// <summary>
    /// Indexes descriptors for fast per-row and per-level lookup; each added descriptor lives in
    /// both indexes.
    /// </summary>
    public class RowErrorDescriptorContainer
    {
        /// <summary>
        /// Row to every descriptor for that row, in add order.
        /// </summary>
        private Dictionary<DataRow, List<RowErrorDescriptor>> _byRowLookup;
        /// <summary>
        /// Level to row to descriptors; the level is taken at add time, so changing a descriptor's
        /// Level later does not move it.
        /// </summary>
        private Dictionary<ValidationLevel, Dictionary<DataRow, List<RowErrorDescriptor>>> _byLevelLookup;

        public RowErrorDescriptorContainer()
        {
            _byRowLookup = new Dictionary<DataRow, List<RowErrorDescriptor>>();
            _byLevelLookup = new Dictionary<ValidationLevel, Dictionary<DataRow, List<RowErrorDescriptor>>>();
        }

        public void Clear()
        {
            _Clear(null);
        }

        public void Clear(DataRow row)
        {
            _Clear(row);
        }

        private void _Clear(DataRow row)
        {
            // A null row clears both indexes entirely.
            if (row == null)
            {
                _byRowLookup.Clear();
                foreach (Dictionary<DataRow, List<RowErrorDescriptor>> byRow in _byLevelLookup.Values)
                {
                    byRow.Clear();
                }
                _byLevelLookup.Clear();
            }
            else
            {
                // Removing a row leaves the level keys in place, possibly with empty inner
                // dictionaries, which count as zero.
                _byRowLookup.Remove(row);
                foreach (Dictionary<DataRow, List<RowErrorDescriptor>> byRow in _byLevelLookup.Values)
                {
                    byRow.Remove(row);
                }
            }
        }

        public void Add(RowErrorDescriptor descriptor)
        {
            _Add(descriptor);
        }

        public void Add(ICollection<RowErrorDescriptor> descriptors)
        {
            if (descriptors != null)
            {
                foreach (RowErrorDescriptor descriptor in descriptors)
                {
                    _Add(descriptor);
                }
            }
        }

        private void _Add(RowErrorDescriptor descriptor)
        {
            // Descriptors without a Row are ignored. Duplicates are not detected, so adding one
            // instance twice counts it twice.
            if (descriptor != null && descriptor.Row != null)
            {
                List<RowErrorDescriptor> allDescriptors;
                if (!_byRowLookup.TryGetValue(descriptor.Row, out allDescriptors))
                {
                    allDescriptors = new List<RowErrorDescriptor>();
                    _byRowLookup[descriptor.Row] = allDescriptors;
                }
                allDescriptors.Add(descriptor);

                Dictionary<DataRow, List<RowErrorDescriptor>> byLevel;
                if (!_byLevelLookup.TryGetValue(descriptor.Level, out byLevel))
                {
                    byLevel = new Dictionary<DataRow, List<RowErrorDescriptor>>();
                    _byLevelLookup[descriptor.Level] = byLevel;
                }

                List<RowErrorDescriptor> descriptors;
                if (!byLevel.TryGetValue(descriptor.Row, out descriptors))
                {
                    descriptors = new List<RowErrorDescriptor>();
                    byLevel[descriptor.Row] = descriptors;
                }
                descriptors.Add(descriptor);
            }
        }

        public int Count
        {
            [DebuggerStepThrough]
            get
            {
                int count = 0;
                // Summed from the row index; it matches the sum over all levels as long as only
                // _Add and _Clear change the indexes.
                foreach (List<RowErrorDescriptor> descriptors in _byRowLookup.Values)
                {
                    count += descriptors.Count;
                }
                return count;
            }
        }

        public int GetDescriptorCount(ValidationLevel level)
        {
            int count = 0;
            Dictionary<DataRow, List<RowErrorDescriptor>> byRowLookup;
            // A level that was never added gives zero.
            if (_byLevelLookup.TryGetValue(level, out byRowLookup))
            {
                foreach (List<RowErrorDescriptor> descriptors in byRowLookup.Values)
                {
                    count += descriptors.Count;
                }
            }
            return count;
        }

        public int GetNonAcknowledgedDescriptorCount(ValidationLevel level)
        {
            int count = 0;
            Dictionary<DataRow, List<RowErrorDescriptor>> byRowLookup;
            if (_byLevelLookup.TryGetValue(level, out byRowLookup))
            {
                foreach (List<RowErrorDescriptor> allDescriptors in byRowLookup.Values)
                {
                    // Counts descriptors whose AcknowledgementLevel is null, empty or exactly
                    // "OPEN" (case-sensitive). For example, levels null, "OPEN" and any other
                    // value give a count of 2.
                    IEnumerable<RowErrorDescriptor> descriptors = allDescriptors.Where(errorDescriptor =>
                        String.IsNullOrEmpty(errorDescriptor.AcknowledgementLevel) || errorDescriptor.AcknowledgementLevel.Equals("OPEN"));
                    IList<RowErrorDescriptor> topDescriptors = descriptors as IList<RowErrorDescriptor> ?? descriptors.ToList();
                    if (topDescriptors.Any())
                    {
                        count += topDescriptors.Count();
                    }
                }
            }
            return count;
        }

        public IEnumerable<RowErrorDescriptor> GetDescriptors(DataRow row)
        {
            ReadOnlyCollectionWrapper<RowErrorDescriptor> result = null;
            List<RowErrorDescriptor> descriptors;
            // A null or unknown row yields the shared Empty wrapper instead of null.
            if (row != null && _byRowLookup.TryGetValue(row, out descriptors))
            {
                result = new ReadOnlyCollectionWrapper<RowErrorDescriptor>(descriptors);
            }
            if (result == null)
            {
                result = ReadOnlyCollectionWrapper<RowErrorDescriptor>.Empty;
            }

            return result;
        }

        public ReadOnlyCollectionWrapper<RowErrorDescriptor> GetDescriptors(DataRow row, ValidationLevel level)
        {
            ReadOnlyCollectionWrapper<RowErrorDescriptor> result = null;
            Dictionary<DataRow, List<RowErrorDescriptor>> byRowLookup;
            List<RowErrorDescriptor> descriptors;
            // Needs both the level bucket and the row within it; a miss at either step yields
            // Empty.
            if (row != null && _byLevelLookup.TryGetValue(level, out byRowLookup) && byRowLookup.TryGetValue(row, out descriptors))
            {
                result = new ReadOnlyCollectionWrapper<RowErrorDescriptor>(descriptors);
            }
            if (result == null)
            {
                result = ReadOnlyCollectionWrapper<RowErrorDescriptor>.Empty;
            }

            return result;
        }
    }
}
