/*
 * Base for calculation outputs: it owns one CalcResultInfo for its whole lifetime and an as-of
 * date, and ClearValues empties the messages, stamps the current time and then has the subclass
 * drop its results.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Provides a framework for "output" objects, providing a way to inform the calculation dependency framework.
    /// </summary>
    public abstract class CalcOutputBase : ICalcOutput
    {
        #region Fields

        protected DateTime AsOfDateInternal;
        /// <summary>
        /// Created once and only cleared, never replaced, so a caller holding Info sees later runs
        /// overwrite it.
        /// </summary>
        protected CalcResultInfo InfoInternal = new CalcResultInfo();
        #endregion
        #region Constructors
        protected CalcOutputBase()
        {
        }
        #endregion
        #region Public Methods
        #region ICalcOutput Methods

        public void ClearValues()
        {
            InfoInternal.Clear();
            AsOfDateInternal = DateTime.Now;
            ClearValuesInternal();
        }

        protected abstract void ClearValuesInternal();
        #endregion
        #endregion
        #region Properties
        #region ICalcOutput Properties

        public CalcResultInfo Info { get { return InfoInternal; } }
        public DateTime AsOfDate { get { return AsOfDateInternal; } set { AsOfDateInternal = value; } }
        #endregion
        #endregion
    }
}
