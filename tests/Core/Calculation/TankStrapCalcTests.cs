/*
 * Tests TankStrapCalc.RecalculateStrapDetail for incremental and volume strap types. The
 * Recalculate helper builds a TANK item with the strap type and a strap header row with 2 bbl
 * below the plate. It adds one detail row per (end height, value) pair, with the value in the
 * chosen column. It then runs the calc and returns the rows in the order they were entered, not
 * sorted. Assertions therefore read back the start heights, volumes or increments that the calc
 * wrote into those same rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Tank strapping table (incremental table, API MPMS 2.2A) as the tank strap screen
    /// recalculates it: the bands are ordered by end height and each band starts at the height and
    /// volume where the band below ends; by increment, volume = start volume + height step x
    /// volume per unit height; by volume, increment = volume step / height step.
    /// </summary>
    public class TankStrapCalcTests
    {
        /// <summary>
        /// Both the tank's strap type and the header's start time are set from this date, so the
        /// strap type is in effect for the header.
        /// </summary>
        private static readonly DateTime Jan1 = new DateTime(2024, 1, 1);

        public TankStrapCalcTests()
        {
            DataConfig.AppId = CoreTestTypes.AppId;
            // Units are in field units (ft, bbl, bbl/ft), matching the expected values in the
            // tests.
            ItemTypeDefCache.ApplyTypeDefinitions(new TypeDefinitions
            {
                ItemDefs = new List<ItemDef> { new ItemDef { Type = "TANK" }, new ItemDef { Type = "TANK_STRAP_DET" } },
                ItemPropertyDefs = new List<ItemPropertyDef>
                {
                    Prop("TANK", "STRAP_TYPE", "CODE", null),
                    Prop("TANK_STRAP_DET", "END_HT", "NUMBER", "ft"), Prop("TANK_STRAP_DET", "ST_HT", "NUMBER", "ft"),
                    Prop("TANK_STRAP_DET", "VOLUME", "NUMBER", "bbl"), Prop("TANK_STRAP_DET", "ST_VOLUME", "NUMBER", "bbl"),
                    Prop("TANK_STRAP_DET", "INC_VOL", "NUMBER", "bbl/ft"),
                },
            });
        }

        private static ItemPropertyDef Prop(string type, string name, string dataType, string uom)
        {
            // Unlike the pump tests, no Decimals value is set here.
            return new ItemPropertyDef { Datatype = type, Name = name, Type = dataType, PropertyColumn = name, Uom = uom };
        }

        /// <summary>
        /// Takes a flat list of alternating end height and value. Each new row gets only its end
        /// height, because END_HT is the first detail column and the other four stay null. The
        /// caller passes an even count.
        /// </summary>
        private static DataRow[] Bands(DataTable detail, params decimal[] endHeightAndValue)
        {
            var rows = new List<DataRow>();
            for (int i = 0; i < endHeightAndValue.Length; i += 2)
                rows.Add(detail.Rows.Add(endHeightAndValue[i], null, null, null, null));
            return rows.ToArray();
        }

        private static DataRow[] Recalculate(string strapType, string valueColumn, params decimal[] endHeightAndValue)
        {
            var tank = new Item(Jan1, Jan1.AddYears(1), "TANK");
            tank.SetPropertyValue("STRAP_TYPE", Jan1, Jan1.AddYears(1), strapType);

            var strap = new DataTable("TANK_STRAP");
            strap.Columns.Add("TANK_STRAP_START_DATETIME", typeof(DateTime));
            strap.Columns.Add("TANK_STRAP_BELOW_PLATE_VOL", typeof(decimal));
            strap.Columns.Add("TANK_STRAP_FRACTION", typeof(decimal));
            // The below-plate volume of 2 bbl is the start volume of the lowest band. The fraction
            // is left null.
            var strapRow = strap.Rows.Add(Jan1, 2m, null);

            var detail = new DataTable("TANK_STRAP_DET");
            foreach (var column in new[] { "END_HT", "ST_HT", "ST_VOLUME", "VOLUME", "INC_VOL" })
                detail.Columns.Add("TANK_STRAP_DET_" + column, typeof(decimal));
            var rows = Bands(detail, endHeightAndValue);
            for (int i = 0; i < rows.Length; i++)
                rows[i]["TANK_STRAP_DET_" + valueColumn] = endHeightAndValue[2 * i + 1];

            var calc = new TankStrapCalc(new TankStrapColRef(strap), new TankStrapDetColRef(detail));
            // The full name of the column that was filled is passed along with the tank item, the
            // header row and the unsorted rows.
            calc.RecalculateStrapDetail(tank, "TANK_STRAP_DET_" + valueColumn, strapRow, rows);
            return rows;
        }

        // Bands entered out of order (end height, bbl/ft): (3, 11), (1, 10), (2, 12); below the
        // plate 2 bbl. Sorted: 0-1 ft: 2 + 1 * 10 = 12; 1-2 ft: 12 + 12 = 24; 2-3 ft: 24 + 11 = 35.
        [Fact]
        public void ByIncrementEachBandAddsItsHeightTimesItsIncrement()
        {
            // Entered as (3 ft, 11), (1 ft, 10), (2 ft, 12). Sorted by end height, the 1 ft band
            // starts at 0 ft and 2 bbl.
            var rows = Recalculate("STRAP_INCR", "INC_VOL", 3m, 11m, 1m, 10m, 2m, 12m);

            // rows[0] is the 3 ft band, entered first but highest after sorting. It starts at 2 ft
            // and 24 bbl, where the 2 ft band ends, and ends at 24 + 1 x 11 = 35.
            Assert.Equal(35m, rows[0]["TANK_STRAP_DET_VOLUME"]);
            Assert.Equal(2m, rows[0]["TANK_STRAP_DET_ST_HT"]);
            Assert.Equal(24m, rows[0]["TANK_STRAP_DET_ST_VOLUME"]);
            Assert.Equal(12m, rows[1]["TANK_STRAP_DET_VOLUME"]);
            Assert.Equal(24m, rows[2]["TANK_STRAP_DET_VOLUME"]);
        }

        // Volumes at 1, 2.5 and 4 ft: 12, 27, 36 bbl over 2 bbl below the plate:
        // (12 - 2) / 1 = 10, (27 - 12) / 1.5 = 10, (36 - 27) / 1.5 = 6 bbl/ft.
        [Fact]
        public void ByVolumeEachBandGetsItsVolumePerUnitHeight()
        {
            // Already in height order. The first band starts at 0 ft and 2 bbl, and the later
            // bands are 1.5 ft tall.
            var rows = Recalculate("STRAP_VOL", "VOLUME", 1m, 12m, 2.5m, 27m, 4m, 36m);

            // (12 - 2) / (1 - 0) = 10 bbl/ft.
            Assert.Equal(10m, rows[0]["TANK_STRAP_DET_INC_VOL"]);
            Assert.Equal(10m, rows[1]["TANK_STRAP_DET_INC_VOL"]);
            Assert.Equal(6m, rows[2]["TANK_STRAP_DET_INC_VOL"]);
        }
    }
}
