/*
 * Round-trips values through the app-to-server JSON, the local store JSON and XML, and checks that
 * types, values and row states come back. OverTheWire writes with the serializer registered under
 * the JSON mime type and reads from a parsed token tree. ThroughLocalStore writes to a byte stream
 * and reads from a fresh one. ReadingTable supplies the accepted three-row table, with one null
 * volume, that the table tests edit or send. The last two tests use XUtils to round-trip a unit
 * set and a link chain as XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Xml.Linq;
using AvocetMobile.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.JSON;
using Velroren.AvocetVM.Web;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    /// <summary>
    /// The JSON that travels between the app and its server (the converter list BootStrap
    /// registers) and the JSON of the device's own stores (NewtonsoftJsonSerializer).
    /// </summary>
    public class SerializationTests
    {
        private static readonly DateTime Jan1 = new DateTime(2024, 1, 1);
        private static readonly DateTime Feb1 = new DateTime(2024, 2, 1);

        public SerializationTests()
        {
            CoreTestTypes.Apply();
        }

        /// <summary>
        /// The serializer the web client uses once BootStrap has registered its converters.
        /// </summary>
        private static JsonSerializer WireSerializer()
        {
            // Registration runs on every call, and the serializer is then read back from the
            // static dictionary under the same JSON mime key.
            WebApiClient.RegisterMimeSerializerConverters(WebApiClient.JsonMime, Wire.Converters());
            return WebApiClient.MimeTypeToSerializerDict[WebApiClient.JsonMime];
        }

        /// <summary>
        /// Server side writes, client side reads the parsed response as WebApiClient.CallMethodAs does.
        /// </summary>
        private static T OverTheWire<T>(T value)
        {
            JsonSerializer serializer = WireSerializer();
            var writer = new StringWriter();
            serializer.Serialize(writer, value);
            // JToken.Parse first turns the text into a token tree, so the serializer reads from a
            // token reader, not from the raw string.
            return serializer.Deserialize<T>(JToken.Parse(writer.ToString()).CreateReader());
        }

        private static T ThroughLocalStore<T>(T value)
        {
            var serializer = new NewtonsoftJsonSerializer(new ContentType(Constants.AvocetJsonContentType));
            var stream = new MemoryStream();
            serializer.SerializeToStream(stream, value, typeof(T));
            // The bytes are copied into a new stream so that reading starts at position zero,
            // since the written stream is left at its end.
            return (T)serializer.DeserializeFromStream(new MemoryStream(stream.ToArray()), typeof(T));
        }

        private static DataTable ReadingTable()
        {
            var table = new DataTable("TST_READ");
            table.Columns.Add("ROW_ID", typeof(string));
            table.Columns.Add("START_DATETIME", typeof(DateTime));
            table.Columns.Add("OIL_VOL", typeof(decimal));
            table.Rows.Add("R1", Jan1, 10.5m);
            table.Rows.Add("R2", Jan1.AddDays(1), 11.25m);
            // R3 stores DBNull in the decimal column, so the round trip must bring back a missing
            // value rather than a number.
            table.Rows.Add("R3", Jan1.AddDays(2), DBNull.Value);
            // AcceptChanges leaves every row Unchanged, which gives the local store test a known
            // starting state for its edits.
            table.AcceptChanges();
            return table;
        }

        [Fact]
        public void RawStopRecordValuesKeepTheirTypes()
        {
            // Each entry hides a different runtime type behind object: table, XElement, nested
            // pairs, string, int, decimal, DateTime and null. The reader must bring back each
            // type, not just its JSON shape.
            var record = new List<NameValuePair>
            {
                new NameValuePair("transaction", ReadingTable()),
                new NameValuePair("validationConfig", XElement.Parse("<NewDataSet><rule id='1'/></NewDataSet>")),
                new NameValuePair("scripts", new List<NameValuePair> { new NameValuePair("onSave", "x") }),
                new NameValuePair("screenId", "S1"),
                new NameValuePair("StrokesPerMinute", 12),
                new NameValuePair("factor", 0.1m),
                new NameValuePair("asOf", Jan1),
                new NameValuePair("tagMapColors", null),
            };

            // The record is sent inside a list of lists and read back as that type, and Single
            // takes the one record.
            var back = OverTheWire(new List<List<NameValuePair>> { record }).Single();

            Assert.Equal(record.Select(p => p.Key), back.Select(p => p.Key));
            var table = Assert.IsType<DataTable>(back[0].Value);
            // OIL_VOL must still be a decimal column, and row R2 must compare equal item by item,
            // including its DateTime and 11.25.
            Assert.Equal(typeof(decimal), table.Columns["OIL_VOL"].DataType);
            Assert.Equal(new object[] { "R2", Jan1.AddDays(1), 11.25m }, table.Rows[1].ItemArray);
            Assert.Equal(DBNull.Value, table.Rows[2]["OIL_VOL"]);
            Assert.Equal("1", Assert.IsType<XElement>(back[1].Value).Element("rule").Attribute("id").Value);
            Assert.Equal("x", Assert.IsType<List<NameValuePair>>(back[2].Value).Single().Value);
            Assert.Equal("S1", back[3].Value);
            // GetValueEx reads by key as a given type, so 12, 0.1 and Jan1 must each come back
            // equal to their typed originals.
            Assert.Equal(12, back.GetValueEx<int>("StrokesPerMinute"));
            Assert.Equal(0.1m, back.GetValueEx<decimal>("factor"));
            Assert.Equal(Jan1, back.GetValueEx<DateTime>("asOf"));
            Assert.Null(back[7].Value);
        }

        [Fact]
        public void EditedTableKeepsRowStatesAndOriginalValuesInTheLocalStore()
        {
            var table = ReadingTable();
            table.Rows[0]["OIL_VOL"] = 20m;
            table.Rows[1].Delete();
            table.Rows.Add("R4", Jan1.AddDays(3), 5m);

            // Before the trip, R1 is Modified from 10.5 to 20, R2 is Deleted, R3 is Unchanged and
            // R4 is Added. The store must keep all four states and the original values.
            var back = ThroughLocalStore(table);

            Assert.Equal(new[] { DataRowState.Modified, DataRowState.Deleted, DataRowState.Unchanged, DataRowState.Added },
                back.Rows.Cast<DataRow>().Select(r => r.RowState));
            Assert.Equal(20m, back.Rows[0]["OIL_VOL"]);
            Assert.Equal(10.5m, back.Rows[0]["OIL_VOL", DataRowVersion.Original]);
            // A deleted row can only be read through its Original version, so ROW_ID is asked for
            // with DataRowVersion.Original.
            Assert.Equal("R2", back.Rows[1]["ROW_ID", DataRowVersion.Original]);
            // Modified together with Deleted selects two rows, R1 and R2.
            Assert.Equal(2, back.GetChanges(DataRowState.Modified | DataRowState.Deleted).Rows.Count);
        }

        [Fact]
        public void QueuedSaveReadsBackItsParameters()
        {
            var diffGram = XElement.Parse("<_Custom_SchemaPlusDiffGram><_Schema/><_DiffGram/></_Custom_SchemaPlusDiffGram>");
            var itemToSave = new Item(Jan1, Feb1, CoreTestTypes.Meter);
            var extras = new Dictionary<string, object> { { "_RESV_ItemsToSave", new List<Item> { itemToSave } } };
            // The queued save holds one InvokerParameter, and the extras dictionary carries the
            // item list under the _RESV_ItemsToSave key.
            var queued = new OfflineTransaction("S1", "W1", "STOP1", "SINGLE", new OfflineTransactionContext { ScreenTitle = "Well Read" },
                new List<InvokerParameter> { new InvokerParameter("Asm", "Type", "SaveMobileChanges", "ctx", diffGram, Jan1, Feb1, extras) });

            // The read-back Parms hold the context string at 0, the diffgram element at 1, the
            // start date at 2 and the extras dictionary at 4.
            var parms = queued.ReadParameters().Single().Parms;

            Assert.Equal("ctx", parms[0]);
            Assert.Equal(diffGram.ToString(), Assert.IsType<XElement>(parms[1]).ToString());
            Assert.Equal(Jan1, parms[2]);
            var items = Assert.IsType<List<Item>>(Assert.IsType<Dictionary<string, object>>(parms[4])["_RESV_ItemsToSave"]);
            Assert.Equal(itemToSave.ItemId, items.Single().ItemId);
            // TransactionContext is passed to FromJsonArray to recover the ScreenTitle that was
            // given to the constructor.
            Assert.Equal("Well Read", JSONUtils.FromJsonArray<OfflineTransactionContext>(queued.TransactionContext).ScreenTitle);
        }

        [Fact]
        public void ItemKeepsItsDatedPropertyValues()
        {
            var item = new Item(Jan1, Feb1, CoreTestTypes.Meter);
            item.SetPropertyValue("FACTOR", Jan1, Jan1.AddDays(10), 1.5m);
            item.SetPropertyValue("FACTOR", Jan1.AddDays(10), Feb1, 2.5m);

            // Wrapping the item in a NameValuePair sends it as an object-typed value, so the JSON
            // itself must carry enough to rebuild an Item.
            var back = Assert.IsType<Item>(OverTheWire(new NameValuePair("item", item)).Value);

            Assert.Equal(item.ItemId, back.ItemId);
            // Reading 1.5 at day 5 and 2.5 at day 15, on either side of day 10, shows that both
            // dated spans survived.
            Assert.Equal(1.5m, back.GetPropertyDecimal("FACTOR", Jan1.AddDays(5), null));
            Assert.Equal(2.5m, back.GetPropertyDecimal("FACTOR", Jan1.AddDays(15), null));
        }

        [Fact]
        public void SubTypeFilterValueGetsTheTypeOfItsPropertyDefinition()
        {
            var definitions = new TypeDefinitions
            {
                ItemPropertyDefs = new List<ItemPropertyDef> { new ItemPropertyDef { Datatype = "TST_TANK", Name = "CAPACITY", Type = "NUMBER" } },
                SubTypeDefinitions = new List<SubTypeDefinition>
                {
                    new SubTypeDefinition
                    {
                        // The filter's Value starts as the decimal 500. After the store round trip
                        // the test expects it to still equal 500m, which the test name ties to the
                        // NUMBER type of the CAPACITY definition.
                        Id = "BIG_TANK", BaseType = "TST_TANK",
                        FilterDefinition = new SubTypeFilterDefinition { FilterElements = new List<FilterElementBase> { new FilterEntry { ItemType = "TST_TANK", Column = "CAPACITY", Value = 500m } } }
                    }
                }
            };

            var back = ThroughLocalStore(definitions);

            var entry = Assert.IsType<FilterEntry>(back.SubTypeDefinitions.Single().FilterDefinition.FilterElements.Single());
            Assert.Equal(500m, entry.Value);
        }

        [Fact]
        public void UnitSetKeepsItsUnitsThroughXml()
        {
            var set = new UomSet("METRIC");
            set.LoadValue("LENGTH", "m");
            set.LoadValue("VOLUME", "m3");

            // The set is written to an XML string and read back, and each unit is then looked up
            // by its category key.
            var back = XUtils.Deserialize<UomSet>(XUtils.SerializeToString(set));

            Assert.Equal("METRIC", back.Name);
            Assert.Equal("m", back["LENGTH"]);
            Assert.Equal("m3", back["VOLUME"]);
        }

        [Fact]
        public void LinkChainReadsEachLowerCaseLinkAttribute()
        {
            var xml = XElement.Parse("<itemLinkChain><linkType id=\"WELL_METER\" sourceIdLocation=\"FROM\" targetIdLocation=\"TO\" /></itemLinkChain>");

            // The attributes are written in lower camel case. With these overrides, each of the
            // three must end up in its matching property of the link type.
            var link = XUtils.Deserialize<ItemLinkChain>(xml, ItemLinkChain.CreateItemLinkChainXmlAttributeOverrides()).LinkTypes.Single();

            Assert.Equal(new[] { "WELL_METER", "FROM", "TO" }, new[] { link.Id, link.SourceIdLocation, link.TargetIdLocation });
        }
    }
}
