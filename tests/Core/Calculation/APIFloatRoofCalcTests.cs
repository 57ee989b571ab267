using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Floating-roof correction by density difference, as the tank inventory and tank ticket
    /// screens run it on an imperial tank whose densities are kept in kg/m3: the correction is the
    /// difference between the roof reference density and the liquid density at 60 degF, both in
    /// API gravity to one decimal, times the rate per degree API (below the reference when
    /// positive, above it when negative). API gravity = 141.5 x 999.016 / (kg/m3) - 131.5.
    /// </summary>
    public class APIFloatRoofCalcTests
    {
        private static readonly DateTime Jan1 = new DateTime(2024, 1, 1);

        public APIFloatRoofCalcTests()
        {
            DataConfig.AppId = CoreTestTypes.AppId;
            ConfigCache.SetConfig(XElement.Parse("<config><application id='" + CoreTestTypes.AppId + "'><unitSystem>Imperial</unitSystem></application></config>"));
            TestUnits.Load(new[] { "kg/m3", "kg/m3", "1" }, new[] { "dAPI", "kg/m3", "0", "141360.764", "131.5", "1" });
            ItemTypeDefCache.ApplyTypeDefinitions(new TypeDefinitions
            {
                ItemDefs = new List<ItemDef> { new ItemDef { Type = "TANK" } },
                ItemPropertyDefs = new List<ItemPropertyDef>
                {
                    new ItemPropertyDef { Datatype = "TANK", Name = "ROOF_REF_DENS", Type = "NUMBER", PropertyColumn = "ROOF_REF_DENS", Uom = "kg/m3" },
                },
            });
        }

        private static APIFloatRoofCalcOutput DensityDifference(string densityUom, decimal? stdDensity, decimal? flowingDensity)
        {
            var calc = new APIFloatRoofCalc(UnitSystem.Imperial);
            var input = new APIFloatRoofCalcInput(calc, "in", "degF", densityUom, "kg/m3", "lbm", "bbl");
            var output = new APIFloatRoofCalcOutput(calc, "bbl");
            input.SetValues(Jan1, stdDensity, flowingDensity, 60m, 120m, null, 850m, 2m, 3m);
            calc.Calculate(input, output);
            return output;
        }

        // Roof reference 850 kg/m3 = 34.8 API; liquid 35.0 API at 60 degF; -0.2 API times 3 bbl
        // above the reference gives 0.6 bbl.
        [Fact]
        public void RoofReferenceDensityIsTakenInTheUnitItWasConvertedTo()
        {
            var output = DensityDifference("dAPI", 35m, null);

            Assert.True(output.Info.IsValid);
            Assert.Equal(0.6m, output.CorrectionVolume);
            Assert.Equal(Jan1, output.AsOfDate);
        }

        // 849 kg/m3 observed at 60 degF is 35.0 API.
        [Fact]
        public void FlowingDensityEnteredInKgM3IsCorrectedAsApiGravity()
        {
            var output = DensityDifference("kg/m3", null, 849m);

            Assert.True(output.Info.IsValid);
            Assert.Equal(0.6m, output.CorrectionVolume);
        }
    }
}
