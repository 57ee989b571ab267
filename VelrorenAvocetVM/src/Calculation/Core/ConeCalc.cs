/*
 * Computes the mass flow rate through a cone differential-pressure meter, plus a ratio of thermal
 * expansion factors, for one set of inputs. The constructor fixes the unit system and picks that
 * system's unit strings and dimensional constant. The static tables supply expansion coefficients
 * per material and unit system. Calculate clears the output, copies the as-of date and validates
 * the input. Only when the result is still valid does it correct cone and pipe diameters to
 * flowing temperature, derive beta ratios, a gas expansion factor and a flow coefficient, and
 * write MassFlowRate and ThermalExpansionFactor. The helpers are plain arithmetic, except the
 * coefficient lookup, which throws for an unknown material.
 */
using System;
using System.Collections.Generic;
using Wintellect.PowerCollections;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.Calculation.Core
{
    public class ConeCalc : ICalc<ConeCalcInput, ConeCalcOutput>
    {
        #region Fields
        /// <summary>
        /// These are the unit strings the calculation works in. The constructor sets all nine from
        /// the unit system, for example inches and psi for Imperial and millimetres and mbar for
        /// Metric.
        /// </summary>
        public string ConeDiameterUom; // Constant Unit of Measure
        public string PipeDiameterUom; // Constant Unit of Measure
        public string PipeDiameterXUom; // Constant Unit of Measure
        public string TemperatureUom; // Constant Unit of Measure
        public string StaticPressureUom; // Constant Unit of Measure
        public string DifferentialPressureUom; // Constant Unit of Measure
        public string DifferentialPressureXUom; // Constant Unit of Measure
        public string FlowingDensityUom; // Constant Unit of Measure
        public string MassRateUom; // Constant Unit of Measure

        private UnitSystem _unitSystem;
        /// <summary>
        /// Holds a linear expansion coefficient per material code and unit system. A pair with no
        /// entry, such as any material under Unspecified, makes _GetExpansionCoefficient throw.
        /// </summary>
        private static Dictionary<Pair<string, UnitSystem>, decimal> _expansionCoeffientLookup;
        /// <summary>
        /// Holds one dimensional constant per unit system; the instance constructor reads it once.
        /// </summary>
        private static Dictionary<Pair<UnitConversionFactor, UnitSystem>, decimal> _conversionFactorLookup;
        /// <summary>
        /// Multiplies into the flow coefficient in Calculate; it is 1.0 for Metric, so only
        /// Imperial results are scaled.
        /// </summary>
        private decimal _dimensionalConversionConstant;
        /// <summary>
        /// _GetFluidExpansionFactor uses this only when the input gives no isentropic exponent.
        /// </summary>
        private readonly decimal _defaultIsentropicExponent = 1.3M;
        /// <summary>
        /// Pi to five decimal places; it enters the flow coefficient as 0.25 * _Pi.
        /// </summary>
        private readonly decimal _Pi = 3.14159M;
        #endregion

        #region Properties
        public UnitSystem UnitSystem
        {
            get { return _unitSystem; }
        }
        #endregion

        #region Construct/Disposal
        // Force the class to be constructed with a UnitSystem
        private ConeCalc()
        {
        }

        public ConeCalc(UnitSystem unitSystem, bool doRounding)
        {
            _unitSystem = unitSystem;
            // The static constructor has filled this table before any instance is built. A unit
            // system without an entry, such as Unspecified, throws KeyNotFoundException here,
            // before the switch below is reached.
            _dimensionalConversionConstant = _conversionFactorLookup[new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.DimensionalFactor, unitSystem)];

            switch (_unitSystem)
            {
                case UnitSystem.Imperial:
                    ConeDiameterUom = "in";
                    PipeDiameterUom = "in";
                    PipeDiameterXUom = "ft";
                    TemperatureUom = "degF";
                    StaticPressureUom = "psi";
                    DifferentialPressureUom = "psi";
                    DifferentialPressureXUom = "psf";
                    FlowingDensityUom = "lbm/ft3";
                    MassRateUom = "lbm/s";
                    break;

                case UnitSystem.Metric:
                    ConeDiameterUom = "mm";
                    PipeDiameterUom = "mm";
                    PipeDiameterXUom = "m";
                    TemperatureUom = "K";
                    StaticPressureUom = "mbar";
                    DifferentialPressureUom = "mbar";
                    DifferentialPressureXUom = "Pa";
                    FlowingDensityUom = "kg/m3";
                    MassRateUom = "kg/s";
                    break;

                default:
                    throw new CalculationException(ResMgr.GetStringFormat("Calc.InvalidUnitSystem", "Invalid UnitSystem specified: {0}.", _unitSystem.ToString()));
            }
        }

        /// <summary>
        /// Runs once before the class is first used, so both lookups are ready for every instance
        /// constructor. Coefficient units follow the trailing comments: per degree F for Imperial
        /// and per degree C for Metric.
        /// </summary>
        static ConeCalc()
        {
            _expansionCoeffientLookup = new Dictionary<Pair<string, UnitSystem>, decimal>();
            _conversionFactorLookup = new Dictionary<Pair<UnitConversionFactor, UnitSystem>, decimal>();

            // STAIN_STEEL
            _expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("STAIN_STEEL", UnitSystem.Imperial), 0.00000925M);  // m/m/*F

            // MONEL
            _expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("MONEL", UnitSystem.Imperial), 0.00000795M);  // m/m/*F

            // CARB_STEEL
            _expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("CARB_STEEL", UnitSystem.Imperial), 0.00000620M);  // m/m/*F

            // STAIN_STEEL
            _expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("STAIN_STEEL", UnitSystem.Metric), 0.00001665M);  // mm/mm/*C

            // MONEL
            _expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("MONEL", UnitSystem.Metric), 0.0000143M);  // mm/mm/*C

            // CARB_STEEL
            _expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("CARB_STEEL", UnitSystem.Metric), 0.00001116M);  // mm/mm/*C


            // Conversion Factors
            _conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.DimensionalFactor, UnitSystem.Imperial), 5.672213M);
            _conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.DimensionalFactor, UnitSystem.Metric), 1.0M);
        }
        #endregion

        #region Methods

        #region Miscellaneous
        private enum UnitConversionFactor
        {
            DimensionalFactor
        }

        /// <summary>
        /// The output is cleared first, so input that fails validation leaves no results from an
        /// earlier call on the same output object.
        /// </summary>
        public void Calculate(ConeCalcInput input, ConeCalcOutput output)
        {
            // Clear the values
            output.ClearValues();

            // Set the AsOfDate
            output.AsOfDate = input.AsOfDate;

            // Validate the input
            input.Validate(output.Info);

            // Everything below runs only on valid input. Otherwise the output keeps its cleared
            // values, and Info holds the warnings or errors.
            if (output.Info.IsValid)
            {
                decimal coneDiameter;
                decimal pipeDiameter;
                decimal ascoB;
                decimal pipeDiameterX;
                decimal convertedPipeDiameterX;
                decimal betaRatio = 0.0M;
                decimal ascoBetaRatio = 0.0M;
                decimal thermalExpansionFactor;
                decimal expansibilityFactor;
                decimal dischargeCoefficient;
                decimal coefficient;
                decimal massFlowRate;

                coneDiameter = input.ConeDiameter.GetValueOrDefault();
                pipeDiameter = input.PipeDiameter.GetValueOrDefault();
                // Corrects each measured diameter to flowing temperature using its own material.
                // For example, a 4 in carbon steel bore measured at 50 degF and flowing at 150
                // degF becomes 4 * (1 + 0.0000062 * 100) = 4.00248 in.
                ascoB = _GetFlowingDiameter(input.ConeMaterial, this.UnitSystem, input.ConeDiameter.Value, input.ConeMeasurementTemp.Value, input.FlowingTemp.Value);
                pipeDiameterX = _GetFlowingDiameter(input.PipeMaterial, this.UnitSystem, input.PipeDiameter.Value, input.PipeMeasurementTemp.Value, input.FlowingTemp.Value);
                // The flowing pipe diameter is stored on the input and read back through its
                // property. The read-back value, not the local, feeds the flow coefficient.
                input.PipeDiameterX = pipeDiameterX;
                convertedPipeDiameterX = input.PipeDiameterX.GetValueOrDefault();

                // The first beta uses the measured sizes and the second the flowing sizes; only
                // the flowing beta drives the flow terms.
                betaRatio = _GetBetaRatio(coneDiameter, pipeDiameter);
                ascoBetaRatio = _GetBetaRatio(ascoB, pipeDiameterX);

                thermalExpansionFactor = 1M;
                decimal pipeThermalExpansionFactor = _GetThermalExpansionFactor(pipeDiameterX, ascoBetaRatio);
                decimal coneThermalExpansionFactor = _GetThermalExpansionFactor(pipeDiameter, betaRatio);
                // Divides the factor built from flowing sizes by the factor built from measured
                // sizes. The result stays 1 when the measured factor is zero, which avoids a
                // divide by zero.
                if (coneThermalExpansionFactor != 0M)
                {
                    thermalExpansionFactor = pipeThermalExpansionFactor / coneThermalExpansionFactor;
                }

                // Computes 1 / sqrt(1 - beta^4); a flowing beta of 0.8 gives 1 / sqrt(0.5904) ≈
                // 1.3015. A beta of 1 makes the root zero, and the decimal division throws
                // DivideByZeroException.
                expansibilityFactor = 1M / (decimal)(Math.Sqrt(1 - Math.Pow((double)ascoBetaRatio, 4)));
                decimal gae = _GetFluidExpansionFactor(input, ascoBetaRatio);

                // The flow coefficient is 0.25 * pi * K * E * D^2 * beta^2, where D is the
                // read-back flowing pipe diameter and K is the dimensional constant.
                coefficient = 0.25M * _Pi * _dimensionalConversionConstant * expansibilityFactor * (decimal)Math.Pow((double)convertedPipeDiameterX, 2) * (decimal)Math.Pow((double)ascoBetaRatio, 2);
                dischargeCoefficient = input.DischargeCoefficient.GetValueOrDefault();
                // The mass rate is coefficient * discharge coefficient * gas expansion factor *
                // sqrt(2 * density * differential pressure). A null discharge coefficient becomes
                // 0, so the rate is 0.
                massFlowRate = coefficient * dischargeCoefficient * gae * (decimal)Math.Sqrt((double)(2.0M * input.FlowingDensity * input.DifferentialPressureX));

                output.MassFlowRate = massFlowRate;
                output.ThermalExpansionFactor = thermalExpansionFactor;
            }
        }

        /// <summary>
        /// Returns sqrt(1 - (cone / pipe)^2); cone 3 and pipe 5 give sqrt(0.64) = 0.8. A zero pipe
        /// diameter returns 0. A cone larger than the pipe makes Math.Sqrt return NaN, and the
        /// decimal cast rejects NaN with OverflowException.
        /// </summary>
        private decimal _GetBetaRatio(decimal coneDiameter, decimal pipeDiameter)
        {
            decimal betaRatio = 0.0M;
            if (pipeDiameter != 0.0M)
            {
                betaRatio = (decimal)Math.Sqrt(1 - Math.Pow((double)coneDiameter, 2) / Math.Pow((double)pipeDiameter, 2));
            }

            return (betaRatio);
        }

        /// <summary>
        /// Returns D^2 * beta^2 / sqrt(1 - beta^4), or 1 when the root is zero; pipe 5 and beta 0.8
        /// give 16 / 0.76837 ≈ 20.82.
        /// </summary>
        private decimal _GetThermalExpansionFactor(decimal pipeDiameter, decimal betaRatio)
        {
            decimal thermalExpansionFactor = 1.0M;
            decimal squareOfBetaRatioByPipeDiamSquareProduct = (decimal)(Math.Pow((double)pipeDiameter, 2) * Math.Pow((double)betaRatio, 2));
            decimal betaRatioSquareRootValue = (decimal)Math.Sqrt(1 - Math.Pow((double)betaRatio, 4));
            if (betaRatioSquareRootValue != 0.0M)
            {
                thermalExpansionFactor = squareOfBetaRatioByPipeDiamSquareProduct / betaRatioSquareRootValue;
            }

            return (thermalExpansionFactor);
        }

        /// <summary>
        /// Returns 1 unless IsCompressible is exactly true; a null flag counts as not compressible.
        /// Otherwise it returns 1 - (a + b * beta^n) / k * dP / P, with constants chosen by meter
        /// type. For VCONE_PTUBE with beta 0.8, k 1.307 and dP/P = 0.1: (0.649 + 0.696 * 0.4096) /
        /// 1.307 ≈ 0.7147, so the factor is about 0.9285.
        /// </summary>
        private decimal _GetFluidExpansionFactor(ConeCalcInput input, decimal betaRatio)
        {
            decimal gae = 1.0M;
            if (input.IsCompressible == true)
            {
                decimal beta;
                decimal isentropicExponent;
                decimal expansibilityFexp;
                decimal pressureRatio;

                beta = 0.0M;
                isentropicExponent = input.IsentropicExponent ?? _defaultIsentropicExponent;
                // Each system's unit constants give both pressures the same unit (psi or mbar). A
                // zero static pressure throws DivideByZeroException.
                pressureRatio = input.DifferentialPressure.Value / input.StaticPressure.Value;

                switch (input.MeterType)
                {
                    case "VCONE_PTUBE":
                    case "VCONE_TPLATE":
                        beta = (0.649M + 0.696M * (decimal)Math.Pow((double)betaRatio, 4)) / isentropicExponent;
                        break;

                    case "WAFER_CONE":
                        beta = (0.755M + 6.787M * (decimal)Math.Pow((double)betaRatio, 8)) / isentropicExponent;
                        break;

                    // A meter type outside the three listed codes stops the whole calculation with
                    // CalculationException; the factor is not defaulted.
                    default:
                        throw new CalculationException(ResMgr.GetStringFormat("Calc.Vcone.InvalidMeterType", "Invalid Meter Type specified in Gas Expansion Factor calculation."));
                }

                gae = 1.0M - (beta * pressureRatio);
            }

            return (gae);
        }

        /// <summary>
        /// Applies the linear thermal correction d * (1 + alpha * (Tflow - Tmeas)); a flowing
        /// temperature below the measurement temperature shrinks the diameter.
        /// </summary>
        private decimal _GetFlowingDiameter(string material, UnitSystem unitSystem, decimal measuredDiameter, decimal measuredTemp, decimal flowingTemp)
        {
            decimal coeffExpansion = _GetExpansionCoefficient(material, unitSystem);
            return (measuredDiameter * (1.0M + coeffExpansion * (flowingTemp - measuredTemp)));
        }

        /// <summary>
        /// Looks up by exact material code and unit system. A missing pair throws
        /// VmLogicalException instead of assuming zero expansion.
        /// </summary>
        private decimal _GetExpansionCoefficient(string material, UnitSystem unitSystem)
        {
            decimal expansionCoefficient;
            bool keyExits = _expansionCoeffientLookup.TryGetValue(new Pair<string, UnitSystem>(material, unitSystem), out expansionCoefficient);

            if (keyExits == false)
            {
                throw new VmLogicalException("Could not find the thermal expansion coefficient.");
            }

            return (expansionCoefficient);
        }

        #endregion

        #endregion

    }
}
