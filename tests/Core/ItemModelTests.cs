/*
 * Checks how an Item keeps dated property values as it is edited. Covered edits include splitting
 * a span, changing a value from a date onward, merging equal neighbours, cutting values when the
 * item's end moves, tracking status and duplicating. Each item test starts from NewMeter, a meter
 * whose FACTOR spans its whole Jan1 to Feb1 life, then edits spans and reads values back at chosen
 * days. The last two tests check a DateBoundValueCollection's FixDates and a graph column's deep
 * clone.
 */
using System;
using System.Xml.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    public class ItemModelTests
    {
        private static readonly DateTime Jan1 = new DateTime(2024, 1, 1);
        private static readonly DateTime Feb1 = new DateTime(2024, 2, 1);

        public ItemModelTests()
        {
            // xUnit builds a new instance for every test, so this setup runs before each one.
            CoreTestTypes.Apply();
        }

        /// <summary>
        /// The single FACTOR value covers the item's whole life, so every later SetPropertyValue
        /// lands inside it and splits it.
        /// </summary>
        private static Item NewMeter(decimal factor)
        {
            var item = new Item(Jan1, Feb1, CoreTestTypes.Meter);
            item.SetPropertyValue("FACTOR", Jan1, Feb1, factor);
            return item;
        }

        [Fact]
        public void ValueSetInsideAnotherSplitsItAroundTheNewSpan()
        {
            var item = NewMeter(1m);
            // Writing 2 over Jan1+9 to Jan1+19 inside the one value 1 leaves three values: 1 up to
            // day 9, 2 from day 9 to day 19, and 1 again from day 19 to Feb1.
            item.SetPropertyValue("FACTOR", Jan1.AddDays(9), Jan1.AddDays(19), 2m);

            Assert.Equal(1m, item.GetPropertyDecimal("FACTOR", Jan1.AddDays(5)));
            Assert.Equal(2m, item.GetPropertyDecimal("FACTOR", Jan1.AddDays(15)));
            Assert.Equal(1m, item.GetPropertyDecimal("FACTOR", Jan1.AddDays(25)));
            Assert.Equal(3, item.GetProperty("FACTOR").Count);
        }

        [Fact]
        public void ChangeValueAtKeepsTheLaterValues()
        {
            var item = NewMeter(1m);
            item.SetPropertyValue("FACTOR", Jan1.AddDays(10), Feb1, 2m);

            // The test expects true at day 5, inside the first span, and then false for a second
            // call at day 6, where the value is already 5.
            Assert.True(item.ChangeValueAt("FACTOR", Jan1.AddDays(5), 5m));
            Assert.False(item.ChangeValueAt("FACTOR", Jan1.AddDays(6), 5m));

            // The change takes effect from the given date, not over the whole span. Day 1 still
            // reads 1, day 9 reads 5, and the value 2 from day 10 onward is left alone.
            Assert.Equal(1m, item.GetPropertyDecimal("FACTOR", Jan1.AddDays(1)));
            Assert.Equal(5m, item.GetPropertyDecimal("FACTOR", Jan1.AddDays(9)));
            Assert.Equal(2m, item.GetPropertyDecimal("FACTOR", Jan1.AddDays(20)));
        }

        [Fact]
        public void CombineEqualValuesMergesNeighboursWithTheSameValue()
        {
            var item = NewMeter(1m);
            // Writing the same value 1 over days 10 to 20 still splits the span into three
            // records. CombineEqualValues joins the equal neighbours back into one value from Jan1
            // to Feb1.
            item.SetPropertyValue("FACTOR", Jan1.AddDays(10), Jan1.AddDays(20), 1m);
            Assert.Equal(3, item.GetProperty("FACTOR").Count);

            item.CombineEqualValues("FACTOR");

            var value = Assert.Single(item.GetProperty("FACTOR"));
            Assert.Equal(Jan1, value.Start);
            Assert.Equal(Feb1, value.End);
        }

        [Fact]
        public void MovingTheItemEndCutsItsValues()
        {
            var item = NewMeter(1m);
            item.SetPropertyValue("FACTOR", Jan1.AddDays(20), Feb1, 2m);

            // With End moved to day 15, the value that started on day 20 is gone and the first
            // value is cut to end at day 15. No value is found after the new end.
            item.End = Jan1.AddDays(15);

            Assert.Null(item.GetPropertyValue("FACTOR", Jan1.AddDays(16)));
            var last = Assert.Single(item.GetProperty("FACTOR"));
            Assert.Equal(Jan1.AddDays(15), last.End);
        }

        [Fact]
        public void EditingAStoredItemMarksItModifiedUntilReset()
        {
            var item = NewMeter(1m);
            // Resetting the new item makes it Unchanged. A later edit then shows as
            // PropertyModified on both the item and the edited property, until the next
            // ResetStatus.
            item.ResetStatus();
            Assert.Equal(ObjectStatus.Unchanged, item.Status);

            item.SetPropertyValue("FACTOR", Jan1.AddDays(3), Feb1, 4m);
            Assert.Equal(ObjectStatus.PropertyModified, item.Status);
            Assert.Equal(ObjectStatus.PropertyModified, item.GetProperty("FACTOR").Status);

            item.ResetStatus();
            Assert.Equal(ObjectStatus.Unchanged, item.Status);
        }

        [Fact]
        public void DuplicateIsANewItemWithTheSameValues()
        {
            var item = NewMeter(1m);
            item.ResetStatus();

            // The copy gets a new ItemId and status New, and so do its property values, although
            // the source was reset to Unchanged.
            var copy = item.Duplicate();

            Assert.NotEqual(item.ItemId, copy.ItemId);
            Assert.Equal(ObjectStatus.New, copy.Status);
            Assert.Equal(1m, copy.GetPropertyDecimal("FACTOR", Jan1.AddDays(1)));
            Assert.Equal(ObjectStatus.New, copy.GetProperty("FACTOR")[0].Status);
        }

        [Fact]
        public void FixDatesMergesEqualValuesAroundAValueInsideThem()
        {
            var values = new DateBoundValueCollection<string>();
            values.Add(new DateBoundValue<string>(Jan1, Jan1.AddDays(10), "A"));
            values.Add(new DateBoundValue<string>(Jan1.AddDays(2), Jan1.AddDays(5), "B"));
            values.Add(new DateBoundValue<string>(Jan1.AddDays(8), Jan1.AddDays(12), "A"));

            // A covers days 0 to 10 and holds B on days 2 to 5, and a second A overlaps it on days
            // 8 to 12. The test expects FixDates to leave one A from Jan1 to day 12.
            values.FixDates();

            var value = Assert.Single(values.Values);
            Assert.Equal("A", value.Value);
            Assert.Equal(Jan1, value.Start);
            Assert.Equal(Jan1.AddDays(12), value.End);
        }

        [Fact]
        public void ADeepClonedGraphColumnHasItsOwnExtensionSettings()
        {
            var column = new GraphColumnInfo("Value1", "Oil")
            {
                ColumnExtensions = new ColumnExtensions(new[] { XElement.Parse("<extension id='band' color='Red'/>") })
            };

            // Changing the clone's band colour must leave the source Red, so the two columns do
            // not share extension elements.
            var clone = GraphColumnInfo.DeepClone(column);
            clone.ColumnExtensions["band"].SetAttributeValue("color", "Blue");

            Assert.Equal("Red", (string)column.ColumnExtensions["band"].Attribute("color"));
        }
    }
}
