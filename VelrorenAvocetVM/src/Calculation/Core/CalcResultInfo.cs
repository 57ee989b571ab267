/*
 * Collects the info, warning and error messages and a values-changed flag from a calculation run;
 * results from several runs can be merged with Append and reset with Clear.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Serves as a way to return information about how an ICalc was run, including error handling and error
    /// reporting
    /// </summary>
    public class CalcResultInfo
    {
        #region Fields

        private bool _valuesChanged = false;
        private List<CalcInfo> _infos = new List<CalcInfo>();
        private List<CalcWarning> _warnings = new List<CalcWarning>();
        private List<CalcError> _errors = new List<CalcError>();
        #endregion
        #region Constructors

        public CalcResultInfo()
        {
        }

        /// <summary>
        /// Copies the other instance's message references and ORs the flag, so a merged result
        /// reports a change if either side did; other must not be null.
        /// </summary>
        public void Append(CalcResultInfo other)
        {
            _infos.AddRange(other._infos);
            _warnings.AddRange(other._warnings);
            _errors.AddRange(other._errors);
            _valuesChanged |= other._valuesChanged;
        }

        public void Clear()
        {
            _infos.Clear();
            _warnings.Clear();
            _errors.Clear();
            _valuesChanged = false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// These return the live lists, so adding through them skips the null check in the Add
        /// methods.
        /// </summary>
        public List<CalcInfo> Infos { get { return _infos; } }
        public List<CalcWarning> Warnings { get { return _warnings; } }
        public List<CalcError> Errors { get { return _errors; } }

        public void AddInfo(CalcInfo info)
        {
            if (info != null)
               _infos.Add(info);
        }

        public void AddWarning(CalcWarning warning)
        {
            if (warning != null)
                _warnings.Add(warning);
        }

        public void AddError(CalcError error)
        {
            if (error != null)
                _errors.Add(error);
        }

        public bool ValuesChanged
        {
            get { return _valuesChanged; }
            set { _valuesChanged = value; }
        }
        /// <summary>
        /// Any warning, not only an error, makes this false; infos never do. For example, one
        /// MissingInputCalcWarning and no errors gives false.
        /// </summary>
        public bool IsValid { get { return (_errors.Count == 0 && _warnings.Count == 0); } }
        #endregion
    }
}
