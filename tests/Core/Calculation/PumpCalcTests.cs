/*
 * Tests the pump efficiency calculation. For each case the Efficiency helper builds a one-year
 * COMPLETION item holding the lift type and the pump size, plus a one-row WELL_READ table. It runs
 * PumpCalc and returns the PUMP_EFFICIENCY value that the calc writes back into that row. xUnit
 * creates a new instance for each test, so the constructor sets the app id, a Metric config and
 * the type definitions again before every test. Each test compares the result with a displacement
 * worked out by hand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.OGStandard.Calculation;
using Velroren.AvocetVM.OGStandard.Data.ColRef;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Pump volumetric efficiency as the well read screen computes it (SI units): rod pump
    /// displacement = pi (d/2)^2 x stroke x strokes per minute x minutes, progressing cavity pump
    /// displacement = volume per revolution x rpm x minutes / 1440; efficiency = estimated liquid
    /// in the period / displacement.
    /// </summary>
    public class PumpCalcTests
    {
        /// <summary>
        /// The item's validity starts on this date and so does the read's START_DATETIME, so the
        /// completion's property values are in effect at the read time.
        /// </summary>
        private static readonly DateTime Jan1 = new DateTime(2024, 1, 1);

        public PumpCalcTests()
        {
            DataConfig.AppId = CoreTestTypes.AppId;
            // The application element carries the same app id that DataConfig.AppId was just
            // given, so this config applies to the calc under test.
            ConfigCache.SetConfig(XElement.Parse("<config><application id='" + CoreTestTypes.AppId + "'><unitSystem>Metric</unitSystem></application></config>"));
            // Only the COMPLETION and WELL_READ properties used here are registered, each with the
            // SI unit the expected values are worked in.
            ItemTypeDefCache.ApplyTypeDefinitions(new TypeDefinitions
            {
                ItemDefs = new List<ItemDef> { new ItemDef { Type = "COMPLETION" }, new ItemDef { Type = "WELL_READ" } },
                ItemPropertyDefs = new List<ItemPropertyDef>
                {
                    Prop("COMPLETION", "LIFT_TYPE", "TEXT", null), Prop("COMPLETION", "PUMP_DIAMETER", "NUMBER", "m"),
                    Prop("COMPLETION", "PUMP_FACTOR", "NUMBER", "m3"),
                    Prop("WELL_READ", "FLOW_TIME", "NUMBER", "min"), Prop("WELL_READ", "EST_LIQ_VOL_RT", "NUMBER", "m3/d"),
                    Prop("WELL_READ", "PUMP_STROKE", "NUMBER", "m"), Prop("WELL_READ", "PUMP_EFFICIENCY", "NUMBER", "Euc"),
                },
            });
        }

        private static ItemPropertyDef Prop(string type, string name, string dataType, string uom)
        {
            // Datatype holds the item type and Type holds the data type. PropertyColumn equals the
            // name, so a property maps to the DataTable column of the same name. Decimals is 4
            // here, against a four-place efficiency such as 0.8566.
            return new ItemPropertyDef { Datatype = type, Name = name, Type = dataType, PropertyColumn = name, Uom = uom, Decimals = 4 };
        }

        /// <summary>
        /// Returns null when the calc leaves PUMP_EFFICIENCY as DBNull, because casting DBNull with
        /// "as decimal?" gives null.
        /// </summary>
        private static decimal? Efficiency(string liftType, decimal pumpSize, decimal? stroke, decimal? spm, decimal? rpm)
        {
            var completion = new Item(Jan1, Jan1.AddYears(1), "COMPLETION");
            completion.SetPropertyValue("LIFT_TYPE", Jan1, Jan1.AddYears(1), liftType);
            // A ROD completion gets its plunger diameter in metres. Any other lift type gets
            // PUMP_FACTOR instead, the volume per revolution in m3.
            completion.SetPropertyValue(liftType == "ROD" ? "PUMP_DIAMETER" : "PUMP_FACTOR", Jan1, Jan1.AddYears(1), pumpSize);

            var reads = new DataTable("WELL_READ");
            reads.Columns.Add("START_DATETIME", typeof(DateTime));
            foreach (var column in new[] { "FLOW_TIME", "EST_LIQ_VOL_RT", "PUMP_STROKE", "PUMP_SPM", "PUMP_RPM", "PUMP_EFFICIENCY" })
                reads.Columns.Add(column, typeof(decimal));
            // Values follow the column order: the start time, a flow time of 1440 min (one whole
            // day), an estimated liquid of 30 m3/d, then stroke, strokes per minute and rpm.
            // PUMP_EFFICIENCY starts null, so any value found later was written by the calc.
            var row = reads.Rows.Add(Jan1, 1440m, 30m, stroke, spm, rpm, null);

            // The calc reaches the row's columns through this column reference over the same reads
            // table.
            var colRef = new WellReadColRef(reads, false, string.Empty);
            // The calc runs for this completion against the row and writes its result into the row
            // in place.
            new PumpCalc(colRef).Calculate(completion, row, "EST_LIQ_VOL_RT");
            return row["PUMP_EFFICIENCY"] as decimal?;
        }

        // 2 in (0.0508 m) plunger, 1.5 m stroke, 8 strokes/min for a day:
        // pi * 0.0254^2 * 1.5 * 8 * 1440 = 35.0222 m3; 30 m3 estimated gives 30 / 35.0222 = 0.8566.
        [Fact]
        public void RodPumpEfficiencyIsEstimatedLiquidOverDisplacement()
        {
            // 0.0254 m is the radius, half of the 0.0508 m diameter. Displacement comes to about
            // 35.0222 m3, so the expected value is about 0.8566, checked to within 0.0001 because
            // double is compared with decimal.
            double displacement = Math.PI * 0.0254 * 0.0254 * 1.5 * 8 * 1440;
            Assert.Equal(30 / displacement, (double)Efficiency("ROD", 0.0508m, 1.5m, 8m, null).Value, 0.0001);
        }

        // 0.25 m3 per revolution at 150 rpm for 1440 min: 0.25 * 150 * 1440 / 1440 = 37.5 m3;
        // 30 / 37.5 = 0.8.
        [Fact]
        public void ProgressingCavityPumpEfficiencyUsesVolumePerRevolution()
        {
            // The match is exact in decimal: 0.25 x 150 x 1440 / 1440 = 37.5 and 30 / 37.5 = 0.8.
            // Stroke and strokes per minute are null, so the PCP path must not need them.
            Assert.Equal(0.8m, Efficiency("PCP", 0.25m, null, null, 150m));
        }
    }
}
