/*
 * Collects the results of a volume correction run for the caller: the reference density, the
 * temperature, pressure and combined correction factors, and an extrapolation flag. Density values
 * arrive from the calc in its DensityUom and are converted on assignment into the unit given at
 * construction, the reverse of the input's direction. Setting the extrapolation flag to true also
 * adds an info message to the run's result info.
 */
using System;
using System.Text;

using Velroren.AvocetVM.Calculation.Core;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class APIVolumeCorrectionCalcOutput : CalcOutputBase
    {
        /// <summary>
        /// Supplies the source unit for density conversions, so it must be set before any density
        /// is assigned.
        /// </summary>
        APIVolumeCorrectionCalc _calc;

        decimal? _densityRoundedCore;
        string _densityUom;
        decimal? _density;
        bool _extrapolate;
        decimal? _ctlRounded;
        decimal? _ctl;
        decimal? _cplRounded;
        decimal? _cpl;
        decimal? _ctpl;
        decimal? _ctplRounded;
        decimal? _Fp;

        public APIVolumeCorrectionCalcOutput(APIVolumeCorrectionCalc calc, string densityUom)
        {
            _Initialize(calc, densityUom);
        }

        private void _Initialize(APIVolumeCorrectionCalc calc, string densityUom)
        {
            _calc = calc;
            _densityUom = densityUom;
        }

        protected override void ClearValuesInternal()
        {
            // Only the rounded density is reset here. The factor fields and the flag keep their
            // earlier values until a calculation assigns them again.
            _densityRounded = null;
        }

        public decimal? Density
        {
            get { return _density; }
            set
            {
                // Converts from the calc's DensityUom into this output's unit using
                // AsOfDateInternal, so the stored value is in the caller's unit.
                decimal? valDouble = UnitConverterCache.Convert(_calc.DensityUom, _densityUom, AsOfDateInternal, value);
                _density = valDouble;
            }
        }

        private decimal? _densityRounded
        {
            get { return _densityRoundedCore; }
            set
            {
                decimal? valDouble = UnitConverterCache.Convert(_calc.DensityUom, _densityUom, AsOfDateInternal, value);
                _densityRoundedCore = valDouble;
            }
        }

        public decimal? DensityRounded
        {
            get { return _densityRounded; }
            // The temperature step tests this for null after its density stage to decide whether
            // to compute the temperature factor.
            set { _densityRounded = value; }
        }

        /// <summary>
        /// API 2540 Gravity correction factor extrapolation flag
        /// </summary>
        public bool Extrapolate
        {
            get { return _extrapolate; }

            // Each true assignment adds a new info message, so a run that sets the flag to true
            // twice records the message twice. Setting it to false adds nothing and does not
            // remove earlier messages.
            set
            {
                _extrapolate = value;
                if (_extrapolate)
                {
                    InfoInternal.AddInfo(new CalcInfo("Calculated Gravity in the extrapolation range of API calculation"));
                }
            }
        }

        /// <summary>
        /// Rounded Volume Correction Factor (CTL).
        /// </summary>
        public decimal? CTLRounded
        {
            get { return _ctlRounded; }
            set { _ctlRounded = value;
                }
        }

        /// <summary>
        /// Unrounded Volume Correction Factor (CTL).
        /// </summary>
        public decimal? CTL
        {
            get { return _ctl; }
            set
            {
                _ctl = value;
            }
        }

        /// <summary>
        /// Rounded Pressure Correction Factor (CPL).
        /// </summary>
        public decimal? CPLRounded
        {
            get { return _cplRounded; }
            set
            {
                _cplRounded = value;
            }
        }

        /// <summary>
        /// Unrounded Pressure Correction Factor (CPL).
        /// </summary>
        public decimal? CPL
        {
            get { return _cpl; }
            set
            {
                _cpl = value;
            }
        }

        public decimal? CTPL
        {
            get { return _ctpl; }
            set { _ctpl = value; }
        }

        public decimal? CTPLRounded
        {
            get { return _ctplRounded; }
            set { _ctplRounded = value; }
        }

        public decimal? Fp
        {
            get { return _Fp; }
            set { _Fp = value; }
        }
    }
}
