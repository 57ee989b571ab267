/*
 * Computes orifice-plate mass and volume flow rates from a differential-pressure reading using the
 * ISO 5167 orifice equations. Calculate validates the input and corrects the pipe and plate bores
 * for thermal expansion, taking each coefficient from a material table or from the input. It then
 * forms the diameter ratio and, for non-liquids, the expansibility factor. It alternates between
 * mass rate and Reynolds number, calling CalculateDischargeCoefficient on each pass, until an
 * extrapolated error estimate meets the tolerance. The static constructor fills the material table
 * once, and every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class ISO5167FlowRateCalc : ICalc<ISO5167FlowRateCalcInput, ISO5167FlowRateCalcOutput>
    {
        const decimal m_PI = 3.1415926535897932384626433833M;
        public string LengthUom = "m";
        /// <summary>
        /// The differential is converted from DifferentialPressureUom to PressureUom before it is
        /// added to the flowing pressure for downstream taps.
        /// </summary>
        public string PressureUom = "Pa";
        public string DifferentialPressureUom = "Pa";
        public string DensityUom = "kg/m3";
        public string MassRateUom = "kg/s";
        public string VolRateUom = "m3/s";
        public string TemperatureUom = "K";
        public string ViscosityUom = "Pa.s";
        public string ThermalExpansionUom = "1/K";

        /// <summary>
        /// Indices into the three-slot history of mass-rate iterates: oldest, previous and latest.
        /// </summary>
        private const int m_I_MINUS_2 = 0, m_I_MINUS_1 = 1, m_I = 2;

        /// <summary>
        /// Linear expansion coefficients in 1/K, keyed by material code with the default
        /// case-sensitive string comparer; a known key overrides any coefficient supplied in the
        /// input.
        /// </summary>
        static Dictionary<string, decimal> _expansionCoeffientLookup;

        static ISO5167FlowRateCalc()
        {
            _expansionCoeffientLookup = new Dictionary<string, decimal>();
            _expansionCoeffientLookup.Add("STAIN_STEEL", 0.00001665m);
            _expansionCoeffientLookup.Add("MONEL", 0.0000143m);
            _expansionCoeffientLookup.Add("CARB_STEEL", 0.00001116m);
        }

        public bool IsKnownThermalExpansion(string product)
        {
            // Tells callers whether a material code will replace a supplied coefficient;
            // Dictionary.ContainsKey throws on a null key, so Calculate checks for null before
            // looking up.
            return _expansionCoeffientLookup.ContainsKey(product);
        }

        /// <summary>
        /// lineSize is the corrected pipe bore in metres and betaRatio is the diameter ratio, which
        /// must be below 1. A null Reynolds number leaves out every Reynolds-dependent term.
        /// Example: corner taps, β = 0.5, bore ≥ 0.07112 m, no Reynolds number gives 0.5961 +
        /// 0.0261·0.25 − 0.216·0.00390625 = 0.60178.
        /// </summary>
        private decimal? CalculateDischargeCoefficient(string tapType, decimal? lineSize, decimal? betaRatio, decimal? dReynoldsNumber)
        {
            decimal? l1 = 0.0M;
            decimal? l0 = 0.0M;
            decimal? A;
            decimal? B;

            decimal? Y;
            decimal? X;
            decimal? Z;
            decimal? W;
            decimal? AA;
            decimal? AC;
            decimal? AD;
            decimal? AE;
            decimal? AF;
            decimal? AG;
            decimal? AH;
            decimal? AI;
            decimal? AJ;
            decimal? AK;
            decimal? AL;
            decimal? AM;

            // Sets the tap spacings l1 and l0 relative to the bore; an unrecognised tap type gets
            // the corner values of zero. For flange taps on a 0.1 m bore, l1 = l0 = 0.254.
            switch (tapType)
            {
                case "CORNER":
                    l1 = 0.0M;
                    l0 = 0.0M;
                    break;
                case "FLANGE":
                    l1 = 0.0254M / lineSize;
                    l0 = l1;
                    break;
                case "DANDDOVER2":
                    l1 = 1.0M;
                    l0 = 0.47M;
                    break;
                default:
                    l1 = 0.0M;
                    l0 = 0.0M;
                    break;
            }


            // A = 2·l0 / (1 − β), the downstream spacing term used in the −0.031 correction
            // further down.
            A = 2.0M * l0;
            B = 1.0M - betaRatio;
            A = A / B;

            Y = 0.0M;

            // With no Reynolds number, or a zero one from a zero differential, the A term is 0.
            // The coefficient then drops every Reynolds-dependent term.
            if (dReynoldsNumber > 0.0M)
            {
                X = 19000.0M * betaRatio;
                Y = X / dReynoldsNumber;
                // Y = (19000β/Re)^0.8; it is both scaled by 0.11 in the tap term and part of the
                // β^3.5 Reynolds term.
                Y = (decimal)Math.Pow((double)Y.Value, 0.8f);
            }

            AM = 0.5961M;
            AK = 0.0261M * betaRatio;
            AI = AK * betaRatio;
            AE = AM + AI;
            AC = 0.216M * (decimal)Math.Pow((double)betaRatio.Value, 8.0);
            AA = AE - AC;
            Z = 0.043M;
            X = 0.080M;
            W = -10.0M;
            B = W * l1;
            // Tap-spacing coefficient 0.043 + 0.080e^(−10·l1) − 0.123e^(−7·l1); for corner taps
            // (l1 = 0) it cancels to zero.
            W = Z + X * (decimal)Math.Exp((double)B.Value);
            Z = 0.123M;
            X = -7.0M;
            B = X * l1;
            X = W - Z * (decimal)Math.Exp((double)B.Value);
            W = 1.0M - 0.11M * Y;
            AF = X * W;
            // Multiplies the tap coefficient by β⁴/(1 − β⁴) to give the upstream tap term.
            AC = (decimal)Math.Pow((double)betaRatio.Value, 4.0) / (1.0M - (decimal)Math.Pow((double)betaRatio.Value, 4.0));
            AD = AF * AC;
            AG = AA + AD;
            X = 0.031M;
            // Subtracts 0.031·(A − 0.8·A^1.1)·β^1.3; this is zero when l0 is zero.
            Z = 0.8M * (decimal)Math.Pow((double)A.Value, 1.1f);
            W = A - Z;
            AI = X * W;
            AL = (decimal)Math.Pow((double)betaRatio.Value, 1.3f);
            AK = AI * AL;
            AM = AG - AK;

            // Small-pipe correction below 0.07112 m: adds 0.011·(0.75 − β)·(2.8 − D/0.0254). For D
            // = 0.05 m and β = 0.5 that is 0.00275 · 0.8315 ≈ 0.00229.
            if (lineSize < 0.07112M)
            {
                X = 0.011M * (0.75M - betaRatio);
                Z = 2.8M - lineSize / 0.0254M;
                AM = AM + X * Z;
            }

            if (dReynoldsNumber > 0.0M)
            {
                // Adds 0.000521·(10⁶β/Re)^0.7 and (0.0188 + 0.0063Y)·β^3.5·(10⁶/Re)^0.3.
                B = 1000000.0M * betaRatio / dReynoldsNumber;
                B = 0.000521M * (decimal)Math.Pow((double)B.Value, 0.7f);
                AH = AM + B;
                AI = 0.0188M;
                AJ = 0.0063M;
                AK = AJ * Y;
                AL = AI + AK;
                AC = (decimal)Math.Pow((double)betaRatio.Value, 3.5);
                AD = AL * AC;
                B = (decimal)Math.Pow((double)(1000000.0M / dReynoldsNumber.Value), 0.3f);
                AE = AD * B;
                AF = AH + AE;
                AM = AF;
            }

            return AM;
        }

        public void Calculate(ISO5167FlowRateCalcInput input, ISO5167FlowRateCalcOutput output)
        {
            // Output is cleared first, so an early return on a validation or coefficient error
            // leaves only AsOfDate and the messages in Info.
            output.ClearValues();
            output.AsOfDate = input.AsOfDate;
            input.Validate(output.Info);

            if (output.Info.IsValid)
            {
                decimal? expansion;

                if (input.PipeMaterial != null)
                {
                    if (_expansionCoeffientLookup.ContainsKey(input.PipeMaterial))
                        expansion = _expansionCoeffientLookup[input.PipeMaterial];
                    else
                        expansion = input.PipeCoefficientOfThermalExpansion;
                }
                else
                {
                    expansion = input.PipeCoefficientOfThermalExpansion;
                }
                // Without a coefficient the bore cannot be corrected, so the calculation stops
                // with an error.
                if (!expansion.HasValue)
                {
                    output.Info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.PipeThermalCoeffMissing", "Pipe thermal expansion coefficient not defined"))); return;
                }


                decimal? pipeDiameterAdjust;

                // Bore at flowing temperature is D·(1 + α·ΔT). Example: 0.1 m carbon steel
                // measured 50 K colder gives 0.1·(1 + 0.00001116·50) = 0.1000558 m.
                decimal? tmp = expansion * (input.FlowingTemp - input.PipeMeasurementTemperature);
                pipeDiameterAdjust = input.PipeDiameter * (1.0m + tmp);

                decimal? expansionOrifice;

                if (input.PlateMaterial != null)
                {
                    if (_expansionCoeffientLookup.ContainsKey(input.PlateMaterial))
                        expansionOrifice = _expansionCoeffientLookup[input.PlateMaterial];
                    else
                        expansionOrifice = input.PlateCoefficientOfThermalExpansion;
                }
                else
                {
                    expansionOrifice = input.PlateCoefficientOfThermalExpansion;
                }
                if (!expansionOrifice.HasValue)
                {
                    output.Info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.ISO5167.PlateThermalCoeffMissing", "Plate thermal expansion coefficient not defined"))); return;
                }

                decimal? tmpOrifice = expansionOrifice * (input.FlowingTemp - input.PlateMeasurementTemperature);
                decimal? plateDiameterAdjust = input.PlateDiameter * (1.0m + tmpOrifice);

                decimal? dd = null;
                // dd is the diameter ratio β from the two corrected bores.
                dd = plateDiameterAdjust / pipeDiameterAdjust;

                decimal? expansionFactor = 1.0M;

                // The comparison ignores letter case, and FluidType must be non-null here.
                // Example: β = 0.5, Δp = 10000 Pa, κ = 1.3 and p₁ = 10⁶ Pa give 1 −
                // 0.431875·0.0076923 ≈ 0.99668.
                if (input.FluidType.ToUpper() != "LIQUID")
                {
                    var tmp2 = 0.41M + 0.35M * (decimal)Math.Pow((double)dd.Value, 4.0);

                    var tmp3 = input.DiffPress
                                / (input.IsentropicExponent * _GetUpstreamPressure(input));

                    var tmp4 = tmp2 * tmp3;

                    var calc = 1.0M - tmp4;

                    expansionFactor = calc;
                }

                decimal eps = (decimal)Math.Sqrt((double)(1.0M - (decimal)Math.Pow((double)dd.Value, 4.0)));

                // Expansion factor divided by √(1 − β⁴), times π/4.
                decimal? D = expansionFactor / eps * 0.7853981633974483096156608458M;

                decimal tmp5 = (decimal)Math.Pow((double)plateDiameterAdjust.Value, 2.0);
                decimal? tmp6 = D * tmp5;

                decimal? Q1 = (decimal)2 * input.DiffPress;

                decimal? tmp7 = Q1 * input.FlowingDensity;

                decimal? tmp8 = (decimal)Math.Sqrt((double)tmp7.Value);

                // Q0 is the mass rate per unit discharge coefficient, ε·(π/4)·d²·√(2Δpρ)/√(1 −
                // β⁴), so each iterate is simply Cd·Q0.
                decimal? Q0 = tmp6 * tmp8;

                //compute discharge coefficient
                decimal? Cd = CalculateDischargeCoefficient(input.TapType, pipeDiameterAdjust, dd, null);

                decimal?[] dR = new decimal?[3];
                dR[m_I_MINUS_2] = 0.0M;
                dR[m_I_MINUS_1] = 0.0M;
                dR[m_I] = 0.0M;
                dR[m_I_MINUS_2] = Cd * Q0;

                decimal? tmp9 = 4.0M * dR[m_I_MINUS_2];
                decimal? tmp10 = m_PI * pipeDiameterAdjust;

                decimal? tmp11 = tmp10 * input.Viscosity;

                // Re = 4·qm/(π·D·μ); for 1 kg/s, D = 0.1 m and μ = 10⁻⁵ Pa·s this is about
                // 1.27·10⁶.
                decimal? Re = tmp9 / tmp11;

                Cd = CalculateDischargeCoefficient(input.TapType, pipeDiameterAdjust, dd, Re);
                dR[m_I_MINUS_1] = Cd * Q0;

                // Repeats until the Aitken-style estimate of the remaining error, relative to the
                // latest mass rate, is at or below input.Tolerance. There is no iteration limit,
                // so a tolerance that is never met keeps the loop running. A zero differential
                // gives Q0 = 0 and skips it, leaving the mass rate at zero.
                while (Q0 > 0.0M)
                {
                    decimal? tmp12 = 4.0M * dR[m_I_MINUS_1];
                    decimal? tmp13 = m_PI * pipeDiameterAdjust;

                    decimal? tmp14 = tmp13 * input.Viscosity;

                    Re = tmp12 / tmp14;

                    Cd = CalculateDischargeCoefficient(input.TapType, pipeDiameterAdjust, dd, Re);
                    dR[m_I] = Cd * Q0;

                    // Dividing by the latest iterate makes the estimate relative to the current
                    // mass rate.
                    decimal? eta = 1.0M / dR[m_I];

                    decimal? tmp15 = dR[m_I] - dR[m_I_MINUS_1];
                    decimal tmp16 = (decimal)Math.Pow((double)tmp15.Value, 2.0);

                    decimal? tmp17 = 2.0M * dR[m_I_MINUS_1];

                    decimal? tmp18 = dR[m_I] + dR[m_I_MINUS_2];

                    decimal? tmp19 = tmp17 - tmp18;

                    decimal? tmp20 = tmp16 / tmp19;

                    decimal? accuracy = eta * tmp20;

                    if (accuracy <= input.Tolerance)
                        break;

                    // Shifts the history so the next pass has three consecutive iterates.
                    dR[m_I_MINUS_2] = dR[m_I_MINUS_1];
                    dR[m_I_MINUS_1] = dR[m_I];
                }

                output.MassRate = dR[m_I];

                output.FlowingVolRate = output.MassRate / input.FlowingDensity;

                // Re here comes from the previous iterate, the one used to compute this final Cd.
                // When Q0 is zero, Re is 0 and Cd has no Reynolds terms.
                output.CoefficientOfDischarge = Cd;
                output.ReynoldsNumber = Re;
            }
        }

        /// <summary>
        /// A "DOWN" tap location means the flowing pressure was taken downstream, so the converted
        /// differential is added to get the upstream value. "UP", any other value and null (a null
        /// string switch falls to default) use the flowing pressure as it is.
        /// </summary>
        private decimal? _GetUpstreamPressure(ISO5167FlowRateCalcInput input)
        {
            decimal? up = null;
            switch (input.TapLocation)
            {
                case "DOWN":
                    decimal? dp = UnitConverterCache.Convert(DifferentialPressureUom, PressureUom, input.DiffPress, null);
                    decimal? fp = input.FlowingPress;

                    up = fp + dp;
                    break;
                case "UP":
                default:
                    up = input.FlowingPress;
                    break;
            }
            return up;
        }
    }
}
