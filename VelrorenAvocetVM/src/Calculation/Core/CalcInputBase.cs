/*
 * Base for calculation inputs: it keeps an as-of date, set to the construction time and reset to
 * the current time by ClearValues, which then has the subclass drop its own values. Subclasses
 * also supply Validate, which records problems into a CalcResultInfo.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Provides a framework for "input" objects, providing a way to inform the calculation dependency framework.
    /// </summary>
    public abstract class CalcInputBase : ICalcInput
    {
        #region Fields

        protected DateTime AsOfDateInternal;
        #endregion

        #region Constructors

        protected CalcInputBase()
        {
            AsOfDateInternal = DateTime.Now;
        }
        #endregion
        #region Public Methods
        #region ICalcInput Methods

        public void ClearValues()
        {
            AsOfDateInternal = DateTime.Now;
            // The date is reset before the subclass clears, so any subclass logic that reads
            // AsOfDateInternal while clearing sees the current time.
            ClearValuesInternal();
        }

        protected abstract void ClearValuesInternal();
        #endregion
        #endregion
        #region Properties
        #region ICalcInput Properties
        public DateTime AsOfDate { get { return AsOfDateInternal; } set { AsOfDateInternal = value; } }
        #endregion
        #endregion
        #region Abstract Methods

        public abstract void Validate(CalcResultInfo info);
        #endregion
    }
}
