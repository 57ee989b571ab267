/*
 * Holds the inputs for the shell temperature correction and converts each temperature and the
 * expansion factor into the units the calc object requests, as of the input's date. Each private
 * backing property records the raw value and stores the converted one, and the public properties
 * read the converted values. When unset, the strap temperature defaults to 60 degF and the
 * expansion factor to 0.0000062. SetValues sets the date first so every conversion uses it, and
 * Validate reports missing temperatures to a result info as warnings.
 */
using System;
using System.Text;

using Velroren.AvocetVM.Resources;
 

namespace Velroren.AvocetVM.Calculation.Core
{
    public class APIShellTempCorrCalcInput : CalcInputBase
    {
        private APIShellTempCorrCalc _calc;

        private decimal? _liqTempCore, _liqTempOrig;
        private string _liqTempUom;
        private decimal? _strapTempCore, _strapTempOrig;
        private string _strapTempUom;
        private decimal? _ambTempCore, _ambTempOrig;
        private string _ambTempUom;
        private decimal? _expFactorCore;
        private string _expFactorUom;
        private string _corrMethod;

        /// <summary>
        /// The calc must be passed here because every setter reads its TempUom or ExpFactorUom, and
        /// its InfoText prefixes the warnings; all three temperatures share the one tempUom.
        /// </summary>
        public APIShellTempCorrCalcInput(APIShellTempCorrCalc calc, string tempUom, string expFactorUom)
        {
            _Initialize(calc, tempUom, expFactorUom);
        }

        private void _Initialize(APIShellTempCorrCalc calc, string tempUom, string expFactorUom)
        {
            _calc = calc;
            _liqTempUom = tempUom;
            _strapTempUom = tempUom;
            _ambTempUom = tempUom;
            _expFactorUom = expFactorUom;
        }

        /// <summary>
        /// Three-value form: runs as INSULATED with no ambient or strap temperature, so the strap
        /// temperature falls back to 60 degF.
        /// </summary>
        public void SetValues(DateTime asOfDate, Decimal? corrFactor, Decimal? liqTemp)
        {
            SetValues(asOfDate, corrFactor, liqTemp, null, null, "INSULATED");
        }

        /// <summary>
        /// Four-value form: runs as NON_INSULATED, which needs the ambient temperature; the strap
        /// temperature again falls back to 60 degF.
        /// </summary>
        public void SetValues(DateTime asOfDate, Decimal? corrFactor, Decimal? liqTemp, Decimal? ambientTemp)
        {
            SetValues(asOfDate, corrFactor, liqTemp, ambientTemp, null, "NON_INSULATED");
        }

        public void SetValues(DateTime asOfDate, Decimal? expFactor, Decimal? liqTemp, Decimal? ambTemp, Decimal? strapTemp, String method)
        {
            _corrMethod = method;
            // The date must be set before the values because each setter converts its value as of
            // AsOfDateInternal.
            AsOfDateInternal = asOfDate;
            LiqTemp = liqTemp;
            ExpansionFactor = expFactor;
            AmbTemp = ambTemp;
            StrapTemp = strapTemp;
            _corrMethod = method;
        }

        /// <summary>
        /// Goes through the private setters, so each value is passed to the converter as null and
        /// the recorded raw temperatures are nulled too; the correction method is left unchanged.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _expFactor = null;
            _ambTemp = null;
            _strapTemp = null;
            _liqTemp = null;
        }

        /// <summary>
        /// Only the liquid temperature, and the ambient temperature for NON_INSULATED, are checked,
        /// since the strap temperature and expansion factor have defaults; the method string is
        /// compared case-sensitively, as in the calc's switch.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            if (LiqTemp == null)
            {
                info.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.Inventory.ShellCorrection.LiquidTempMissing", "{0} shell correction failed, liquid temperature missing", _calc.InfoText)));
            }

            if ((AmbTemp == null) && (_corrMethod == "NON_INSULATED"))
            {
                info.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.Inventory.ShellCorrection.AmbientTempMissing", "{0} shell correction failed, ambient temperature missing", _calc.InfoText)));
            }
        }

        private decimal? _liqTemp
        {
            get { return _liqTempCore; }
            set
            {
                _liqTempOrig = value;
                decimal? res = UnitConverterCache.Convert(_liqTempUom, _calc.TempUom, AsOfDateInternal, value);
                _liqTempCore = res;
            }
        }
        public decimal? LiqTemp
        {
            get { return _liqTemp; }
            set { _liqTemp = value;  }
        }
        public decimal? LiqTempOrig { get { return _liqTempOrig; } }
        public string LiqTempUom { get { return _liqTempUom; } }

               
        private decimal? _strapTemp
        {
            get { return _strapTempCore; }
            set
            {
                _strapTempOrig = value;
                decimal? res = UnitConverterCache.Convert(_strapTempUom, _calc.TempUom, AsOfDateInternal, value);
                _strapTempCore = res;
            }
        }

        public decimal? StrapTemp
        {
            get
            {
                //Equate Ctw to 60Deg F
                if (_strapTemp == null)
                {
                   // Default strap temperature of 60 degF, expressed in the calc's temperature
                   // unit.
                   return  UnitConverterCache.Convert("degF", _calc.TempUom, AsOfDateInternal, 60);
                }

                return _strapTemp;
            }

            set
            {
                _strapTemp = value;
            }
        }

        public decimal? StrapTempOrig { get { return _strapTempOrig; } }
        public string StrapTempUom { get { return _strapTempUom; } }
               
        private decimal? _ambTemp
        {
            get { return _ambTempCore; }
            set
            {
                _ambTempOrig = value;
                decimal? res = UnitConverterCache.Convert(_ambTempUom, _calc.TempUom, AsOfDateInternal, value);
                _ambTempCore = res;
            }
        }
        public decimal? AmbTemp
        {
            get { return _ambTemp; }
            set { _ambTemp = value; }
        }
        public decimal? AmbTempOrig { get { return _ambTempOrig; } }
        public string AMbTempUom { get { return _ambTempUom; } }

        
        private decimal? _expFactor
        {
            get { return _expFactorCore; }
            set
            {
                decimal? res = UnitConverterCache.Convert(_expFactorUom, _calc.ExpFactorUom, AsOfDateInternal, value);
                _expFactorCore = res;
            }
        }

        public decimal? ExpansionFactor
        {
            // The default is returned as is, without conversion, so it is taken to be in the
            // calc's ExpFactorUom.
            get { return _expFactor ?? .0000062M; }
            set
            {
                _expFactor = value;
            }
        }

        public string CorrectionMethod
        {
            get
            {
                return _corrMethod;
            }

            set
            {
                _corrMethod = value;
            }
        }
    }
}
