using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.ItemCore;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Orifice gas flow by AGA Report No. 3 (flange taps, SI units), through the calc the orifice
    /// meter read screen runs, and by the AGA3 (1985) and ISO 5167 calcs it can run instead.
    /// </summary>
    public class AGA3CalcTests
    {
        private const double D = 0.1;          // pipe bore, m
        private const double Bore = 0.05;      // orifice bore, m (beta 0.5)
        private const double P1 = 5000000;     // upstream static pressure, Pa
        private const double DeltaP = 25000;   // differential, Pa
        private const double Rho = 40;         // flowing density, kg/m3
        private const double Mu = 0.00001;     // viscosity, Pa.s
        private const double K = 1.3;          // isentropic exponent

        /// <summary>
        /// Hand calculation by the published equations: Ev = 1/sqrt(1 - b^4),
        /// Y = 1 - (0.41 + 0.35 b^4) dP / (k P1), qm = pi/4 Cd Ev Y d^2 sqrt(2 rho dP), and the
        /// Reader-Harris/Gallagher coefficient (flange taps, D > 2.8 in so M1 = 0):
        /// Cd = 0.5961 + 0.0291 b^2 - 0.229 b^8 + (0.0433 + 0.0712 e^(-8.5 L) - 0.1145 e^(-6 L))
        /// (1 - 0.23 A) b^4/(1 - b^4) - 0.0116 (M2 - 0.52 M2^1.3) b^1.1 (1 - 0.14 A)
        /// + 0.000511 (1e6 b/Re)^0.7 + (0.021 + 0.0049 A) b^4 (1e6/Re)^0.35,
        /// with L = 0.0254/D, M2 = 2 L/(1 - b), A = (19000 b/Re)^0.8, Re = 4 qm/(pi mu D),
        /// solved by repeated substitution.
        /// </summary>
        private static double HandMassFlow(out double cd)
        {
            double b = Bore / D;
            double b4 = Math.Pow(b, 4);
            double ev = 1 / Math.Sqrt(1 - b4);
            double y = 1 - (0.41 + 0.35 * b4) * DeltaP / (K * P1);
            double l = 0.0254 / D;
            double m2 = 2 * l / (1 - b);
            cd = 0.6;
            double qm = 0;
            for (int i = 0; i < 100; i++)
            {
                qm = Math.PI / 4 * cd * ev * y * Bore * Bore * Math.Sqrt(2 * Rho * DeltaP);
                double re = 4 * qm / (Math.PI * Mu * D);
                double a = Math.Pow(19000 * b / re, 0.8);
                cd = 0.5961 + 0.0291 * b * b - 0.229 * Math.Pow(b, 8)
                    + (0.0433 + 0.0712 * Math.Exp(-8.5 * l) - 0.1145 * Math.Exp(-6.0 * l)) * (1 - 0.23 * a) * b4 / (1 - b4)
                    - 0.0116 * (m2 - 0.52 * Math.Pow(m2, 1.3)) * Math.Pow(b, 1.1) * (1 - 0.14 * a)
                    + 0.000511 * Math.Pow(1e6 * b / re, 0.7) + (0.021 + 0.0049 * a) * b4 * Math.Pow(1e6 / re, 0.35);
            }
            return qm;
        }

        private static AGA3CalcOutput Run(string tapType, decimal? measuredTemp = 293.15m)
        {
            var calc = new AGA3Calc(UnitSystem.Metric, false);
            var input = new AGA3CalcInput(calc, "m", "m", "K", "K", "K", "Pa", "Pa", "kg/m3", "Pa.s");
            var output = new AGA3CalcOutput(calc, "kg/s");
            input.SetValues(new DateTime(2024, 1, 1), "STAIN_STEEL", "CARB_STEEL", tapType, "UP", true,
                (decimal)Bore, (decimal)D, measuredTemp, measuredTemp, 293.15m, (decimal)P1, (decimal)DeltaP, (decimal)Rho, (decimal)Mu, (decimal)K);
            calc.Calculate(input, output);
            return output;
        }

        [Fact]
        public void MassFlowAndDischargeCoefficientMatchTheHandCalculation()
        {
            double cd;
            double qm = HandMassFlow(out cd);

            var output = Run("FLANGE");

            Assert.True(output.Info.IsValid);
            Assert.Equal(cd, (double)output.CoefficientOfDischarge.Value, 0.00005);
            Assert.Equal(qm, (double)output.MassFlowRate.Value, qm * 0.0001);
        }

        // Plate and pipe measured at the 20 degC reference when no measurement temperature is
        // given, so at a flowing 293.15 K the bores need no thermal correction.
        [Fact]
        public void MissingMeasurementTemperaturesDefaultToTwentyDegreesCelsius()
        {
            double cd;
            double qm = HandMassFlow(out cd);

            var output = Run("FLANGE", null);

            Assert.True(output.Info.IsValid);
            Assert.Equal(qm, (double)output.MassFlowRate.Value, qm * 0.0001);
        }

        [Fact]
        public void PipeTapsAreRejected()
        {
            var output = Run("PIPE");

            Assert.False(output.Info.IsValid);
            Assert.Null(output.MassFlowRate);
        }

        private static AGA3_85CalcOutput RunAGA3_85(double plate, double pipe, double pf, double hw)
        {
            TestUnits.Load(new[] { "psi", "Pa", "6894.757" }, new[] { "inH2O(60F)", "Pa", "248.84" },
                new[] { "SpGrvG", "kg/m3", "1.225" }, new[] { "lbm/ft3", "kg/m3", "16.018463" });
            ItemTypeDefCache.ApplyTypeDefinitions(new TypeDefinitions
            {
                ItemDefs = new List<ItemDef> { new ItemDef { Type = "MTR_READ" } },
                ItemPropertyDefs = new List<ItemPropertyDef> { new ItemPropertyDef { Datatype = "MTR_READ", Name = "FLW_GAS_DENS", Type = "NUMBER", PropertyColumn = "FLW_GAS_DENS", Uom = "SpGrvG" } },
            });
            var calc = new AGA3_85Calc("MTR_READ", null, null, null);
            var input = new AGA3_85CalcInput(calc, "in", "in", "degR", "psi", "degR", "psi", "inH2O(60F)", "SpGrvG", "SpGrvG", "in");
            var output = new AGA3_85CalcOutput(calc, "m3/d");
            input.SetValues(new DateTime(2024, 1, 1), "CARB_STEEL", "PIPE", "UP", (decimal)pipe, (decimal)plate, 519.67m, 14.73m, 519.67m,
                (decimal)pf, (decimal)hw, 0.6m, 1m, 0m, 45m, "GRAVITY", null);
            calc.Calculate(input, output);
            return output;
        }

        // AGA3 (1985) pipe taps: Fr = 1 + b / sqrt(hw Pf), b = E / (12835 d K),
        // E = d (830 - 5000 beta + 9000 beta^2 - 4200 beta^3 + 875 / sqrt(D) + 75). Two readings of
        // one meter differ only in Fr, Y and sqrt(hw), so their ratio gives b and so the tabled K,
        // which for pipe taps rises from 0.988 at beta 0.7 (plate 1.8 in: beta 0.72; 1.875 in: 0.75).
        [Theory]
        [InlineData(1.8)]
        [InlineData(1.875)]
        public void AGA3_85PipeTapsAboveBeta07UseTheRisingTableValue(double d)
        {
            double pipe = 2.5, beta = d / pipe, pf = 50;
            Func<double, double> rateOverYRootHw = hw =>
            {
                double y = 1 - (0.333 + 1.145 * (beta * beta + 0.7 * Math.Pow(beta, 5) + 12 * Math.Pow(beta, 13))) * hw / (27.7 * pf) / 1.3;
                return (double)RunAGA3_85(d, pipe, pf, hw).VolumeFlowRate.Value / (y * Math.Sqrt(hw));
            };

            double r = rateOverYRootHw(4) / rateOverYRootHw(100);
            double b = (r - 1) / (1 / Math.Sqrt(pf * 4) - r / Math.Sqrt(pf * 100));
            double e = d * (830 - 5000 * beta + 9000 * beta * beta - 4200 * Math.Pow(beta, 3) + 875 / Math.Sqrt(pipe) + 75);
            Assert.InRange(e / (12835 * d * b), 0.988, 1.11);
        }

        [Fact]
        public void AGA3_85ZeroDifferentialGivesNoFlow()
        {
            var output = RunAGA3_85(1.0, 2.0, 50, 0);

            Assert.True(output.Info.IsValid);
            Assert.Equal(0m, output.VolumeFlowRate);
        }

        [Fact]
        public void ISO5167ZeroDifferentialGivesNoFlow()
        {
            var calc = new ISO5167FlowRateCalc();
            var input = new ISO5167FlowRateCalcInput(calc, "K", "K", "Pa", "Pa", "kg/m3", "m", "K", "1/K", "m", "K", "1/K", "Pa.s");
            var output = new ISO5167FlowRateCalcOutput(calc, "kg/s", "m3/s");
            input.SetValues(new DateTime(2024, 1, 1), null, 293.15m, (decimal)P1, 0m, (decimal)Rho, "STAIN_STEEL", (decimal)Bore, 293.15m, null,
                "CARB_STEEL", (decimal)D, 293.15m, null, "FLANGE", "UP", (decimal)Mu, (decimal)K, "GAS", null);

            calc.Calculate(input, output);

            Assert.True(output.Info.IsValid);
            Assert.Equal(0m, output.MassRate);
        }
    }
}
