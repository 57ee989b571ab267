using System;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Calculation;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Orifice gas flow by AGA Report No. 3 (flange taps, SI units), through the calc the orifice
    /// meter read screen runs.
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
    }
}
