/*
 * Registers GAS_METER and MTR_READ item types with a unit for each property, plus a kg/m3 and
 * lbm/ft3 density catalogue, then runs the meter-reading wrappers and the gas calculators against
 * them. Readings sit in an untyped DataTable whose decimal columns carry MTR_READ property names.
 * A wrapper reads its inputs from one row through an MtrReadColRef, writes its results back into
 * that same row and returns an info object whose IsValid the tests check. xUnit builds a new
 * instance for each test, so the constructor resets the shared static configuration before every
 * test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Gas meter reading steps as the gas meter screen runs them (imperial units): the conversion
    /// of a volume between contract and standard conditions, V2 = V1 (P1/P2) (T2/T1) (Z2/Z1), and
    /// the gravity-correlation Z factor.
    /// </summary>
    public class GasMeterReadCalcTests
    {
        private static readonly DateTime Jan1 = new DateTime(2024, 1, 1);

        public GasMeterReadCalcTests()
        {
            DataConfig.AppId = CoreTestTypes.AppId;
            // Each unit is (id, base id, B), so with A = 0, C = 1 and D = 0 a value in lbm/ft3 is
            // 16.018463 x in kg/m3.
            TestUnits.Load(new[] { "kg/m3", "kg/m3", "1" }, new[] { "lbm/ft3", "kg/m3", "16.018463" });
            // The property definitions give each MTR_READ or GAS_METER column its unit. The CODE
            // properties, such as the density method GAS_DENS_M, and the Z factors are unitless.
            ItemTypeDefCache.ApplyTypeDefinitions(new TypeDefinitions
            {
                ItemDefs = new List<ItemDef> { new ItemDef { Type = "GAS_METER" }, new ItemDef { Type = "MTR_READ" } },
                ItemPropertyDefs = new List<ItemPropertyDef>
                {
                    Prop("GAS_METER", "GAS_DENS_M", "CODE", null), Prop("GAS_METER", "TYPE", "CODE", null), Prop("GAS_METER", "TAP_LOC", "CODE", null),
                    Prop("GAS_METER", "STD_PRESS", "NUMBER", "psia"), Prop("GAS_METER", "MTR_PRESS", "NUMBER", "psia"),
                    Prop("GAS_METER", "STD_TEMP", "NUMBER", "degR"), Prop("GAS_METER", "MTR_TEMP", "NUMBER", "degR"),
                    Prop("MTR_READ", "PRESS", "NUMBER", "psi"), Prop("MTR_READ", "TEMP", "NUMBER", "degR"),
                    Prop("MTR_READ", "FLW_GAS_DENS", "NUMBER", "kg/m3"),
                    Prop("MTR_READ", "ZFACTOR", "NUMBER", null), Prop("MTR_READ", "FLW_ZFACTOR", "NUMBER", null), Prop("MTR_READ", "MTR_ZFACTOR", "NUMBER", null),
                    Prop("MTR_READ", "MTR_GAS_VOL", "NUMBER", "ft3"), Prop("MTR_READ", "GAS_VOL", "NUMBER", "ft3"),
                    Prop("MTR_READ", "GAS_ENERGY", "NUMBER", "MMBtu"), Prop("MTR_READ", "MTR_GAS_HEAT", "NUMBER", "Btu/ft3"),
                    Prop("MTR_READ", "GAS_HEAT_VOL", "NUMBER", "Btu/ft3"),
                },
            });
        }

        /// <summary>
        /// PropertyColumn equals the property name, so the DataTable columns built by Readings line
        /// up with the properties by name. Four decimals fits the 1111.1111 expected below.
        /// </summary>
        private static ItemPropertyDef Prop(string type, string name, string dataType, string uom)
        {
            return new ItemPropertyDef { Datatype = type, Name = name, Type = dataType, PropertyColumn = name, Uom = uom, Decimals = 4 };
        }

        /// <summary>
        /// Every column is typed decimal. A null passed to Rows.Add leaves the cell at the column
        /// default, which is DBNull here.
        /// </summary>
        private static DataTable Readings(params string[] columns)
        {
            var reads = new DataTable("MTR_READ");
            foreach (var column in columns)
                reads.Columns.Add(column, typeof(decimal));
            return reads;
        }

        /// <summary>
        /// Valid for one year from Jan1 with the GRAVITY density method. Standard and meter
        /// pressure are both 14.73 psia and both temperatures are 519.67 degR (60 degF). The P and
        /// T ratios of the conversion are therefore exactly 1.
        /// </summary>
        private static Item Meter()
        {
            var meter = new Item(Jan1, Jan1.AddYears(1), "GAS_METER");
            meter.SetPropertyValue("GAS_DENS_M", Jan1, Jan1.AddYears(1), "GRAVITY");
            meter.SetPropertyValue("STD_PRESS", Jan1, Jan1.AddYears(1), 14.73m);
            meter.SetPropertyValue("MTR_PRESS", Jan1, Jan1.AddYears(1), 14.73m);
            meter.SetPropertyValue("STD_TEMP", Jan1, Jan1.AddYears(1), 519.67m);
            meter.SetPropertyValue("MTR_TEMP", Jan1, Jan1.AddYears(1), 519.67m);
            return meter;
        }

        // At equal pressure and temperature only the Z factors count: 1000 ft3 at contract Z 0.9
        // is 1000 x 1.0 / 0.9 = 1111.1111 ft3 at standard Z 1.0.
        [Fact]
        public void ContractToStandardDividesByTheContractZFactor()
        {
            var reads = Readings("MTR_GAS_VOL", "MTR_ZFACTOR", "ZFACTOR", "GAS_VOL", "GAS_ENERGY", "MTR_GAS_HEAT", "GAS_HEAT_VOL");
            // Only the meter volume and the two Z factors are given. GAS_VOL is the output, and
            // the energy and heat columns stay DBNull.
            var row = reads.Rows.Add(1000m, 0.9m, 1.0m, null, null, null, null);

            var info = new MeterReadContractToStdGasConditionCalcWrapper(UnitSystem.Imperial, "MTR_READ", new MtrReadColRef(reads, false, string.Empty))
                .Calculate(Meter(), Jan1, row);

            Assert.True(info.IsValid);
            // The expected value and the cell are compared as boxed decimals. Decimal equality
            // ignores trailing zeros, so a result with a different scale but the same value would
            // also pass.
            Assert.Equal(1111.1111m, row["GAS_VOL"]);
        }

        // The density correction divides by the to Z factor, so a zero one is an input error.
        [Fact]
        public void CorderoFlowRateRisesWithThePlateSizeInAFourInchPipe()
        {
            var gas = new GasVolume();
            // Only the last argument changes (2.125, 2.25, 2.375), so the test checks that the
            // result increases, not any particular values.
            decimal smaller = gas.CorderoFlowRate(85m, 100m, 4m, 2.125m);
            decimal plate = gas.CorderoFlowRate(85m, 100m, 4m, 2.25m);
            decimal larger = gas.CorderoFlowRate(85m, 100m, 4m, 2.375m);

            // The message prints all three rates if the ordering fails.
            Assert.True(smaller < plate && plate < larger, smaller + " " + plate + " " + larger);
        }

        [Fact]
        public void DensityCorrectionRejectsAZeroToZFactor()
        {
            var calc = new DensityCorrectionCalc(UnitSystem.Imperial);
            // Both pressures are in psi, both temperatures in degR, and the density is in lbm/ft3.
            var input = new DensityCorrectionCalcInput(calc, "psi", "psi", "degR", "degR", "lbm/ft3");
            var output = new DensityCorrectionCalcOutput(calc, "lbm/ft3");
            // Going by the test name, the 0m among these values is the to Z factor. The calculator
            // reports the problem through output.Info and returns without throwing.
            input.SetValues(Jan1, 14.73m, 500m, 519.67m, 520m, 1.0m, 0m, 0.05m);

            calc.Calculate(input, output);

            Assert.False(output.Info.IsValid);
        }

        // 0.8 kg/m3 over the 1.225 kg/m3 of air is a relative density of 0.653.
        [Fact]
        public void GravityCorrelationStillCalculatesAReadingAfterARejectedOne()
        {
            var reads = Readings("PRESS", "TEMP", "FLW_GAS_DENS", "ZFACTOR", "FLW_ZFACTOR");
            // This row has no TEMP, so the wrapper must reject it.
            var rejected = reads.Rows.Add(500m, null, 0.8m, null, null);
            var valid = reads.Rows.Add(500m, 520m, 0.8m, null, null);
            var alone = reads.Rows.Add(500m, 520m, 0.8m, null, null);
            var colRef = new MtrReadColRef(reads, false, string.Empty);
            // A single wrapper is reused for the rejected row and then the valid one. This shows
            // that a failed Calculate leaves nothing behind that stops the next reading.
            var wrapper = new MeterReadGravityCorrelationCalcWrapper("MTR_READ", colRef, null);

            Assert.False(wrapper.Calculate(Meter(), Jan1, rejected, null).IsValid);
            Assert.True(wrapper.Calculate(Meter(), Jan1, valid, null).IsValid);
            // A fresh wrapper on identical inputs gives the reference Z factor for the reused
            // wrapper's result.
            new MeterReadGravityCorrelationCalcWrapper("MTR_READ", colRef, null).Calculate(Meter(), Jan1, alone, null);
            // Checking the type first proves a value was actually written. Without it, the
            // equality below could pass with both cells still DBNull.
            Assert.IsType<decimal>(alone["ZFACTOR"]);
            Assert.Equal(alone["ZFACTOR"], valid["ZFACTOR"]);
        }
    }
}
