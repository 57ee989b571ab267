/*
 * Covers several client utilities. These are the layered CacheManagerSlim and CacheManager with
 * their dirty flags, merging and cancellation; DataSetUtils conversions of DataTables to
 * diffgrams, matrices and XML, and its row copying; duration text formatting; the static
 * UnitConverterCache and its version-driven reloads; and repeated XUtils deserialization. Tests
 * that change static state save the old value first and restore it in finally. That state includes
 * DataConfig, the UnitConverterCache factory and memory, HOME, StorageUtils' private storage field
 * and FactoryContext.Tier. The nested source classes answer as a server would, and Source counts
 * its calls so tests can tell whether a fetch happened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using AvocetMobile.Tests.Core.Calculation;
using Velroren.AvocetVM;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Wintellect.PowerCollections;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    public class CoreUtilitiesTests
    {
        /// <summary>
        /// Equality is by Id alone, so separate Key instances with the same Id reach the same cache
        /// entry.
        /// </summary>
        private class Key : CacheKeyBase
        {
            public string Id { get; set; }

            public override bool Equals(object obj)
            {
                return obj is Key other && other.Id == Id;
            }

            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }
        }

        /// <summary>
        /// Answers "SERVER n" for the n-th fetch; when it merges it reports what it was given.
        /// </summary>
        private class Source : ICacheDataProviderSlim<Key, string>, ICacheDataMerger<Key, string>
        {
            /// <summary>
            /// Counts calls to both GetValue and MergeValue. Each answer embeds the count, so an
            /// expected string shows how many calls were made.
            /// </summary>
            public int Fetches;

            public Task<string> GetValue(Key key, bool forceRefresh = false)
            {
                return Task.FromResult("SERVER " + ++Fetches);
            }

            public Task<string> MergeValue(Key key, string currentValue, bool forceRefresh)
            {
                // Appends to the value it is given, so the result shows the locally held value was
                // kept rather than replaced.
                return Task.FromResult(currentValue + " + SERVER " + ++Fetches);
            }

            public void Dispose()
            {
            }
        }

        [Fact]
        public async Task DirtyCacheEntryIsMergedIntoAFreshFetch()
        {
            var source = new Source();
            var cache = new CacheManagerSlim<Key, string>(source, new MemoryCacheStorage<Key, string>(), "transactions");
            var key = new Key { Id = "S1|W1" };
            // The value is placed straight into storage, so the first GetValue returns it without
            // calling the source.
            cache.PersistInStorage(key, "LOCAL EDITS");

            Assert.Equal("LOCAL EDITS", await cache.GetValue(key));
            cache.SetDirty(key);

            // After SetDirty the cache calls MergeValue with the stored value instead of fetching
            // afresh. "SERVER 1" shows exactly one source call, and the entry is clean again
            // afterwards.
            Assert.Equal("LOCAL EDITS + SERVER 1", await cache.GetValue(key));
            Assert.False(cache.IsDirty(key));
        }

        [Fact]
        public async Task MiddleLevelDirtyRereadsTheLevelBelowWithoutFetching()
        {
            var source = new Source();
            var sqlLevel = new CacheManagerSlim<Key, string>(source, new MemoryCacheStorage<Key, string>(), "sql");
            // The memory level uses the SQL level as its provider, so reads chain from memory to
            // SQL to the source.
            var memoryLevel = new CacheManagerSlim<Key, string>(sqlLevel, new MemoryCacheStorage<Key, string>(), "memory");
            var key = new Key { Id = "S1|W1" };
            memoryLevel.PersistInStorage(key, "BEFORE SAVE");
            // A separate Key instance with the same Id relies on Key.Equals to reach the same
            // entry.
            sqlLevel.PersistInStorage(new Key { Id = "S1|W1" }, "SAVED");

            // Only the memory level is marked. The SQL level stays clean, so the memory level
            // rereads "SAVED" from it and the source is never called (Fetches stays 0).
            memoryLevel.SetDirty(key, CacheLevel.MiddleLevelOnly);

            Assert.False(sqlLevel.IsDirty(key));
            Assert.Equal("SAVED", await memoryLevel.GetValue(key));
            Assert.Equal(0, source.Fetches);
        }

        private class ListKey : CacheKeyBase, ICacheDataKeyGenerator<ListKey, string>
        {
            /// <summary>
            /// Every value maps back to this same key.
            /// </summary>
            public ListKey CreateKey(string value)
            {
                return this;
            }
        }

        private class ListSource : ICacheDataProvider<ListKey, string>
        {
            public Task<IEnumerable<string>> GetValues(ListKey key, IEqualityComparer<ListKey> equalityComparer, bool forceRefresh = false)
            {
                return Task.FromResult<IEnumerable<string>>(new[] { "SERVER" });
            }

            public Task<string> GetValue(ListKey key, bool forceRefresh = false)
            {
                return Task.FromResult("SERVER");
            }

            public void Dispose()
            {
            }
        }

        [Fact]
        public async Task ACancelledListFetchThrowsAndTheNextFetchStillWorks()
        {
            var cache = new CacheManager<ListKey, string>(new ListSource(), new MemoryCacheStorage<ListKey, string>(), "lists");
            var cts = new CancellationTokenSource();
            // The token is already cancelled before the fetch starts.
            cts.Cancel();

            // The lambda never awaits the returned task, so the OperationCanceledException is
            // thrown by the call itself.
            Exception error = Record.Exception(() => { cache.GetValues(new ListKey(), EqualityComparer<ListKey>.Default, cts); });
            Assert.IsType<OperationCanceledException>(error);
            // The same cache, called without a token, still fetches normally after the cancelled
            // call.
            Assert.Equal(new[] { "SERVER" }, await cache.GetValues(new ListKey(), EqualityComparer<ListKey>.Default));
        }

        [Fact]
        public void SaveDiffGramCarriesTheChangedRowsWithTheirOriginals()
        {
            var table = new DataTable("TST_READ");
            table.Columns.Add("ROW_ID", typeof(string));
            table.Columns.Add("OIL_VOL", typeof(decimal));
            table.Rows.Add("R1", 1m);
            table.Rows.Add("R2", 2m);
            // AcceptChanges marks R1 and R2 Unchanged. R1 is then edited and R3 added while R2
            // stays Unchanged, so the diffgram should carry only two rows.
            table.AcceptChanges();
            table.Rows[0]["OIL_VOL"] = 7m;
            table.Rows.Add("R3", 3m);

            var diffGram = (XElement)DataSetUtils.GetDataTableDiffGram(table);
            DataTable sent = DataSetUtils.LoadDataTableDiffGramFromXml(diffGram);

            Assert.Equal(2, sent.Rows.Count);
            Assert.Equal(DataRowState.Modified, sent.Rows[0].RowState);
            // The Original version still holds 1m from before the edit, and the current version
            // holds 7m.
            Assert.Equal(1m, sent.Rows[0]["OIL_VOL", DataRowVersion.Original]);
            Assert.Equal(7m, sent.Rows[0]["OIL_VOL"]);
            Assert.Equal(DataRowState.Added, sent.Rows[1].RowState);
        }

        [Fact]
        public void ObjectMatrixHoldsEachCellByColumnAndRow()
        {
            var table = new DataTable("TST_READ");
            table.Columns.Add("ROW_ID", typeof(string));
            table.Columns.Add("OIL_VOL", typeof(decimal));
            table.Rows.Add("R1", 1m);
            table.Rows.Add("R2", 2m);

            // The matrix is indexed [column, row], so [0, 1] is ROW_ID of the second row and [1,
            // 1] is its OIL_VOL.
            object[,] matrix = DataSetUtils.GetObjectMatrix(table);

            Assert.Equal("R2", matrix[0, 1]);
            Assert.Equal(2m, matrix[1, 1]);
        }

        [Fact]
        public void ATableIsWrittenAsXmlForTheDesktopDataEngine()
        {
            var table = new DataTable("TST_READ");
            table.Columns.Add("ROW_ID", typeof(string));
            table.Rows.Add("R1");
            var clientType = DataConfig.ClientType;
            // ClientType is static, so it is switched just for this check and restored in finally.
            DataConfig.ClientType = ClientTypeEnum.WinFormsDataEngine;
            try
            {
                var read = new DataSet();
                // Reading the output back with DataSet.ReadXml shows it is a DataSet-readable
                // document keeping the table name and cell values.
                read.ReadXml(DataSetUtils.GetXml(table).CreateReader());

                Assert.Equal("R1", read.Tables["TST_READ"].Rows[0]["ROW_ID"]);
            }
            finally
            {
                DataConfig.ClientType = clientType;
            }
        }

        [Fact]
        public void CopiedRecordLeavesTheExcludedColumnsEmpty()
        {
            var table = new DataTable("TST_READ");
            table.Columns.Add("ROW_ID", typeof(string));
            table.Columns.Add("OIL_VOL", typeof(decimal));
            DataRow previous = table.Rows.Add("R1", 4m);
            DataRow copy = table.NewRow();

            // ROW_ID is in the excluded set, so it stays DBNull in the copy while OIL_VOL is
            // carried over.
            DataSetUtils.CopyValues(previous, copy, false, new Set<string> { "ROW_ID" });

            Assert.True(copy.IsNull("ROW_ID"));
            Assert.Equal(4m, copy["OIL_VOL"]);
        }

        [Fact]
        public void TheHourMinuteDurationStyleHidesTheSecondsAndTheHourMinuteSecondStyleShowsThem()
        {
            var converter = new DurationToTextConverter(false, Velroren.AvocetVM.UI.UIStyle.HourMin);
            // 3725 s is 1 h 2 min 5 s. HourMin shows "01:02", and changing UIStyle on the same
            // instance affects the next conversion.
            Assert.Equal("01:02", converter.ConvertToText(3725m));

            converter.UIStyle = Velroren.AvocetVM.UI.UIStyle.HourMinSec;
            Assert.Equal("01:02:05", converter.ConvertToText(3725m));
        }

        [Fact]
        public void ADurationConverterWithNoStyleShowsThreeHourDigits()
        {
            var converter = new DurationToTextConverter();
            // 303 s is 0:05:03 and 90061 s is 25:01:01. Hours do not wrap at 24 and are padded to
            // three digits.
            Assert.Equal("000:05:03", converter.ConvertToText(303m));
            Assert.Equal("025:01:01", converter.ConvertToText(90061m));
        }

        /// <summary>
        /// Server side of the unit catalogue: units (slot 0) carry "UNITS", every other slot only
        /// its version.
        /// </summary>
        private class UnitSource : UnitConverterCacheFactoryBase
        {
            /// <summary>
            /// One version per component slot, in component order. GetData reads Versions[i] for
            /// each component index.
            /// </summary>
            public List<string> Versions = new List<string> { "U1", "T1", "M1", "S1", "P1", "I1" };

            public override List<NameValuePair> GetData(bool[] doGet)
            {
                var data = new List<NameValuePair>();
                for (int i = 0; i < UnitConverterCache.ComponentCount; i++)
                {
                    // Data and version pairs interleave, so data sits at even positions and
                    // versions at odd ones. Only the Main slot carries "UNITS", and only when
                    // doGet asks for it.
                    data.Add(new NameValuePair("Data" + i, doGet[i] && i == UnitConverterCache.ComponentIndices.Main ? "UNITS" : null));
                    data.Add(new NameValuePair("Version" + i, Versions[i]));
                }
                return data;
            }

            public override List<string> GetVersion()
            {
                return Versions;
            }
        }

        [Fact]
        public void UnitsTheServerAlreadyHoldsStillReachAClientThatLacksThem()
        {
            DataConfig.AppId = CoreTestTypes.AppId;
            var previous = UnitConverterCache.UnitConverterCacheFactory;
            var source = new UnitSource();
            UnitConverterCache.UnitConverterCacheFactory = source;
            try
            {
                UnitConverterCache.ClearMemoryCache();
                // An all-false doGet gives a load of versions only, with no unit data. The Text
                // version on the server then moves to T2.
                UnitConverterCache.LoadFromMobileData(source.GetData(new bool[UnitConverterCache.ComponentCount]));
                source.Versions[UnitConverterCache.ComponentIndices.Text] = "T2";

                // The empty first entry marks a client without units. The reply carries the units
                // and U1 even though the server's Main version has not changed, and the new T2 is
                // recorded.
                var sent = UnitConverterCache.GetDataIfVersionMismatch(new List<string> { "", "T1", "M1", "S1", "P1", "I1" });

                Assert.Equal("UNITS", sent[UnitConverterCache.DataIndices.MainData].Value);
                Assert.Equal("U1", sent[UnitConverterCache.DataIndices.MainVersion].Value);
                Assert.Equal("T2", UnitConverterCache.Version[UnitConverterCache.ComponentIndices.Text]);
            }
            finally
            {
                UnitConverterCache.UnitConverterCacheFactory = previous;
                UnitConverterCache.ClearMemoryCache();
            }
        }

        /// <summary>A unit catalogue served whole, with the version of each slot.</summary>
        private class UnitPackageSource : UnitConverterCacheFactoryBase
        {
            /// <summary>
            /// Metres as base and feet at 0.3048 m, in the package layout TestUnits builds.
            /// </summary>
            public List<NameValuePair> Package = TestUnits.Package(new[] { "m", "m", "1" }, new[] { "ft", "m", "0.3048" });

            public override List<NameValuePair> GetData(bool[] doGet)
            {
                return Package;
            }

            public override List<string> GetVersion()
            {
                // Reads the odd slots, one version per component, matching the interleaved data
                // and version layout.
                return Enumerable.Range(0, UnitConverterCache.ComponentCount).Select(i => (string)Package[2 * i + 1].Value).ToList();
            }
        }

        [Fact]
        public void AVersionCheckAfterTheMemoryIsClearedReloadsUnitsThatTheVersionFileStillNames()
        {
            DataConfig.AppId = CoreTestTypes.AppId;
            var previous = UnitConverterCache.UnitConverterCacheFactory;
            var home = Environment.GetEnvironmentVariable("HOME");
            var storage = typeof(StorageUtils).GetField("storage", BindingFlags.Static | BindingFlags.NonPublic);
            var folder = Directory.CreateTempSubdirectory().FullName;
            var source = new UnitPackageSource();
            UnitConverterCache.UnitConverterCacheFactory = source;
            Environment.SetEnvironmentVariable("HOME", folder);
            // HOME points at a new temporary folder and the private static storage field is
            // cleared through reflection. This keeps the test's saved files apart from any earlier
            // storage state; both changes are undone in finally.
            storage.SetValue(null, null);
            try
            {
                // The version file names exactly the server's current versions, and the memory is
                // then cleared. The file thus lists units that memory no longer holds.
                StorageUtils.SaveString(Constants.UnitConverterCacheVersionFile, string.Join(",", source.GetVersion()));
                UnitConverterCache.ClearMemoryCache();

                // The versions match, so no mismatch is reported. The assertion shows the units
                // are still reloaded and ft relates to m again.
                UnitConverterCache.GetDataIfVersionMismatch(source.GetVersion());

                Assert.Equal(new[] { "ft", "m" }, UnitConverterCache.GetRelatedUoms("ft").ConvertAll(u => u.Id).OrderBy(id => id));
            }
            finally
            {
                UnitConverterCache.UnitConverterCacheFactory = previous;
                UnitConverterCache.ClearMemoryCache();
                Environment.SetEnvironmentVariable("HOME", home);
                storage.SetValue(null, null);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ReloadingOneAppsUnitsOnTheServerLeavesAnotherAppsRelatedUnitsSingle()
        {
            var tier = FactoryContext.Tier;
            var appId = DataConfig.AppId;
            // The server tier keeps the catalogue loaded for each application id.
            FactoryContext.Tier = TierEnum.Server;
            try
            {
                UnitConverterCache.ClearMemoryCache();
                TestUnits.LoadFor("APP_A", new[] { "m", "m", "1" }, new[] { "ft", "m", "0.3048" });
                TestUnits.LoadFor("APP_B", new[] { "m", "m", "1" }, new[] { "ft", "m", "0.3048" });
                // Reloading APP_A with km must not add a second copy of APP_B's units. The
                // assertion expects ft and m exactly once each.
                TestUnits.LoadFor("APP_A", new[] { "m", "m", "1" }, new[] { "km", "m", "1000" });

                DataConfig.AppId = "APP_B";
                Assert.Equal(new[] { "ft", "m" }, UnitConverterCache.GetRelatedUoms("ft").ConvertAll(u => u.Id).OrderBy(id => id));
            }
            finally
            {
                FactoryContext.Tier = tier;
                UnitConverterCache.ClearMemoryCache();
                DataConfig.AppId = appId;
            }
        }

        [Fact]
        public void RepeatedReadsWithTheSameOverridesGenerateNoNewSerializerAssemblies()
        {
            // The same overrides object is reused for every call. A new XmlSerializer built with
            // overrides generates a new assembly each time, so one must be cached and reused here.
            var overrides = ItemLinkChain.CreateItemLinkChainXmlAttributeOverrides();
            var xml = XElement.Parse("<itemLinkChain><linkType id=\"WELL_METER\" /></itemLinkChain>");
            // The first call runs before the baseline count, so whatever assembly it generates is
            // excluded from the comparison.
            XUtils.Deserialize<ItemLinkChain>(xml, overrides);
            int assemblies = AppDomain.CurrentDomain.GetAssemblies().Length;

            for (int i = 0; i < 10; i++)
                XUtils.Deserialize<ItemLinkChain>(xml, overrides);

            // Fewer than five new assemblies over ten reads leaves room for unrelated loads while
            // ruling out one per read.
            Assert.True(AppDomain.CurrentDomain.GetAssemblies().Length - assemblies < 5);
        }
    }
}
