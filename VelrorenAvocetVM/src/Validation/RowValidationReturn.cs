/*
 * Validation result tied to one DataRow. The constructor reads start and end from the row's
 * columns named by the validation and sets result type Invalid with no message. A shared Empty
 * instance, holding no row and result type Indeterminate, stands for no result.
 */
namespace Velroren.AvocetVM.Validation
{
    using System;
    using System.Data;

    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.Utilities;

    public class RowValidationReturn : ValidationReturnBase
    {
        private DataRow _validatedRow;

        private static RowValidationReturn _empty;

        private RowValidationReturn()
        {
        }

        /// <summary>
        /// validation must be non-null and initialized because its column references are read
        /// below; validatedRow is indexed without a null check, so it must not be null either.
        /// </summary>
        public RowValidationReturn(DataRow validatedRow, IValidation validation)
        {
            if (null == validation)
            {
                throw new ArgumentNullException("validation");
            }

            if (false == validation.IsInitialized)
            {
                throw new ArgumentException("IValidation must be initialized.", "validation");
            }

            _validatedRow = validatedRow;

            DateTime? tempStart = validatedRow[validation.TargetStartColRef].ToNullableDateTime();
            DateTime? tempEnd = validatedRow[validation.TargetEndColRef].ToNullableDateTime();

            // A row value that converts to null falls back to ItemDates.Start or ItemDates.End.
            this.Initialize(null, ValidationResultType.Invalid, 
                              tempStart ?? ItemDates.Start, 
                              tempEnd ?? ItemDates.End, 
                              validation);
        }

        /// <summary>
        /// Created on first read; after that, every caller gets the same instance.
        /// </summary>
        public static RowValidationReturn Empty
        {
            get 
            {
                if (null == _empty)
                {
                    _empty = new RowValidationReturn();
                    _empty.ResultType = ValidationResultType.Indeterminate;
                }

                return _empty;
            }
        }

        public override object ValidatedObject
        {
            get { return this._validatedRow; }
        }

        public DataRow ValidatedRow
        {
            get { return this._validatedRow; }
        }

        public override ValidationReturnType ReturnType
        {
            get { return ValidationReturnType.Row; }
        }
    }
}
