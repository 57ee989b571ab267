using System;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Cone meter gas flow (V-cone equation, as ASME MFC-12M gives it), through the calc the cone
    /// meter read screen runs, in SI units (diameters in mm, pressures in mbar).
    /// </summary>
    public class ConeCalcTests
    {
        public ConeCalcTests()
        {
            TestUnits.Load(new[] { "m", "m", "1" }, new[] { "mm", "m", "0.001" }, new[] { "Pa", "Pa", "1" }, new[] { "mbar", "Pa", "100" });
        }

        // Hand calculation: D = 0.1 m, cone 0.07 m, beta = sqrt(1 - 0.07^2/0.1^2) = 0.714143;
        // Y = 1 - (0.649 + 0.696 beta^4) dP / (k P) with dP = 25000 Pa, P = 5000000 Pa, k = 1.3;
        // qm = pi/4 D^2 beta^2 / sqrt(1 - beta^4) * Cd * Y * sqrt(2 rho dP) with Cd 0.80, rho 40.
        [Fact]
        public void MassFlowMatchesTheConeEquation()
        {
            var calc = new ConeCalc(UnitSystem.Metric, false);
            var input = new ConeCalcInput(calc, "mm", "mm", "K", "K", "mbar", "mbar", "K", "kg/m3");
            var output = new ConeCalcOutput(calc, "kg/s");
            input.SetValues(new DateTime(2024, 1, 1), "VCONE_TPLATE", "STAIN_STEEL", "CARB_STEEL", true, 70m, 100m,
                293.15m, 293.15m, 50000m, 250m, 293.15m, 40m, 0.80m, 1.3m);
            calc.Calculate(input, output);

            double beta = Math.Sqrt(1 - 0.07 * 0.07 / (0.1 * 0.1));
            double b4 = Math.Pow(beta, 4);
            double y = 1 - (0.649 + 0.696 * b4) * 25000 / (1.3 * 5000000);
            double qm = Math.PI / 4 * 0.01 * beta * beta / Math.Sqrt(1 - b4) * 0.80 * y * Math.Sqrt(2 * 40 * 25000);
            Assert.True(output.Info.IsValid);
            Assert.Equal(qm, (double)output.MassFlowRate.Value, qm * 0.0001);
        }
    }
}
