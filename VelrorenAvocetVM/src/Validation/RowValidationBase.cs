/*
 * Base for validations that judge one data row at a time. Subclasses supply Validate for a single
 * row, and this class applies it across a table and reports Row scope.
 */
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Validation
{
    /// <summary>
    /// This base class simplifies implementing concrete RowValidations.
    /// </summary>
    public abstract class RowValidationBase : ValidationBase, IRowValidation
    {
        #region Public Interface

        public  abstract IValidationReturn Validate(DataRow row);

        public override ValidationScope Scope
        {
            get { return ValidationScope.Row; }
        }

        /// <summary>
        /// Returns one result per current row, in table order, and skips all other rows. A null
        /// table gives an empty list rather than an exception. The list's capacity is sized to
        /// every row, including the skipped ones.
        /// </summary>
        public List<IValidationReturn> Validate(DataTable table)
        {
            List<IValidationReturn> returns;
            if (table != null)
            {
                returns = new List<IValidationReturn>(table.Rows.Count);
                foreach (DataRow row in table.Rows)
                {
                    if (DataSetUtils.IsCurrentRow(row))
                    {
                        returns.Add(Validate(row));
                    }
                }
            }
            else
            {
                returns = new List<IValidationReturn>();
            }
            return returns;
        }

        #endregion
    }
}
