/*
 * Tests the cumulative calculator on a READ table of date, cumulative, reset and gross columns.
 * Each test adds a previous and a current row, then has the calculator write the gross volume into
 * the current row. Every test builds its own table and calculator, so no state carries between
 * tests.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.ItemCore;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Gross volume from cumulative (totalizer) readings, as the liquid meter read screen's
    /// cumulative method computes it: gross = this reading - previous reading, or, after a meter
    /// reset at value R, gross = this reading + (R - previous reading).
    /// </summary>
    public class CumulativeCalculatorTests
    {
        /// <summary>
        /// The calculator is given these same column names in Calculator and reads and writes the
        /// rows by them, so a rename must be made in both places.
        /// </summary>
        private static DataTable Reads()
        {
            var table = new DataTable("READ");
            table.Columns.Add("START_DATETIME", typeof(DateTime));
            table.Columns.Add("CUM_VOL", typeof(decimal));
            table.Columns.Add("RESET_VOL", typeof(decimal));
            table.Columns.Add("GROSS_VOL", typeof(decimal));
            return table;
        }

        private static DataRow Read(DataTable table, int day, decimal cumulative, decimal? reset)
        {
            var row = table.NewRow();
            row["START_DATETIME"] = new DateTime(2024, 1, day);
            row["CUM_VOL"] = cumulative;
            // Casting to object lets ?? turn a missing reset into DBNull.Value, the empty value a
            // DataRow column takes.
            row["RESET_VOL"] = (object)reset ?? DBNull.Value;
            table.Rows.Add(row);
            return row;
        }

        private static CumulativeCalculator Calculator()
        {
            var gross = new ItemPropertyDef { Name = "GROSS_VOL", Type = "NUMBER" };
            // The first four names match the columns from Reads. The GROSS_VOL property def marks
            // the written value as a number.
            return new CumulativeCalculator("GROSS_VOL", "CUM_VOL", "RESET_VOL", "START_DATETIME", null, "ROLLOVER", null, gross);
        }

        // 1523.40 - 1250.15 = 273.25
        [Fact]
        public void GrossIsTheIncreaseOverThePreviousReading()
        {
            var table = Reads();
            var previous = Read(table, 1, 1250.15m, null);
            var current = Read(table, 2, 1523.40m, null);

            var info = Calculator().Calculate(current, previous);

            Assert.True(info.IsValid);
            Assert.Equal(273.25m, current["GROSS_VOL"]);
        }

        // Reset at 5000 after 4800: 120 + (5000 - 4800) = 320
        [Fact]
        public void AResetAddsWhatWasMeteredBeforeIt()
        {
            var table = Reads();
            var previous = Read(table, 1, 4800m, null);
            var current = Read(table, 2, 120m, 5000m);

            Calculator().Calculate(current, previous);

            Assert.Equal(320m, current["GROSS_VOL"]);
        }

        [Fact]
        public void ADecreaseWithoutResetIsAnErrorAndClearsGross()
        {
            var table = Reads();
            var previous = Read(table, 1, 4800m, null);
            var current = Read(table, 2, 120m, null);
            // Gross is filled in beforehand, so the check below shows that the error clears an
            // existing value rather than just leaving it unset.
            current["GROSS_VOL"] = 10m;

            var info = Calculator().Calculate(current, previous);

            Assert.False(info.IsValid);
            Assert.Equal(DBNull.Value, current["GROSS_VOL"]);
        }
    }
}
