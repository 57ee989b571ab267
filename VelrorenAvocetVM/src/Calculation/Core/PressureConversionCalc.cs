/*
 * Converts a raw meter pressure reading into a pressure value according to a read-method code.
 * PressureConversionCalcInput carries the reading, the span limits, the scale, the atmospheric
 * pressure and the method code. PressureConversionCalc.Calculate calls ClearValues on the output,
 * validates the input into output.Info, and, when that is valid, writes the converted value to
 * PressureConversionCalcOutput.Pressure. Callers fill the input through SetValues or the
 * properties before calling Calculate.
 */
using System;
using System.Text;

using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class PressureConversionCalc : ICalc<PressureConversionCalcInput, PressureConversionCalcOutput>
    {
        public PressureConversionCalc()
        {}

        #region ICalc Members

        public void Calculate(PressureConversionCalcInput input, PressureConversionCalcOutput output)
        {
            output.ClearValues();

            input.Validate(output.Info);

            if (output.Info.IsValid)
            {
                // Validate reports a missing reading only as a warning, so this guard is what
                // keeps a null PressVal or PressRange out of the formulas. In that case Pressure
                // is not assigned.
                if (input.PressRange != null && input.PressVal != null)
                {
                    // Scale only divides the reading in the square-root methods. Without a scale
                    // the reading is taken as out of 10, so a reading of 5 becomes 0.5 before
                    // squaring.
                    double denominator = input.Scale == null ? 10 : (double)input.Scale;

                    // Any other code, such as the NONE default used by the wrappers, matches no
                    // case and leaves Pressure unassigned.
                    switch (input.PressReadMethod)
                    {
                        // Squareroot, Averaging Sensor (Square Root W/ Low Flow Cutoff), Absolute Pressure
                        // Pressure = (Pressure Reading / Scale)^2 * Live Range + Pressure Minimum
                        case "AVG_ROOT_A":
                        // Squareroot, Averaging Sensor (Square Root W/ Low Flow Cutoff), Gauge Pressure
                        // Pressure = (Pressure Reading / Scale)^2 * Live Range + Pressure Minimum + Atmospheric Pressure
                        case "AVG_ROOT_G":
                            // The math is done in double because Math.Pow takes doubles, and the
                            // result is cast back to decimal. Example: reading 5, Scale 10,
                            // PressRange 100 and PressMin 0 give (0.5)^2 * 100 + 0 = 25.
                            // PressMin.Value relies on SetValues having replaced a null minimum
                            // with zero.
                            output.Pressure = (decimal)(Math.Pow((double)input.PressVal.Value / denominator, 2) * ((double)input.PressRange.Value - (double)input.PressMin.Value)) + input.PressMin;
                            // Gauge readings add atmospheric pressure, so with 14.7 the example
                            // above becomes 39.7. A null PressAtmosphere makes the lifted decimal?
                            // sum null.
                            if (input.PressReadMethod == "AVG_ROOT_G")
                                output.Pressure += input.PressAtmosphere;
                            break;

                        // Linear, % of Range, Absolute Pressure
                        // Pressure = Pressure Reading * Live Range + Pressure Minimum
                        case "LINEAR_PCT":
                            // Here the reading is a fraction of the span and Scale is ignored. For
                            // example, 0.25 with PressRange 100 and PressMin 20 gives 0.25 * 80 +
                            // 20 = 40.
                            output.Pressure = input.PressVal.Value * (input.PressRange - input.PressMin) + input.PressMin;
                            break;

                        // Linear, Electronic Signal, Gauge Pressure
                        // Pressure = Pressure Reading + Atmospheric Pressure
                        case "LINEAR_G":
                            output.Pressure = input.PressVal + input.PressAtmosphere;
                            break;

                        // Linear, Electronic Signal, Absolute Pressure
                        case "LINEAR_A":
                            output.Pressure = input.PressVal;
                            break;
                    }
                }
            }
        }
        #endregion

    }

    public class PressureConversionCalcInput : CalcInputBase
    {
        private decimal? _pressVal = null;
        private decimal? _pressRange = null;
        private decimal? _pressMin = null;
        private decimal? _scale = null;
        private decimal? _pressAtmosphere = null;
        private string _pressReadMethod = null;

        #region Constructor

        public PressureConversionCalcInput()
        { }

        /// <summary>
        /// The pressMax argument is stored as PressRange. Every formula uses PressRange - PressMin
        /// as the span, so this value is the upper end of the range, not its width. A null pressMin
        /// becomes zero here.
        /// </summary>
        public void SetValues(decimal? pressVal, decimal? pressMin, decimal? pressMax, decimal? pressAtmosphere, decimal? scale, string pressReadMethod)
        {
            _pressVal = pressVal;
            _pressMin = pressMin ?? 0.0m;
            _pressRange = pressMax;
            _pressAtmosphere = pressAtmosphere;
            _scale = scale;
            _pressReadMethod = pressReadMethod;
        }

        #endregion

        protected override void ClearValuesInternal()
        {
            _pressVal = null;
            _pressMin = null;
            _pressRange = null;
            _pressAtmosphere = null;
            _scale = null;
            // The method code is reset to an empty string, which matches no case in Calculate.
            _pressReadMethod = string.Empty;
        }

        /// <summary>
        /// Only a missing PressRange is recorded as an error. A missing reading, and a missing
        /// atmospheric pressure for the two gauge methods, are warnings.
        /// </summary>
        public override void Validate(CalcResultInfo info)
        {
            if (PressVal == null)
                info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.RootPressure", "root pressure")));
            if (PressRange == null)
                info.AddError(new CalcError(ResMgr.GetString("Calc.Generic.PressureRangeMissing", "Meter property pressure range needs to be defined for gauge meters")));
            if ((PressReadMethod == "AVG_ROOT_G") || (PressReadMethod == "LINEAR_G"))
            {
                if (PressAtmosphere == null)
                    info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.PressureAtmosphere", "atmosphere pressure")));
            }
        }

        #region Public Properties

        public decimal? PressVal
        {
            get { return _pressVal; }
            set { _pressVal = value; }
        }

        public decimal? PressRange
        {
            get { return _pressRange; }
            set { _pressRange = value; }
        }

        public decimal? PressMin
        {
            get { return _pressMin; }
            set { _pressMin = value; }
        }

        public decimal? Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        public decimal? PressAtmosphere
        {
            get { return _pressAtmosphere; }
            set { _pressAtmosphere = value; }
        }

        public string PressReadMethod
        {
            get { return _pressReadMethod; }
            set { _pressReadMethod = value; }
        }

        #endregion
    }

    public class PressureConversionCalcOutput : CalcOutputBase
    {
        private decimal? _linearPressure = null;

        public PressureConversionCalcOutput()
        { }

        protected override void ClearValuesInternal()
        {
            _linearPressure = null;
        }

        #region Public Properties

        public decimal? Pressure
        {
            get { return _linearPressure; }
            set { _linearPressure = value; }
        }
        #endregion
    }
}
