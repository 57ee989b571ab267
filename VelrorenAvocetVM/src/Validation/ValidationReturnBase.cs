/*
 * Common state for validation results: date range, message, result type, owning validation, two
 * flags and acknowledgement fields. Subclasses supply ReturnType and ValidatedObject and call
 * Initialize from their constructors. Validation has no setter, so Initialize is its only writer.
 */
namespace Velroren.AvocetVM.Validation
{
    using System;

    using Velroren.AvocetVM.ItemCore;

    public abstract class ValidationReturnBase : IValidationReturn
    {
        private DateTime _start;
        private DateTime _end;
        private string _message;
        private ValidationResultType _resultType;
        private IValidation _validation;
        private bool _dataModified;
        private bool _logInfoMessages;

        public abstract ValidationReturnType ReturnType { get; }

        public abstract object ValidatedObject { get; }

        /// <summary>
        /// Sets message, result type, range and validation together; DataModified, LogInfoMessages
        /// and the acknowledgement properties keep their values.
        /// </summary>
        protected void Initialize(string message, ValidationResultType resultType, 
            DateTime start, DateTime end, IValidation validation)
        {
            _message = message;
            _resultType = resultType;
            _start = start;
            _end = end;
            _validation = validation;
        }

        /// <summary>
        /// When non-empty, ValidationUtils.GetValidationLogRowId returns this directly instead of
        /// searching the validated object for a row id column.
        /// </summary>
        public virtual string ValidatedRowId { get; set; }

        public System.DateTime Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public ValidationResultType ResultType
        {
            get { return _resultType; }
            set { _resultType = value; }
        }

        public IValidation Validation
        {
            get { return _validation; }
        }

        public bool DataModified
        {
            get { return _dataModified; }
            set { _dataModified = value; }
        }

        public bool LogInfoMessages
        {
            get { return _logInfoMessages; }
            set { _logInfoMessages = value; }
        }

        public string AcknowledgementComment { get; set; }

        public ObjectStatus Status { get; set; }

        public string AckLevel { get; set; }
    }
}
