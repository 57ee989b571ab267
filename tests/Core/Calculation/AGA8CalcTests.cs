using System;
using System.Text;
using Velroren.AvocetVM.Calculation.Core;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Gas compressibility by AGA Report No. 8, through the calcs the gas meter screens run.
    /// Test gas (mole fractions): methane 0.90, nitrogen 0.05, carbon dioxide 0.02, ethane 0.03.
    /// Reference values worked out independently:
    /// - at 288.15 K and 101.325 kPa, ISO 6976 summation factors (sqrt b: CH4 0.0447, N2 0.0173,
    ///   CO2 0.0748, C2H6 0.0922) give sum x sqrt(b) = 0.045357, Z = 1 - 0.045357^2 = 0.997943;
    ///   molar mass 17.621675 g/mol, so the density is 17.621675 * 101.325 / (0.997943 * 8.31451 *
    ///   288.15) = 0.74688 kg/m3; with Z(air) = 0.99958 and M(air) = 28.9625 the relative density
    ///   is 17.621675 / 28.9625 * 0.99958 / 0.997943 = 0.609429;
    /// - at 300 K and 6 MPa the GERG-2008 reference equation (ISO 20765-2) gives Z = 0.90186, which
    ///   the gross method meets within the 0.1 % that AGA8 states for pipeline gas in its normal range.
    /// The detail method is checked against the standard's own worked example (400 K, 50 MPa).
    /// </summary>
    public class AGA8CalcTests
    {
        private static readonly DateTime AsOf = new DateTime(2024, 1, 1);

        private static ComponentFractionDictionary TestGas()
        {
            var gas = new ComponentFractionDictionary();
            gas[ComponentMolecule.C1] = 0.90m;
            gas[ComponentMolecule.N2] = 0.05m;
            gas[ComponentMolecule.CO2] = 0.02m;
            gas[ComponentMolecule.C2] = 0.03m;
            return gas;
        }

        private static AGA8DetailCalcOutput Detail(decimal flowingPress, decimal flowingTemp)
        {
            var calc = new AGA8DetailCalc();
            var input = new AGA8DetailCalcInput(calc, "MPa", "K", "MPa", "K", "MPa", "K", "MPa", "K");
            var output = new AGA8DetailCalcOutput(calc, "Euc", "kg/m3", "Euc", "kg/m3", "Euc", "kg/m3");
            input.SetValues(AsOf, 0.101325m, 288.15m, 0.101325m, 288.15m, flowingPress, flowingTemp, 0.101325m, 288.15m, TestGas());
            calc.Calculate(input, output);
            return output;
        }

        private static AGA8GrossCalcOutput Gross(AGA8GrossCalcMethod method, decimal? heatingValue)
        {
            var calc = new AGA8GrossCalc();
            var input = new AGA8GrossCalcInput(calc, "SpGrvG", "kJ/dm3", "MPa", "K", "MPa", "K", "MPa", "K", "MPa", "K");
            var output = new AGA8GrossCalcOutput(calc, "Euc", "kg/m3", "Euc", "kg/m3", "Euc", "kg/m3");
            input.SetValues(AsOf, method, 0.609429m, heatingValue, 0.101325m, 288.15m, 0.101325m, 288.15m, 6m, 300m, 0.101325m, 288.15m, TestGas());
            calc.Calculate(input, output);
            return output;
        }

        // The standard's worked example: its 21-component gas (in the method's component order)
        // at 400 K and 50 MPa has molar mass 20.54333051 g/mol, molar density 12.80792403648801
        // mol/dm3 and Z = 1.173801364147326.
        [Fact]
        public void DetailMethodGivesTheStandardsWorkedExample()
        {
            double[] x = { 0.77824, 0.02, 0.06, 0.08, 0.03, 0.0001, 0.0025, 0.004, 0.002, 0.005, 0.0015,
                0.003, 0.0005, 0.00165, 0.00215, 0.00088, 0.00024, 0.00015, 0.00009, 0.007, 0.001 };
            double standardTemp = 288.15, standardPress = 0.101325;
            double z = 0, f2 = 0, f3 = 0, f4 = 0, f5 = 0, f6 = 0, f7 = 0, f8 = 0, molarMass = 0, f10 = 0, molarDensity = 0;
            var errors = new StringBuilder();
            var warnings = new StringBuilder();

            new CompressibilityFactorCalc().DetailCharacterization(x, 400, 50, 288.15, 0.101325, 288.15, 0.101325,
                ref standardTemp, ref standardPress, ref z, ref f2, ref f3, ref f4, ref f5, ref f6, ref f7, ref f8,
                ref molarMass, ref f10, ref molarDensity, ref errors, ref warnings);

            Assert.Equal(string.Empty, errors.ToString());
            Assert.Equal(20.54333051, molarMass, 1e-8);
            Assert.Equal(12.80792403648801, molarDensity, 1e-9);
            Assert.Equal(1.173801364147326, z, 1e-9);
        }

        [Fact]
        public void DetailMethodMatchesReferenceValuesAtBaseConditions()
        {
            var output = Detail(6m, 300m);

            Assert.True(output.Info.IsValid);
            Assert.Equal(0.997943, (double)output.BaseCompressibility.Value, 0.0001);
            Assert.Equal(0.74688, (double)output.BaseDensity.Value, 0.0004);
        }

        [Fact]
        public void GrossMethodFromRelativeDensityAndDiluentsMatchesReferenceValue()
        {
            var output = Gross(AGA8GrossCalcMethod.N2FracAndCO2FracAndRelativeDensity, null);

            Assert.True(output.Info.IsValid);
            Assert.Equal(0.90186, (double)output.FlowingCompressibility.Value, 0.0009);
            Assert.Equal(0.997943, (double)output.BaseCompressibility.Value, 0.0001);
        }

        // Heating value at 288.15 K and 101.325 kPa from the molar heating values (ISO 6976, 25 degC
        // combustion: CH4 890.63, C2H6 1560.69 kJ/mol): (0.90 * 890.63 + 0.03 * 1560.69) * 101.325 /
        // (0.997943 * 8.31451 * 288.15) = 35.953 kJ/dm3.
        [Fact]
        public void GrossMethodFromHeatingValueSolvesTheSameGas()
        {
            var output = Gross(AGA8GrossCalcMethod.HeatingValueAndCO2FracAndRelativeDensity, 35.953m);

            Assert.True(output.Info.IsValid);
            Assert.Equal(0.90186, (double)output.FlowingCompressibility.Value, 0.0009);
        }

        [Fact]
        public void GrossMethodRejectsAnUnspecifiedMethodAndLeavesNoValues()
        {
            var output = Gross(AGA8GrossCalcMethod.Unspecified, null);

            Assert.False(output.Info.IsValid);
            Assert.NotEmpty(output.Info.Errors);
            Assert.Null(output.FlowingCompressibility);
        }
    }
}
