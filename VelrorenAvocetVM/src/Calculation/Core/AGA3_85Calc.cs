/*
 * Computes an orifice-meter gas volume flow rate from plate and pipe diameters, tap type and tap
 * location, pressures, temperatures, gas density, and the site's latitude and elevation, then
 * writes the rate back onto a meter-read row. The wrapper reads meter properties and row columns
 * for one date into a single input object it keeps and reuses. It runs the calculation and stores
 * the rate only when validation passed. The calculation first gets compressibility at flowing and
 * base conditions from either a Redlich-Kwong or a gravity correlation calculation. It then builds
 * a discharge coefficient, a table-interpolated term, and expansion, gravity, material and
 * temperature factors, and multiplies them by the square root of differential times pressure. An
 * unrecognised density method, tap location, corner tap or plate material leaves one factor at
 * zero, so the rate comes out zero rather than raising an error.
 */
using System;
using System.Text;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Data.ColRef;
using System.Data;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Calculate reads the instance's fields but never writes them, so one instance can process
    /// many inputs in turn.
    /// </summary>
    public class AGA3_85Calc : ICalc<AGA3_85CalcInput, AGA3_85CalcOutput>
    {
        /// <summary>
        /// These unit strings are set by the constructor. PressureUom and TemperatureUom tell both
        /// compressibility calculations which units their pressures and temperatures arrive in.
        /// DensityUom is the air-density unit used when no AIR_DENSITY constant exists.
        /// </summary>
        public string DiameterUom;
        public string PressureUom;
        public string DifferentialPressureUom;
        public string DensityUom;
        public string VolumeRateUom;
        public string TemperatureUom;

        private MtrReadDef readDef;
        private MtrReadColRef readColRef;
        private GasAnalysisColRef anaColRef;
        private CompAnalysisColRef compColRef;

        /// <summary>
        /// Row 0 holds beta values from 0.1 to 0.75 in steps of 0.025, across 27 columns. Row 1 is
        /// read for flange and corner taps and row 2 for pipe taps, by the linear interpolation
        /// further down.
        /// </summary>
        private double[,] table_18 =
        {
         {0.1, 0.125, 0.15, 0.175 , 0.2 , 0.225 , 0.25 , 0.275 , 0.3 , 0.325 , 0.35 ,  0.375, 0.4 , 0.425 , 0.45 , 0.475 , 0.5 , 0.525 , 0.55 , 0.575 , 0.6 , 0.625 , 0.65 , 0.675 , 0.7 , 0.725 , 0.75},
         {0.604 , 0.604 , 0.604 , 0.604 , 0.604 , 0.605 , 0.605 , 0.606 , 0.606 , 0.607 , 0.609 , 0.61 , 0.612 , 0.614 , 0.617 , 0.62 , 0.624 , 0.628 , 0.634 , 0.64 , 0.647 , 0.656 , 0.666 , 0.679 , 0.693 , 0.71 , 0.731},
         {0.607 , 0.608 , 0.611 , 0.614 , 0.618 , 0.623 , 0.628 , 0.634 , 0.641 , 0.65 , 0.658 , 0.668 , 0.68 , 0.692 , 0.707 , 0.724 , 0.742 , 0.763 , 0.785 , 0.81 , 0.837 , 0.869 , 0.904 , 0.943 , 0.988 , 1.04 , 1.1}
        };

        private GasMeterDef mtrDef = new GasMeterDef();
        private GasAnalysisDef anaDef = new GasAnalysisDef();

        /// <summary>
        /// Being private, it forces every instance through the public constructor, which sets the
        /// column references and unit strings.
        /// </summary>
        private AGA3_85Calc() { }

        public AGA3_85Calc(string transactionType, MtrReadColRef mtrColRef, GasAnalysisColRef anaColRef, CompAnalysisColRef compColRef)
        {
            this.readColRef = mtrColRef;
            this.anaColRef = anaColRef;
            this.compColRef = compColRef;
            // readDef supplies the flowing-gas-density unit handed to both compressibility
            // calculations.
            this.readDef = new MtrReadDef(transactionType);
            this.DiameterUom = "in";
            this.PressureUom = "psi";
            this.DifferentialPressureUom = "inH2O(60F)";
            this.DensityUom = "SpGrvG";
            this.VolumeRateUom = "m3/d";
            this.TemperatureUom = "degR";
        }

        public void Calculate(AGA3_85CalcInput input, AGA3_85CalcOutput output)
        {
            // Output is cleared and input validated before anything else. An invalid input
            // therefore leaves the output as ClearValues left it, plus the validation messages.
            output.ClearValues();

            output.AsOfDate = input.AsOfDate;

            // validate input
            input.Validate(output.Info);

            if (!output.Info.IsValid) { }
            else
            {
                // a is the compressibility at flowing conditions and b at base conditions. If
                // DensityMethod is neither RK nor GRAVITY, both stay 0, which later leaves Fpvb at
                // 0 and the rate at 0.
                double a = 0.0;
                double b = 0.0;

                if (input.DensityMethod.ToUpper() == "RK")
                {
                    RedlichKwongCalc rkcalc = new RedlichKwongCalc();
                    // The same calculator, input and output objects serve both calls, so a must be
                    // read before the second Calculate overwrites CompressibilityFactor.
                    RedlichKwongCalcInput rkcalcInput = new RedlichKwongCalcInput(rkcalc, this.PressureUom, this.TemperatureUom);
                    RedlichKwongCalcOutput rkcalcOutput = new RedlichKwongCalcOutput(rkcalc, readDef.FlwGasDens.Uom);

                    rkcalcInput.SetValues(input.AsOfDate, input.FlowingPressure.Value, input.FlowingTemp.Value, new ComponentFractionDictionary(input.CompAnalysis, this.compColRef, ComponentFractionDictionary.FractionType.Mole));
                    rkcalc.Calculate(rkcalcInput, rkcalcOutput);
                    a = Convert.ToDouble(rkcalcOutput.CompressibilityFactor);

                    rkcalcInput.SetValues(input.AsOfDate, input.BasePressure.Value, input.BaseTemp.Value, new ComponentFractionDictionary(input.CompAnalysis, this.compColRef, ComponentFractionDictionary.FractionType.Mole));
                    rkcalc.Calculate(rkcalcInput, rkcalcOutput);
                    b = Convert.ToDouble(rkcalcOutput.CompressibilityFactor);
                }
                else if (input.DensityMethod.ToUpper() == "GRAVITY")
                {
                    // The constant is looked up at the current clock time, not at AsOfDate. It
                    // only sets the air-density unit here; the value itself comes from
                    // input.AirDensity.
                    UnitValue airDensItem = SystemConstantCache.GetUnitValue("AIR_DENSITY", DateTime.Now);

                    GravityCorrelationCalc gravityCalc = new GravityCorrelationCalc();
                    GravityCorrelationCalcInput gravityCalcInput = new GravityCorrelationCalcInput(
                        gravityCalc,
                        this.PressureUom,
                        this.TemperatureUom,
                        this.readDef.FlwGasDens.Uom,
                        airDensItem != null ? airDensItem.Uom : this.DensityUom);
                    GravityCorrelationCalcOutput gravityCalcOutput = new GravityCorrelationCalcOutput(gravityCalc);

                    gravityCalcInput.SetValues(input.AsOfDate, input.FlowingPressure.Value, input.FlowingTemp.Value, input.FlowingDensity.Value, input.AirDensity.Value);
                    gravityCalc.Calculate(gravityCalcInput, gravityCalcOutput);
                    a = Convert.ToDouble(gravityCalcOutput.CompressibilityFactor);

                    gravityCalcInput.SetValues(input.AsOfDate, input.BasePressure.Value, input.BaseTemp.Value, input.FlowingDensity.Value, input.AirDensity.Value);
                    gravityCalc.Calculate(gravityCalcInput, gravityCalcOutput);
                    b = Convert.ToDouble(gravityCalcOutput.CompressibilityFactor);
                }

                //Beta
                double beta = (double)input.PlateSize.Value / (double)input.PipeSize.Value;

                //pressure unit conversion
                double dp = Convert.ToDouble(UnitConverterCache.Convert("inH2O(60F)", "psi", input.DifferentialPressure.Value, null));
                // Pf1 is the pressure paired with the differential under the final square root.
                // For a downstream tap, the differential converted from inches of water to psi is
                // added. Example: 100 psi with a differential converting to 0.5 psi gives 100.5.
                double Pf1 = (double)input.FlowingPressure.Value;

                if (input.TapLocation.ToUpper() == "DOWN".ToString())
                {
                    Pf1 = (double)input.FlowingPressure.Value + dp;
                }
                //Reynold number protion
                double t = 0.0; double Rd = 0.0;
                // orifice_type selects the table_18 row used for interpolation: 1 for flange and
                // corner taps, 2 for pipe taps.
                int orifice_type;

                if (input.TapType.ToUpper() == "FLANGE".ToString())
                {
                    orifice_type = 1;
                    // DD, FF and HH are clamped to zero when their bases go negative, so Math.Pow
                    // never receives a negative base with a fractional exponent, which would
                    // return NaN. Example: beta 0.5 on a 4 in pipe gives DD base 0.07 + 0.125 −
                    // 0.5 < 0, so DD = 0.
                    double AA = 0.5993 + 0.007 / (double)input.PipeSize.Value;
                    double BB = (0.364 + 0.076 / System.Math.Pow((double)input.PipeSize.Value, 0.5)) * System.Math.Pow(beta, 4.0);
                    double CC = 0.4 * System.Math.Pow(1.6 - 1.0 / (double)input.PipeSize.Value, 5.0);
                    double DD = 0.07 + 0.5 / (double)input.PipeSize.Value - beta;
                    if (DD < 0.0) { DD = 0.0; }
                    else
                    { DD = System.Math.Pow(DD, 2.5); }
                    double EE = 0.009 + 0.034 / (double)input.PipeSize.Value;
                    double FF = 0.5 - beta;
                    if (FF < 0.0) { FF = 0.0; }
                    else
                    { FF = System.Math.Pow(FF, 1.5); }
                    double GG = 65.0 / System.Math.Pow((double)input.PipeSize.Value, 2.0) + 3.0;
                    double HH = beta - 0.7;
                    if (HH < 0.0) { HH = 0.0; }
                    else
                    { HH = System.Math.Pow(HH, 2.5); }
                    t = AA + BB + CC * DD - EE * FF + GG * HH;
                    Rd = 530.0 / System.Math.Pow((double)input.PipeSize.Value, 0.5);
                }
                else if (input.TapType.ToUpper() == "PIPE".ToString()) // pipe tap
                {
                    // Here only FF is clamped, becoming 0 once beta reaches 0.25. Rd for a 4 in
                    // pipe is 875/2 + 75 = 512.5.
                    orifice_type = 2;
                    double AA = 0.5925 + 0.0182 / (double)input.PipeSize.Value;
                    double BB = (0.44 - 0.06 / (double)input.PipeSize.Value) * System.Math.Pow(beta, 2.0);
                    double CC = (0.935 + 0.225 / (double)input.PipeSize.Value) * System.Math.Pow(beta, 5.0);
                    double DD = 1.35 * System.Math.Pow(beta, 14.0);
                    double EE = 1.43 / System.Math.Pow((double)input.PipeSize.Value, 0.5);
                    double FF = 0.25 - beta;
                    if (FF <= 0.0) { FF = 0.0; }
                    else
                    { FF = System.Math.Pow(FF, 2.5); }
                    t = AA + BB + CC + DD + EE * FF;
                    Rd = 875.0 / System.Math.Sqrt((double)input.PipeSize.Value) + 75.0;
                }
                else // corner tap
                {
                    // Corner taps leave t and Rd at zero, so the coefficient E is zero and the
                    // rate comes out zero; the interpolation reads the flange row.
                    orifice_type = 1;
                }

                // pp adds the tap's Rd to a cubic in beta and scales the sum by plate size.
                // Example: beta 0.5 gives 830 − 2500 + 2250 − 525 = 55. With a flange Rd of 265 on
                // a 4 in pipe and a 2 in plate, pp = 2·320 = 640, so E = t / 1.0048.
                double pp = (double)input.PlateSize.Value * (830.0 - 5000.0 * beta + 9000.0 * System.Math.Pow(beta, 2.0) - 4200.0 * System.Math.Pow(beta, 3.0) + Rd);

                double E = t / (1.0 + 15.0 * pp / (1.0e6 * (double)input.PlateSize.Value));

                //K1 with correction
                double K1 = 338.17 * System.Math.Pow((double)input.PlateSize.Value, 2.0) * E;

                //Yb*30 interpolation just according to the table_ 18 (AGA34-2003)
                if (beta <= 0.1)
                {
                    // At or below the first column, the value is 0.604 for either tap type.
                    t = 0.604;
                }
                else
                    if (beta >= 0.75)
                {
                    // Above the last column the tap type's end value is used as is.
                    t = this.table_18[orifice_type, 26];
                }
                else
                {
                    // The search finds the first column m whose beta is greater than the input,
                    // and interpolates between m−1 and m. Because beta is between 0.1 and 0.75
                    // here, it stops at some m from 1 to 26 and never reads past the table.
                    int m = 1;
                    for (; m < 27; ++m)
                    {
                        if (beta < this.table_18[0, m]) { break; }
                    }
                    // Worked example for a flange tap at beta 0.5: column 16 equals 0.5, so m is
                    // 17 (0.525). The slope is (0.628 − 0.624)/0.025 = 0.16 and the intercept
                    // 0.628 − 0.16·0.525 = 0.544, giving 0.624.
                    double k = (this.table_18[orifice_type, m] - this.table_18[orifice_type, m - 1]) / (this.table_18[0, m] - this.table_18[0, m - 1]);
                    double intercept = this.table_18[orifice_type, m] - k * this.table_18[0, m];
                    // t now holds the interpolated value. It feeds Rd = pp/(12835·d·t), which Fa
                    // then adds after dividing by √(Pf·hw).
                    t = k * beta + intercept;
                }
                //Yb*30
                Rd = pp / (12835.0 * (double)input.PlateSize.Value * t);

                // A zero flowing pressure or differential would divide by zero; the factor then
                // stays 1, so a zero differential gives a zero rate.
                double Fa = (double)input.FlowingPressure.Value * (double)input.DifferentialPressure.Value > 0.0
                    ? 1.0 + Rd / System.Math.Pow((double)input.FlowingPressure.Value * (double)input.DifferentialPressure.Value, 0.5) : 1.0;
                // specific heat ratio
                // suggested in AGA3 2012
                t = 1.3;
                // Ro divides the raw inches-of-water differential by 27.7 times the flowing
                // pressure. For example, 50 inH2O at 100 psi gives about 0.018. Here t already
                // holds 1.3 and is used as the divisor Ro/t.
                double Ro = (double)input.DifferentialPressure.Value / (27.7 * (double)input.FlowingPressure.Value);
                double Ea = 0.0;
                // Ea stays 0 for any tap location other than UP or DOWN, and for corner taps,
                // which zeroes the rate. Example for an upstream flange tap at beta 0.5 with Ro
                // 0.018: (0.41 + 0.35·0.0625)·0.018/1.3 ≈ 0.006, so Ea ≈ 0.994.
                switch (input.TapLocation.ToUpper())
                {
                    case "UP":
                        switch (input.TapType.ToUpper())
                        {
                            case "FLANGE":
                                Ea = 1.0 - (0.41 + 0.35 * System.Math.Pow(beta, 4.0)) * (Ro / t);
                                break;
                            case "PIPE":
                                Ea = 1.0 - (0.333 + 1.145 * (System.Math.Pow(beta, 2.0) + 0.7 * System.Math.Pow(beta, 5.0) + 12.0 * System.Math.Pow(beta, 13.0))) * (Ro / t);
                                break;
                        }
                        break;
                    case "DOWN":
                        switch (input.TapType.ToUpper())
                        {
                            case "FLANGE":
                                Ea = System.Math.Pow(1.0 + Ro, 0.5) - (0.41 + 0.35 * System.Math.Pow(beta, 4.0)) * (Ro / t) * System.Math.Pow(1.0 + Ro, -0.5);
                                break;
                            case "PIPE":
                                Ea = System.Math.Pow(1.0 + Ro, 0.5) - (0.333 + 1.145 * (System.Math.Pow(beta, 2.0) + 0.7 * System.Math.Pow(beta, 5.0) + 12.0 * System.Math.Pow(beta, 13.0))) * (Ro / t) * System.Math.Pow(1.0 + Ro, -0.5);
                                break;
                        }
                        break;
                }
                // acceleration due to gravity
                double g;
                // The int cast truncates latitude to whole degrees, and Abs drops its sign, at
                // every use. Latitudes from 30 to 60 inclusive use the linear form and all others
                // the cubic; both subtract 0.000094 per unit of elevation. Latitude 45 at
                // elevation 0 gives exactly 980.665, so t = 1. A latitude defaulted to 0 takes the
                // cubic branch.
                if (System.Math.Abs((int)input.Latitude.Value) >= 30 && System.Math.Abs((int)input.Latitude.Value) <= 60)
                {
                    g = 980.665 + 0.087 * (System.Math.Abs((int)input.Latitude.Value) - 45.0) - 0.000094 * (double)input.Elevation.Value;
                }
                else
                {
                    g = 978.01855 - 0.0028247 * System.Math.Abs((int)input.Latitude.Value) + 0.0020299 * System.Math.Pow((double)System.Math.Abs((int)input.Latitude.Value), 2.0) - 0.000015085 * System.Math.Pow((double)System.Math.Abs((int)input.Latitude.Value), 3.0) - 0.000094 * (double)input.Elevation.Value;
                }
                // t now holds its third meaning in this method: the gravity factor.
                t = System.Math.Pow((g / 980.665), 0.5);

                double Fl = 0.0;
                // The plate material must match one of these exact strings; any other leaves Fl at
                // 0 and the rate at 0. Fl rises linearly with flowing temperature above 528.
                // Example: stainless at 578 gives 1 + 0.0000185·50 = 1.000925.
                switch (input.OrifMaterial.ToString())
                {
                    case "STAIN_STEEL":
                        Fl = 1.0 + 0.0000185 * ((double)input.FlowingTemp.Value - 528.0);
                        break;
                    case "MONEL":
                        Fl = 1.0 + 0.0000159 * ((double)input.FlowingTemp.Value - 528.0);
                        break;
                    case "CARB_STEEL":
                        Fl = 1.0 + 0.0000112 * ((double)input.FlowingTemp.Value - 528.0);
                        break;
                }
                double Fpv;
                // A zero or negative density falls back to 1 instead of dividing by zero.
                if ((double)input.FlowingDensity.Value > 0.0)
                {
                    Fpv = System.Math.Pow((1.0 / (double)input.FlowingDensity.Value), 0.5);
                }
                else { Fpv = 1; }
                // With a base pressure of 14.73 and a base temperature of 519.67, both Fb and Ftf
                // equal 1.
                double Fb = 14.73 / (double)input.BasePressure.Value;
                double Ftf = (double)input.BaseTemp.Value / 519.67;
                double Ftb = System.Math.Pow(519.67 / (double)input.FlowingTemp.Value, 0.5);
                double Fpvb = 0.0;

                // Without a flowing compressibility, Fpvb stays 0, so the rate is 0.
                if (a != 0.0)
                {
                    Fpvb = System.Math.Sqrt(b / a);
                }

                // The factors are multiplied by √(hw·Pf1), where hw is the raw inches-of-water
                // reading and Pf1 is in psi.
                double Qg = K1 * Fa * Ea * Fb * Ftf * Ftb * Fpv * Fpvb * Fl * t / 1000.0 * System.Math.Pow((double)input.DifferentialPressure.Value * Pf1, 0.5);

                Qg *= 28.31695;

                Qg *= 24.0; //MCF/D

                // Converting double to decimal throws OverflowException if Qg is NaN, infinite, or
                // beyond decimal's range.
                output.VolumeFlowRate = (decimal)Qg;
            }
        }
    }

    /// <summary>
    /// The constructor fixes all input and output units once. Each Calculate call then refills the
    /// one shared _input from item properties and the row, runs the calculation, and writes the
    /// rate back into the same row.
    /// </summary>
    public class MeterReadAGA3_85CalcWrapper : IAnalysisAndCompAnalysisCalcWrapper
    {
        private AGA3_85Calc _calc;

        private AGA3_85CalcInput _input;
        private AGA3_85CalcOutput _output;

        private Velroren.AvocetVM.Data.ColRef.MtrReadColRef _meterReadColRef;
        private MtrReadDef _mtrReadDef;
        private GasAnalysisColRef _analysisColRef;

        private GasMeterDef _gasMeterDef = new GasMeterDef();
        private GasAnalysisDef _gasAnalysisDef = new GasAnalysisDef();

        public MeterReadAGA3_85CalcWrapper(UnitSystem unitSystem, string transactionType, bool doRounding, MtrReadColRef meterReadColRef, Velroren.AvocetVM.Data.ColRef.GasAnalysisColRef analysisColRef, CompAnalysisColRef compColRef)
        {
            // AIR_DENSITY is read here only for its unit, falling back to SpGrvG. Calculate reads
            // it again for its value, falling back to 1.0.
            UnitValue airDensItem = SystemConstantCache.GetUnitValue("AIR_DENSITY", DateTime.Now);

            _mtrReadDef = new MtrReadDef(transactionType);

            _calc = new AGA3_85Calc(transactionType, meterReadColRef, analysisColRef, compColRef);
            _input = new AGA3_85CalcInput(
                _calc,
                _gasMeterDef.PipeSize.Uom,
                _gasMeterDef.PlateSize.Uom,
                _gasMeterDef.StdTemp.Uom,
                _gasMeterDef.StdPress.Uom,
                _mtrReadDef.Temp.Uom,
                _mtrReadDef.Press.Uom,
                _mtrReadDef.DiffPress.Uom,
                _mtrReadDef.FlwGasDens.Uom,
                airDensItem != null ? airDensItem.Uom : "SpGrvG",
                _gasMeterDef.Elevation.Uom);
            // _output is reused by every call, and its Info is what Calculate returns.
            _output = new AGA3_85CalcOutput(_calc, _mtrReadDef.GasVolRate.Uom);

            _meterReadColRef = meterReadColRef;
            _analysisColRef = analysisColRef;
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, DataRow analysis, DataRow compAnalysis)
        {
            // gd starts at 0 and stays 0 for RK when no analysis row is given. The `as decimal?`
            // casts yield null when a cell holds DBNull or a non-decimal.
            decimal? gd = 0M;
            if (item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate) == "GRAVITY")
            {
                gd = row[_meterReadColRef.flw_gas_dens] as decimal?;
            }
            else
                if (item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate) == "RK")
            {
                if (analysis != null)
                {
                    gd = analysis[_analysisColRef.density] as decimal?;
                }
            }
            else
            {
                // Any other density method adds this error and returns before the calculation runs
                // or the row changes.
                _output.Info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.AGA3_85.invalidGasDensityMethod", "Configuration error, Invalid Gas Density Method for AGA3_85")));
                return _output.Info;
            }

            UnitValue airDensItem = SystemConstantCache.GetUnitValue("AIR_DENSITY", DateTime.Now);

            // Elevation and latitude default to 0 when the item has no value. The density method
            // code is passed through so the calculation picks RK or GRAVITY on the same code
            // tested above.
            _input.SetValues(
                asOfDate,
                item.GetPropertyCodeListValue(_gasMeterDef.PlateMat.Name, asOfDate),
                item.GetPropertyCodeListValue(_gasMeterDef.TapType.Name, asOfDate),
                item.GetPropertyCodeListValue(_gasMeterDef.TapLoc.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PipeSize.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.PlateSize.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
                item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
                row[_meterReadColRef.temp] as decimal?,
                row[_meterReadColRef.press] as decimal?,
                row[_meterReadColRef.diff_press] as decimal?,
                gd,
                airDensItem != null ? airDensItem.Value : 1.0M,
                item.GetPropertyDecimal(_gasMeterDef.Elevation.Name, asOfDate, 0M),
                item.GetPropertyDecimal(_gasMeterDef.Latitude.Name, asOfDate, 0M),
                item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate),
                compAnalysis);

            _calc.Calculate(_input, _output);

            // When validation failed, the row keeps whatever gas volume rate it already had.
            if (_output.Info.IsValid)
            {
                CalcUtils.TrySetValue(row, _meterReadColRef.gas_vol_rate, _mtrReadDef.GasVolRate, _output.VolumeFlowRate);
            }

            return _output.Info;
        }
    }
}
