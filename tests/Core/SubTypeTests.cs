/*
 * Checks how sub-type filters decide whether an item belongs to a sub type on a given date. The
 * test meters change their TYPE on day 10. A last test checks that a failed sub-type load on the
 * server throws. SubType builds definitions on the meter base type from any number of filter
 * elements, and MeterOfTypeUntilThen sets TYPE as two spans split at the given date. The
 * failing-load test changes static tier, factory and AppId settings and puts them back in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    public class SubTypeTests
    {
        private static readonly DateTime Jan1 = new DateTime(2024, 1, 1);
        private static readonly DateTime Feb1 = new DateTime(2024, 2, 1);

        public SubTypeTests()
        {
            CoreTestTypes.Apply();
        }

        /// <summary>
        /// With no filter elements, the definition matches any item of the base type, as ANY_METER
        /// shows below.
        /// </summary>
        private static SubTypeDefinition SubType(string id, params FilterElementBase[] filter)
        {
            return new SubTypeDefinition
            {
                Id = id,
                BaseType = CoreTestTypes.Meter,
                FilterDefinition = new SubTypeFilterDefinition { FilterElements = filter.ToList() },
            };
        }

        private static Item MeterOfTypeUntilThen(string typeBefore, DateTime change, string typeAfter)
        {
            var item = new Item(Jan1, Feb1, CoreTestTypes.Meter);
            item.SetPropertyValue("TYPE", Jan1, change, typeBefore);
            item.SetPropertyValue("TYPE", change, Feb1, typeAfter);
            return item;
        }

        [Fact]
        public void ItemBelongsToTheSubTypesItsValuesMatchOnThatDate()
        {
            // The definition is loaded into the static cache before the item is asked for its sub
            // types.
            ItemSubTypeDefCache.LoadSubtypeDefinitions(new List<SubTypeDefinition>
            {
                SubType("ORIFICE_METER", new FilterEntry(SQLLogicalOperator.And, CoreTestTypes.Meter, "TYPE", SQLOperator.Equal, "ORIFICE")),
            });
            var meter = MeterOfTypeUntilThen("ORIFICE", Jan1.AddDays(10), "TURBINE");

            // On day 5 TYPE is ORIFICE, so the sub type matches. On day 15 TYPE is TURBINE, so
            // there is none, and GetSubTypesOrDefault then answers with the given default name
            // alone.
            Assert.Equal(new[] { "ORIFICE_METER" }, meter.GetSubTypes(Jan1.AddDays(5)).Select(s => s.SubTypeName));
            Assert.Empty(meter.GetSubTypes(Jan1.AddDays(15)));
            Assert.Equal(CoreTestTypes.Meter, Assert.Single(meter.GetSubTypesOrDefault(Jan1.AddDays(15), CoreTestTypes.Meter)).SubTypeName);
        }

        [Fact]
        public void FilterEntriesJoinWithTheirOwnOperatorAndNotInvertsOne()
        {
            var orifice = new FilterEntry(SQLLogicalOperator.And, CoreTestTypes.Meter, "TYPE", SQLOperator.Equal, "ORIFICE");
            var cone = new FilterEntry(SQLLogicalOperator.Or, CoreTestTypes.Meter, "TYPE", SQLOperator.Equal, "CONE");
            var notCone = new FilterEntry(SQLLogicalOperator.And, CoreTestTypes.Meter, "TYPE", SQLOperator.Equal, "CONE") { Not = true };
            var meter = MeterOfTypeUntilThen("CONE", Jan1.AddDays(10), "TURBINE");

            // Each entry joins with its own operator, And for ORIFICE and Or for CONE. On day 5
            // TYPE is CONE, so the Or entry holds. On day 15 TURBINE fails both entries, while the
            // inverted CONE test passes.
            Assert.True(SubType("DP_METER", orifice, cone).IsItemOfSubType(meter, Jan1.AddDays(5)));
            Assert.False(SubType("DP_METER", orifice, cone).IsItemOfSubType(meter, Jan1.AddDays(15)));
            Assert.True(SubType("NOT_CONE", notCone).IsItemOfSubType(meter, Jan1.AddDays(15)));
        }

        [Fact]
        public void SubTypeOfAnotherBaseTypeNeverMatches()
        {
            // A Read item never matches a meter-based definition, even one with no filter
            // elements.
            var reading = new Item(Jan1, Feb1, CoreTestTypes.Read);

            Assert.False(SubType("ANY_METER").IsItemOfSubType(reading, Jan1.AddDays(1)));
            Assert.True(SubType("ANY_METER").IsItemOfSubType(new Item(Jan1, Feb1, CoreTestTypes.Meter), Jan1.AddDays(1)));
        }

        private class FailingSubTypeSource : ItemSubTypeDefCacheFactoryBase
        {
            public override void LoadSubTypes(string appId)
            {
                throw new InvalidOperationException("sub types unavailable");
            }
        }

        [Fact]
        public void AFailedSubTypeLoadOnTheServerIsReportedNotAnsweredEmpty()
        {
            // The static settings are saved so that finally can restore them. AppId is set back to
            // the shared test value rather than a saved one.
            var tier = FactoryContext.Tier;
            var factory = ItemSubTypeDefCache.ItemSubTypeDefCacheFactory;
            FactoryContext.Tier = TierEnum.Server;
            ItemSubTypeDefCache.ItemSubTypeDefCacheFactory = new FailingSubTypeSource();
            DataConfig.AppId = "APP_WITHOUT_SUB_TYPES";
            try
            {
                // On the server tier, the exception from LoadSubTypes must reach the caller rather
                // than turning into an empty answer.
                Assert.Throws<InvalidOperationException>(() => ItemSubTypeDefCache.GetSubTypeDefs(CoreTestTypes.Meter));
            }
            finally
            {
                FactoryContext.Tier = tier;
                ItemSubTypeDefCache.ItemSubTypeDefCacheFactory = factory;
                DataConfig.AppId = CoreTestTypes.AppId;
            }
        }
    }
}
