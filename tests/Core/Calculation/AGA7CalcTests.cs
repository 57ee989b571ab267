using System;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Turbine gas meter volume by AGA Report No. 7, the two calcs the gas meter read runs for the
    /// AGA7 volume method: indicated volume = pulses / K-factor, then base volume
    /// Vb = Vf (Pf / Pb) (Tb / Tf) (Zb / Zf).
    /// </summary>
    public class AGA7CalcTests
    {
        private static readonly DateTime AsOf = new DateTime(2024, 1, 1);

        // 125000 pulses at 500 pulses/m3 = 250 m3 at flowing conditions; to 101325 Pa and 288.15 K:
        // 250 * (2101325 / 101325) * (288.15 / 293.15) * (0.998 / 0.960) = 5298.05 m3.
        [Fact]
        public void PulsesGiveTheFlowingVolumeAndItsBaseVolume()
        {
            var turbine = new TurbineMeterCalc(UnitSystem.Metric);
            var tIn = new TurbineMeterCalcInput(turbine, "1/m3");
            var tOut = new TurbineMeterCalcOutput(turbine, "m3");
            tIn.SetValues(AsOf, 500m, 125000m);
            turbine.Calculate(tIn, tOut);

            var cond = new GasConditionCalc(UnitSystem.Metric);
            var cIn = new GasConditionCalcInput(cond, "Pa", "Pa", "K", "K", "m3", "MJ", "J/m3");
            var cOut = new GasConditionCalcOutput(cond, "m3", "MJ", "J/m3");
            cIn.SetValues(AsOf, 2101325m, 101325m, 293.15m, 288.15m, 0.960m, 0.998m, tOut.Volume, null, null);
            cond.Calculate(cIn, cOut);

            Assert.Equal(250m, tOut.Volume);
            double expected = 250 * (2101325.0 / 101325) * (288.15 / 293.15) * (0.998 / 0.960);
            Assert.Equal(expected, (double)cOut.Volume.Value, 0.01);
        }

        [Fact]
        public void MissingPulseCountGivesNoVolume()
        {
            var turbine = new TurbineMeterCalc(UnitSystem.Metric);
            var tIn = new TurbineMeterCalcInput(turbine, "1/m3");
            var tOut = new TurbineMeterCalcOutput(turbine, "m3");
            tIn.SetValues(AsOf, 500m, null);
            turbine.Calculate(tIn, tOut);

            Assert.False(tOut.Info.IsValid);
            Assert.Null(tOut.Volume);
        }

        [Fact]
        public void ZeroPulseFactorGivesAWarningAndNoVolume()
        {
            var turbine = new TurbineMeterCalc(UnitSystem.Metric);
            var tIn = new TurbineMeterCalcInput(turbine, "1/m3");
            var tOut = new TurbineMeterCalcOutput(turbine, "m3");
            tIn.SetValues(AsOf, 0m, 125000m);
            turbine.Calculate(tIn, tOut);

            Assert.False(tOut.Info.IsValid);
            Assert.Null(tOut.Volume);
        }
    }
}
