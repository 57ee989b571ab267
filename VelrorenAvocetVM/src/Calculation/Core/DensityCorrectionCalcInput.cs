/*
 * Holds the inputs of a density correction. Each pressure, temperature and density is converted
 * from the unit it is supplied in to the base unit of the owning DensityCorrectionCalc at the
 * moment it is assigned. The source units are fixed in the constructor, values arrive through
 * SetValues or the public setters, and the public getters return the converted numbers.
 * Compressibility factors are stored without conversion.
 */
using System;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class DensityCorrectionCalcInput : CalcInputBase
    {
        #region Constructors
        /// <summary>
        /// Each UOM string names the unit its matching value will be supplied in, and the calc
        /// supplies the target unit. The calc must be non-null before any value is assigned,
        /// because every converting setter reads it.
        /// </summary>
        public DensityCorrectionCalcInput(DensityCorrectionCalc calc,
            string pressFromUom, string pressToUom, string tempFromUom, string tempToUom, string densityUom)
        {
            _Initialize(calc, pressFromUom, pressToUom, tempFromUom, tempToUom, densityUom);
        }
        #endregion

        #region Private Methods
        private void _Initialize(DensityCorrectionCalc calc,
            string pressFromUom, string pressToUom, string tempFromUom, string tempToUom, string densityUom)
        {
            _calc = calc;
            _pressFromUom = pressFromUom;
            _pressToUom = pressToUom;
            _tempFromUom = tempFromUom;
            _tempToUom = tempToUom;
            _densityUom = densityUom;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Both compressibility factors default to 1, so their ratio drops out and the correction
        /// reduces to pressure and temperature alone.
        /// </summary>
        public void SetValues(DateTime asOfDate, decimal? pressFrom, decimal? pressTo, decimal? tempFrom, decimal? tempTo, decimal? density)
        {
            decimal DEFAULT = 1;
            SetValues(asOfDate, pressFrom, pressTo, tempFrom, tempTo, DEFAULT, DEFAULT, density);
        }

        /// <summary>
        /// Assigning to the private properties converts each value at once. AsOfDateInternal is
        /// read during that conversion, so it is set for the given date before any assignment.
        /// </summary>
        public void SetValues(DateTime asOfDate, decimal? pressFrom, decimal? pressTo, decimal? tempFrom, decimal? tempTo, decimal? zFactorFrom, decimal? zFactorTo, decimal? density)
        {
            AsOfDateInternal = asOfDate;
            _pressFrom = pressFrom;
            _pressTo = pressTo;
            _tempFrom = tempFrom;
            _tempTo = tempTo;
            _density = density;
            _zfactorFrom = zFactorFrom;
            _zfactorTo = zFactorTo;
        }

        /// <summary>
        /// Assigning null goes through the same converting setters as any other value. Only these
        /// five values are reset, and the two compressibility factors keep what they held.
        /// </summary>
        protected override void ClearValuesInternal()
        {
            _pressFrom = null;
            _pressTo = null;
            _tempFrom = null;
            _tempTo = null;
            _density = null;
        }

        /// <summary>
        /// Missing inputs are reported as warnings rather than errors. Only a zero from pressure, a
        /// zero to temperature or a zero to compressibility is an error, because each is a divisor
        /// in the formula.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            if (PressFrom == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FromPressure", "from pressure")));
            // Comparing a null with 0 gives false under lifted comparison, so a missing value
            // raises only its warning and never the matching zero error.
            if (PressFrom == 0)
                info.AddError(new CalcError(ResMgr.GetString("Calc.Generic.FromPressureZero", "From pressure cannot be 0")));
            if (PressTo == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.ToPressure", "to pressure")));
            if (TempFrom == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FromTemperature", "from temperature")));
            if (TempTo == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.ToTemperature", "to temperature")));
            if (TempTo == 0)
                info.AddError(new CalcError(ResMgr.GetString("Calc.Generic.ToTemperatureZero", "To temperature cannot be 0")));
            if (ZfactorFrom == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FromCompressibility", "from compressibility")));
            if (ZfactorTo == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.ToCompressibility", "to compressibility")));
            if (ZfactorTo == 0)
                info.AddError(new CalcError(ResMgr.GetString("Calc.Generic.ToCompressibilityZero", "To compressibility cannot be 0")));
            if (Density == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.Density", "density")));
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The private property, not the backing field, is where conversion happens. Its setter
        /// converts from the supplied density unit to the calc's DensityUom as of AsOfDateInternal,
        /// and its getter returns the stored base-unit value.
        /// </summary>
        private decimal? _density
        {
            get { return _densityCore; }
            set { _densityCore = UnitConverterCache.Convert(_densityUom, _calc.DensityUom, AsOfDateInternal, value); }
        }
        /// <summary>
        /// Writing and then reading Density does not round-trip. If the converter maps the supplied
        /// unit to the calc's unit with a factor of 1000, writing 1 reads back 1000.
        /// </summary>
        public decimal? Density { get { return _density; } set { _density = value; } }

        /// <summary>
        /// Follows the same pattern as _density but converts to the calc's PressUom, which is psi
        /// or Pa.
        /// </summary>
        private decimal? _pressFrom
        {
            get { return _pressFromCore; }
            set { _pressFromCore = UnitConverterCache.Convert(_pressFromUom, _calc.PressUom, AsOfDateInternal, value); }
        }
        public decimal? PressFrom { get { return _pressFrom; } set { _pressFrom = value; } }

        /// <summary>
        /// Converts to the calc's TempUom, degR or K, so the temperature ratio in the formula is
        /// taken on absolute scales.
        /// </summary>
        private decimal? _tempFrom
        {
            get { return _tempFromCore; }
            set { _tempFromCore = UnitConverterCache.Convert(_tempFromUom, _calc.TempUom, AsOfDateInternal, value); }
        }
        public decimal? TempFrom { get { return _tempFrom; } set { _tempFrom = value; } }

        /// <summary>
        /// Also converts to PressUom, so both pressures in the ratio share one unit. _tempTo below
        /// does the same with TempUom.
        /// </summary>
        private decimal? _pressTo
        {
            get { return _pressToCore; }
            set { _pressToCore = UnitConverterCache.Convert(_pressToUom, _calc.PressUom, AsOfDateInternal, value); }
        }
        public decimal? PressTo { get { return _pressTo; } set { _pressTo = value; } }

        private decimal? _tempTo
        {
            get { return _tempToCore; }
            set { _tempToCore = UnitConverterCache.Convert(_tempToUom, _calc.TempUom, AsOfDateInternal, value); }
        }
        public decimal? TempTo { get { return _tempTo; } set { _tempTo = value; } }

        /// <summary>
        /// The Z factors are stored exactly as given, without any call to UnitConverterCache.
        /// </summary>
        public decimal? ZfactorFrom { get { return _zfactorFrom; } set { _zfactorFrom = value; } }
        public decimal? ZfactorTo { get { return _zfactorTo; } set { _zfactorTo = value; } }
        #endregion

        #region Private Fields

        private DensityCorrectionCalc _calc;

        private decimal? _densityCore;
        /// <summary>
        /// Each *Uom field holds the supplied unit of its value, and each *Core field holds that
        /// value after conversion to the calc's unit.
        /// </summary>
        private string _densityUom;

        private decimal? _pressFromCore;
        private string _pressFromUom;

        private decimal? _tempFromCore;
        private string _tempFromUom;

        private decimal? _pressToCore;
        private string _pressToUom;

        private decimal? _tempToCore;
        private string _tempToUom;

        private decimal? _zfactorFrom;
        private decimal? _zfactorTo;
        #endregion
    }
}
