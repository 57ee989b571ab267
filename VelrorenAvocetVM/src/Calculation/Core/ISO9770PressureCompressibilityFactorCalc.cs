/*
 * Computes a compressibility factor from temperature and density and turns it into a volume
 * correction factor 1 / (1 − F·(P − Pe)), in either US customary or SI units. Calculate checks the
 * unit system, clears the output and lets the input validate itself into output.Info. It then
 * picks the imperial or metric path only while that info stays valid. Each path rounds temperature
 * and density or gravity onto a grid and rejects values outside fixed bounds with status -1
 * (temperature) or -2 (density or gravity). It then evaluates an exponential fit. The unit system
 * must be set, in the constructor or through UnitSpec, before Calculate or any unit property is
 * used.
 */
using System;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class ISO9770PressureCompressibilityFactorCalc : ICalc<PressureCorrectionCalcInput, PressureCorrectionCalcOutput>
    {
        #region Member Variables
        /// <summary>
        /// Stays UnitS.NONE after the parameterless constructor, and CheckUnitSpec then makes
        /// Calculate and every unit property throw until a system is assigned.
        /// </summary>
        private UnitS m_UnitSpec;
        /// <summary>
        /// The unit arrays are indexed by casting m_UnitSpec to int, so which string each property
        /// returns depends on the numeric values of the UnitS members.
        /// </summary>
        private readonly string[] TemperatureUnits = { "degF", "degC" };
        private readonly string[] PressureUnits = { "psi", "kPa" };
        private readonly string[] DensityUnits = { "dAPI", "kg/m3" };
        public readonly string VolumeUom = "bbl";
        /// <summary>
        /// These bounds only fill the out-of-range messages in Calculate and the metric density
        /// check. The temperature and gravity comparisons in the comp factor methods use literals
        /// of the same values, so a change here has to be repeated there.
        /// </summary>
        private static readonly Decimal m_MIN_TEMP_METRIC = -30.0M;
        private static readonly Decimal m_MAX_TEMP_METRIC = 90.0M;
        private static readonly Decimal m_MIN_DENSITY = 638.0M;
        private static readonly Decimal m_MAX_DENSITY = 1074.0M;
        private static readonly Decimal m_MIN_TEMP_IMPERIAL = -20.0M;
        private static readonly Decimal m_MAX_TEMP_IMPERIAL = 200.0M;
        private static readonly Decimal m_MIN_GRAVITY = 0.0M;
        private static readonly Decimal m_MAX_GRAVITY = 90.0M;
        #endregion

        #region Constructors
        public ISO9770PressureCompressibilityFactorCalc()
        {
            m_UnitSpec = UnitS.NONE;
        }

        public ISO9770PressureCompressibilityFactorCalc(UnitS unitSystem)
        {
            m_UnitSpec = unitSystem;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reading throws while the system is NONE; writing does no check, so NONE can be assigned
        /// again.
        /// </summary>
        public UnitS UnitSpec
        {
            get
            {
                CheckUnitSpec();
                return m_UnitSpec;
            }
            set
            {
                m_UnitSpec = value;
            }
        }

        public string TempUom
        {
            get { CheckUnitSpec(); return TemperatureUnits[(int)m_UnitSpec]; }
        }

        public string PressUom
        {
            get { CheckUnitSpec(); return PressureUnits[(int)m_UnitSpec]; }
        }

        /// <summary>
        /// Indexes the same pressure list as PressUom, so equilibrium pressure always ends up in
        /// the same unit as AltPress.
        /// </summary>
        public string EquilibriumPressUom
        {
            get { CheckUnitSpec(); return PressureUnits[(int)m_UnitSpec]; }
        }

        public string DensityUom
        {
            get { CheckUnitSpec(); return DensityUnits[(int)m_UnitSpec]; }
        }
        #endregion

        private void CheckUnitSpec()
        {
            if (m_UnitSpec == UnitS.NONE)
                throw new Exception("Unit System not specified. Set the unit system to U.S or S.I");
        }

        #region ICalc implementation
        /// <summary>
        /// The output is cleared before validation. On any error neither factor property is
        /// assigned, so the caller sees only what ClearValues left.
        /// </summary>
        public void Calculate(PressureCorrectionCalcInput input, PressureCorrectionCalcOutput output)
        {
            CheckUnitSpec();
            output.ClearValues();
            output.AsOfDate = input.AsOfDate;

            input.Validate(output.Info);

            if (output.Info.IsValid)
            {
                // The line temperature is preferred and ObsTemp is the fallback. The .Value reads
                // below throw InvalidOperationException if this, AltPress, EquilibriumPress or
                // Density is null while IsValid is still true.
                decimal? temperature = input.AltTemp ?? input.ObsTemp;
                decimal volumeCorrFactor = 1.0M;
                decimal compressCorrectFactor = 1.0M;
                int errorCode = 0;
                string errorMessage = string.Empty;

                if (m_UnitSpec == UnitS.US)
                {
                    // The volume path already computes the compressibility factor internally. It
                    // is computed a second time for the output only when the first run returned
                    // status 0, and with identical inputs it gets the same status.
                    volumeCorrFactor = ImperialVolumeCorrectionFactor(temperature.Value, input.AltPress.Value, input.EquilibriumPress.Value, input.Density.Value, out errorCode);
                    if (errorCode == 0) compressCorrectFactor = ImperialCompFactorCalc(temperature.Value, input.Density.Value, out errorCode);
                    // The -1 and -2 codes come from the comp factor methods; errorMessage stays
                    // empty when errorCode is 0.
                    if (errorCode == -1) errorMessage = ResMgr.GetStringFormat("Calc.Orifice.TemperatureOutOfRange", "Temperature is out of range for pressure correction: {0} - {1} degrees F", m_MIN_TEMP_IMPERIAL, m_MAX_TEMP_IMPERIAL);
                    if (errorCode == -2) errorMessage = ResMgr.GetStringFormat("Calc.Orifice.GravityOutOfRange", "Gravity is out of range for pressure correction: {0} - {1} API", m_MIN_GRAVITY, m_MAX_GRAVITY);
                }
                else
                {
                    volumeCorrFactor = MetricVolumeCorrectionFactor(temperature.Value, input.AltPress.Value, input.EquilibriumPress.Value, input.Density.Value, out errorCode);
                    if (errorCode == 0) compressCorrectFactor = MetricCompFactorCalc(temperature.Value, input.Density.Value, out errorCode);
                    if (errorCode == -1) errorMessage = ResMgr.GetStringFormat("Calc.Orifice.TemperatureOutOfRange", "Temperature is out of range for pressure correction: {0} - {1} degrees C", m_MIN_TEMP_METRIC, m_MAX_TEMP_METRIC);
                    if (errorCode == -2) errorMessage = ResMgr.GetStringFormat("Calc.Orifice.DensityOutOfRange", "Density is out of range for pressure correction: {0} - {1} Kg/M3", m_MIN_DENSITY, m_MAX_DENSITY);
                }

                // Factors are published only on status 0. Otherwise a single CalcError carrying
                // the range message is added and both factor properties keep their cleared state.
                if (errorCode == 0)
                {
                    output.VolumeCorrectionFactor = volumeCorrFactor;
                    output.CompressibilityCorrectionFactor = compressCorrectFactor;
                }
                else
                {
                    output.Info.AddError(new CalcError(errorMessage));
                }
            }
        }
        #endregion

        #region 9770 Volume correction 
        /// <summary>
        /// The out argument of MetricCompFactorCalc overwrites the initial 0. On a bounds failure
        /// compFactor is 0, giving a volume factor of exactly 1, which Calculate discards because
        /// the status is non-zero. The metric result is divided by 10^6, the imperial one by 10^5.
        /// </summary>
        private decimal MetricVolumeCorrectionFactor(decimal temperature, decimal pressure, decimal equilPressure, decimal density, out int status)
        {
            status = 0;

            decimal compFactor = MetricCompFactorCalc(temperature, density, out status);
            compFactor /= 1000000.0M;

            return VolumeCorrectionFactorCalc(compFactor, pressure, equilPressure);
        }

        private decimal ImperialVolumeCorrectionFactor(decimal temperature, decimal pressure, decimal equilPressure, decimal gravity, out int status)
        {
            status = 0;

            decimal compFactor = ImperialCompFactorCalc(temperature, gravity, out status);
            compFactor /= 100000.0M;

            return VolumeCorrectionFactorCalc(compFactor, pressure, equilPressure);
        }

        /// <summary>
        /// Returns exp(A + B + C + D) rounded to three decimals. B grows with the rounded
        /// temperature, C varies with one over the squared scaled density, and D with both. Every
        /// term is rounded to five decimals, so results move in small steps.
        /// </summary>
        private decimal MetricCompFactorCalc(decimal temperature, decimal density, out int status)
        {
            status = 0;
            decimal compCorrectFactor = 0.0M;

            //Round temperature to the nearest .25 degree.
            //First determine the whole number.
            decimal wholeNum = temperature >= 0.0M ? MathUtils.Floor(temperature) : MathUtils.Ceiling(temperature);
            // Example: 15.3 gives whole number 15, remain 0.3 and direction +1, so 15.25. -7.6
            // gives -7, remain 0.6 and direction -1, so -7.5. A remain of 0.875 or more moves a
            // full degree away from zero, so 20.9 becomes 21.
            decimal remain = Math.Abs(temperature - wholeNum);
            int direction = Math.Sign(temperature - wholeNum);
            if (remain >= 0.125M && remain < 0.375M) wholeNum += (0.25M * direction);
            else if (remain >= 0.375M && remain < 0.625M) wholeNum += (0.50M * direction);
            else if (remain >= 0.625M && remain < 0.875M) wholeNum += (0.75M * direction);
            else if (remain >= 0.875M) wholeNum += (1.0M * direction);
            temperature = wholeNum;

            // The check uses the rounded value, so 90.1 (rounds to 90.0) passes while 90.2 (rounds
            // to 90.25) fails.
            if (temperature < -30.0M || temperature > 90.0M)
            {
                status = -1;
                return compCorrectFactor;
            }

            // Round the density to the nearest even whole number.
            decimal newDensity = Math.Round(density, 0);
            // Math.Round on decimal rounds halves to even. An odd result is pushed one unit toward
            // the original: 850.7 rounds to 851 with remain 0.3 and drops to 850. 851.2 rounds to
            // 851 with remain -0.2 and rises to 852. An exact 851.0 has remain 0 and also rises to
            // 852.
            remain = newDensity - density;
            // IEEERemainder of an odd whole number by 2 is ±1 and of an even one 0.
            if ((decimal)(Math.IEEERemainder((double)newDensity, 2)) != 0.0M) //odd?
            {
                if (remain > 0.0M) newDensity -= 1.0M;
                else newDensity += 1.0M;
            }

            // Bounds apply after even rounding, so 637.5 rounds to 638 and passes.
            if (newDensity < m_MIN_DENSITY || newDensity > m_MAX_DENSITY)
            {
                status = -2;
                return compCorrectFactor;
            }

            // Scales by 0.001, so 850 becomes 0.85. temperatureSq then holds the square of this
            // scaled density (0.7225), not a temperature.
            newDensity *= 0.001M;

            decimal temperatureSq = Math.Round(newDensity * newDensity, 5);

            decimal A = -1.62080M;
            decimal B = Math.Round(21592e-8M * temperature, 5);
            decimal C = Math.Round((87096e-5M / temperatureSq), 5);
            decimal D = Math.Round((42092e-7M * temperature) / temperatureSq, 5);

            // Goes through double because Math.Exp has no decimal overload; rounding to three
            // decimals happens before the cast back.
            compCorrectFactor = (decimal)(Math.Round(Math.Exp((double)(A + B + C + D)), 3));
            return compCorrectFactor;
        }

        /// <summary>
        /// Follows the metric method's steps. Temperature and API gravity are each rounded to the
        /// nearest 0.5. Gravity is mapped to 141.36 / (API + 131.5), and the same exponential form
        /// is evaluated with imperial coefficients. Bounds are judged after rounding.
        /// </summary>
        private decimal ImperialCompFactorCalc(decimal temperature, decimal density, out int status)
        {
            status = 0;
            decimal compCorrectFactor = 0.0M;

            //Round temperature to the nearest .5 degree.
            //First determine the whole number.
            decimal wholeNum = temperature >= 0.0M ? MathUtils.Floor(temperature) : MathUtils.Ceiling(temperature);
            // Example: 60.3 has remain 0.3 and becomes 60.5, and 60.2 stays 60. -5.8 has remain
            // 0.8 and direction -1, so it becomes -6.
            decimal remain = Math.Abs(temperature - wholeNum);
            int direction = Math.Sign(temperature - wholeNum);
            if (remain >= 0.25M && remain < 0.75M) wholeNum += (0.5M * direction);
            else if (remain >= 0.75M) wholeNum += (1.0M * direction);
            temperature = wholeNum;

            if (temperature < -20.0M || temperature > 200.0M)
            {
                status = -1;
                return compCorrectFactor;
            }

            // Round the gravity to the nearest .5.
            // First determine the whole number.
            decimal wholeNumDens = density >= 0.0M ? MathUtils.Floor(density) : MathUtils.Ceiling(density);
            // Gravity gets the same half-step rounding: 30.8 becomes 31, 90.2 becomes 90 and
            // passes the bound check, and 90.3 becomes 90.5 and fails.
            decimal remainDens = Math.Abs(density - wholeNumDens);
            int directionDens = Math.Sign(density - wholeNumDens);
            if (remainDens >= 0.25M && remainDens < 0.75M) wholeNumDens += (0.5M * directionDens);
            else if (remainDens >= 0.75M) wholeNumDens += (1.0M * directionDens);
            density = wholeNumDens;

            if (density < 0.0M || density > 90.0M)
            {
                status = -2;
                return compCorrectFactor;
            }

            // Example: API 30 gives 141.36 / 161.5 = 0.87529, squared to 0.76613. Higher API
            // values give smaller squares and so larger C and D terms.
            decimal densityCalc = Math.Round((141.36M / (density + 131.5M)), 5);

            decimal densityCalcSq = Math.Round(densityCalc * densityCalc, 5);

            decimal A = -1.99470M;
            decimal B = Math.Round(134.27e-6M * temperature, 5);
            decimal C = Math.Round((0.79392M / densityCalcSq), 5);
            decimal D = Math.Round((0.002326M * temperature) / densityCalcSq, 5);

            compCorrectFactor = (decimal)(Math.Round(Math.Exp((double)(A + B + C + D)), 3));
            return compCorrectFactor;
        }

        /// <summary>
        /// Example: factor 0.00005, P 100 and Pe 0 give 1 / 0.995 ≈ 1.005025. A pressure below Pe
        /// gives a value under 1. If factor·(P − Pe) is exactly 1, the decimal division throws
        /// DivideByZeroException.
        /// </summary>
        private decimal VolumeCorrectionFactorCalc(decimal factor, decimal pressure, decimal equilPressure)
        {
            return (1.0M / (1.0M - factor * (pressure - equilPressure)));
        }
        #endregion
    }
}
