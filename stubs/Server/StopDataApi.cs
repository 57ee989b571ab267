// Replacement of the app's server, for running and testing the app here: stop data, saves and
// reference items. A stop's data is one raw record per item on the stop and per data-entry screen
// of the UI config for that item's type (and its item filter, if any), built from the stored
// items and transactions; a save applies the client's diffgram to the stored transactions and
// answers with the fresh raw record.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Config.UiConfig;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

namespace AvocetMobile.Server
{
    public class StopDataApi
    {
        const string StopItemsLink = "rt_stop_items";
        const string RouteItemLink = "route_item";
        const string SaveMethod = "SaveMobileChanges";
        const string ItemsToSaveKey = "_RESV_ItemsToSave";

        readonly DataStore _store;
        readonly List<ScreenDef> _screens;

        public StopDataApi(DataStore store)
        {
            _store = store;
            // The item filters as the UI config's own reader reads them.
            var screenDefs = UiConfigParser.Parse(store.UiConfig).ScreenContainer;
            _screens = store.UiConfig.XPathSelectElements("screens/screen").Select(s => new ScreenDef(s, screenDefs.GetScreen((string)s.Attribute("id"))?.ItemFilterDef)).ToList();
        }

        /// <summary>A data-entry screen of the UI config, as far as the server needs it.</summary>
        class ScreenDef
        {
            public readonly string Id;
            public readonly string ItemType;
            public readonly string TransactionType;
            public readonly string ControllerType;
            /// <summary>Transaction columns carry the type name ("WELL_READ_FLOW_TIME") unless the screen removes it.</summary>
            public readonly string ColumnPrefix;
            /// <summary>The items of the screen's item type it applies to (its ItemFilterDef); null: all of them.</summary>
            public readonly ItemFilterDef ItemFilter;

            public ScreenDef(XElement screen, ItemFilterDef itemFilter)
            {
                ItemFilter = itemFilter;
                Id = (string)screen.Attribute("id");
                ItemType = (string)screen.Attribute("itemType");
                TransactionType = (string)screen.Attribute("transactionType");
                ControllerType = ((string)screen.Element("controllerType") ?? string.Empty).Split(',')[0].Trim();
                var removed = (string)screen.XPathSelectElement("screenConfig/Args[@Key='IsTransactionNameRemovedFromConfig']/Value");
                ColumnPrefix = removed == null || removed.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) ? string.Empty : TransactionType + "_";
            }

            public bool IsRemoved => ColumnPrefix.Length == 0;
        }

        #region GetStopData

        /// <summary>
        /// request {stopId, itemId, from, to, asOf, snapType, screenId}: one raw record per item of the
        /// stop (or the one item) and screen (or the one screen), with the transactions of [from, to].
        /// </summary>
        public object GetStopData(ApiCall call)
        {
            var user = call.RequireUser();
            var request = call.Body as JObject ?? throw new ApiException(400, "The request is missing.");
            var stopId = (string)request["stopId"];
            var itemId = (string)request["itemId"];
            var screenId = (string)request["screenId"];
            var from = Date(call, request["from"]) ?? DateTime.Today.AddDays(-14);
            var to = Date(call, request["to"]) ?? DateTime.Today;
            var asOf = Date(call, request["asOf"]) ?? DateTime.Today;

            if (!_store.Items.TryGetValue(stopId ?? string.Empty, out var stop) || !IsOnUserRoute(user, stop.Id))
            {
                throw new ApiException(404, $"Stop {stopId} is not on a route of {user.Name}.");
            }
            var records = new List<List<NameValuePair>>();
            foreach (var item in StopItems(stop, asOf))
            {
                if (!string.IsNullOrEmpty(itemId) && item.Id != itemId)
                {
                    continue;
                }
                foreach (var screen in _screens.Where(s => s.ItemType == item.Type && (string.IsNullOrEmpty(screenId) || s.Id == screenId)
                    && (s.ItemFilter == null || s.ItemFilter.IsItemOfTypeFilterDefinition(BuildItem(item), asOf))))
                {
                    records.Add(RawRecord(item, screen, from, to, asOf));
                }
            }
            return records;
        }

        bool IsOnUserRoute(StoreUser user, string stopId)
        {
            return _store.Links.Any(l => l.Type == RouteItemLink && l.To == stopId && user.Routes.Contains(l.From));
        }

        IEnumerable<StoreItem> StopItems(StoreItem stop, DateTime asOf)
        {
            return _store.Links
                .Where(l => l.Type == StopItemsLink && l.From == stop.Id)
                .OrderBy(l => l.Order ?? decimal.MaxValue)
                .Select(l => _store.Items.TryGetValue(l.To, out var item) ? item : null)
                .Where(item => item != null && item.Start <= asOf && asOf < item.End);
        }

        static DateTime? Date(ApiCall call, JToken token)
        {
            if (token == null || token.Type == JTokenType.Null || (token.Type == JTokenType.String && (string)token == string.Empty))
            {
                return null;
            }
            var date = token.ToObject<DateTime>(call.Serializer);
            return date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date;
        }

        /// <summary>
        /// The raw record of one item and screen: the nine slots every data-entry screen reads
        /// (transaction, item, validation errors, validation config, item security, tag maps,
        /// scripts), the extras the screen's controller reads, then the join definition, the
        /// screen id and the item selection.
        /// </summary>
        List<NameValuePair> RawRecord(StoreItem item, ScreenDef screen, DateTime from, DateTime to, DateTime asOf)
        {
            var joinDefs = JoinedTransactions.JoinDefs(screen.ControllerType, screen.TransactionType, item.Id);
            if (joinDefs != null)
            {
                return JoinedRawRecord(item, screen, joinDefs, from, to, asOf);
            }
            var transactions = _store.SelectTransactions(screen.TransactionType, item.Id, from.Date, to.Date.AddDays(1), screen.ColumnPrefix);
            if (TicketSeals.IsTicketScreen(screen.ControllerType))
            {
                TicketSeals.Join(_store, transactions, item.Id);
            }
            var record = new TransInputFormReturnInterpreter().CreateReturn(
                WireDataSet(transactions),
                BuildItem(item),
                null,
                WireDataSet(new DataSet("ValidationConfig")),
                WireDataSet(ItemSecurityTable()),
                null, null, null, null);
            record.AddRange(ScreenExtras.For(screen.ControllerType, _store, this, item));
            record.Add(new NameValuePair(TransInputFormBLReturnNames.JOINDEF.Name, new PrimaryJoinDef(screen.TransactionType, item.Id, screen.IsRemoved, false)));
            record.Add(new NameValuePair(BaseInputFormBLReturnNames.SCREENDEFID.Name, screen.Id));
            record.Add(new NameValuePair(BaseInputFormBLReturnNames.ITEMSELECTION.Name, Selection(item, asOf)));
            return record;
        }

        /// <summary>
        /// The raw record of a multi-transaction screen: its joined rows, items, join definitions
        /// and the item security per joined type, then the screen's extras, id and item selection.
        /// </summary>
        List<NameValuePair> JoinedRawRecord(StoreItem item, ScreenDef screen, TransactionJoinDefBase[] joinDefs, DateTime from, DateTime to, DateTime asOf)
        {
            var record = new MultiInputFormReturnInterpreter().CreateReturn(
                WireDataSet(JoinedTransactions.Join(_store, joinDefs, item.Id, from.Date, to.Date.AddDays(1))),
                new List<Item> { BuildItem(item) },
                null,
                WireDataSet(new DataSet("ValidationConfig")),
                joinDefs,
                joinDefs.Select(j => new NameValuePair(j.TransactionType, WireDataSet(ItemSecurityTable()))).ToList(),
                null, null, null, null);
            record.AddRange(ScreenExtras.For(screen.ControllerType, _store, this, item));
            record.Add(new NameValuePair(BaseInputFormBLReturnNames.SCREENDEFID.Name, screen.Id));
            record.Add(new NameValuePair(BaseInputFormBLReturnNames.ITEMSELECTION.Name, Selection(item, asOf)));
            return record;
        }

        ItemSelection Selection(StoreItem item, DateTime asOf)
        {
            var order = _store.Links.FirstOrDefault(l => l.Type == StopItemsLink && l.To == item.Id)?.Order;
            return new ItemSelection(item.Id, item.Type, item.ValueAt("NAME", asOf), order, item.Start, item.End, item.ValueAt("PRODUCT", asOf));
        }

        /// <summary>The item with all its dated properties, typed by the property definitions.</summary>
        public Item BuildItem(StoreItem stored)
        {
            var item = new Item { ItemId = stored.Id, ItemType = stored.Type, Start = stored.Start, End = stored.End };
            foreach (var group in stored.Properties.GroupBy(p => p.Name))
            {
                var def = _store.PropertyDef(stored.Type, group.Key)
                    ?? throw new InvalidOperationException($"No definition of property {group.Key} of type {stored.Type}.");
                var property = new ItemProperty("ITEM", stored.Type, stored.Id, def, stored.Start, stored.End, ObjectStatus.Unchanged);
                foreach (var value in group.OrderBy(p => p.Start))
                {
                    var typed = DataStore.Parse(value.Value, PropertyTypes.GetDataType(def.Type) ?? typeof(string));
                    var rowId = $"{stored.Id}.{def.Name}.{value.Start:yyyyMMddHHmmss}";
                    property.Add(new DatedObject(value.Start, value.End, def, typed == DBNull.Value ? null : typed, rowId, ValueVersion(value.Value)));
                }
                item.SetProperty(def.Name, property);
            }
            item.Status = ObjectStatus.Unchanged;
            return item;
        }

        static string ValueVersion(string value)
        {
            return Velroren.AvocetVM.Security.SecurityUtil.CreateUnsaltedMD5Hash(value ?? string.Empty);
        }

        /// <summary>Item role rights of the screen's item; none are stored, so the role policies of the security cache apply.</summary>
        static DataTable ItemSecurityTable()
        {
            var table = new DataTable("ItemSecurity");
            foreach (var name in new[] { "SYS_ROLE_ID_NAME", "SYS_ITEM_ROLE_ITEM_ID", "SYS_ITEM_ROLE_TYPE_NAME", "SYS_ITEM_ROLE_PROPERTY_NAME", "SYS_ITEM_ROLE_RETRIEVE", "SYS_ITEM_ROLE_UPDATE" })
            {
                table.Columns.Add(name, typeof(string));
            }
            return table;
        }

        /// <summary>A table as the client reads it from XML: a data set with its inline schema.</summary>
        public static XElement WireDataSet(DataTable table)
        {
            var set = new DataSet("NewDataSet");
            set.Tables.Add(table);
            return WireDataSet(set);
        }

        static XElement WireDataSet(DataSet set)
        {
            foreach (DataTable table in set.Tables)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (column.DataType == typeof(DateTime))
                    {
                        column.DateTimeMode = DataSetDateTime.Unspecified;
                    }
                }
            }
            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
            {
                set.WriteXml(writer, XmlWriteMode.WriteSchema);
            }
            return doc.Root;
        }

        /// <summary>Rows of a transaction type for an item, all dates, for the tables a screen reads beside its own.</summary>
        public XElement ItemTable(string transactionType, string itemId, string columnPrefix)
        {
            return WireDataSet(_store.SelectTransactions(transactionType, itemId, DateTime.MinValue, DateTime.MaxValue, columnPrefix));
        }

        #endregion

        #region SaveMobileChanges

        /// <summary>
        /// invokerParms: one SaveMobileChanges call per screen and item. Each answer carries the
        /// fresh raw record, or no record and the reason the save was refused.
        /// </summary>
        public object SaveMobileChanges(ApiCall call)
        {
            var user = call.RequireUser();
            var parameters = call.BodyAs<List<InvokerParameter>>() ?? throw new ApiException(400, "invokerParms is missing.");
            var results = new List<InvokerReturn>();
            foreach (var parameter in parameters)
            {
                var result = new InvokerReturn(parameter);
                try
                {
                    result.ReturnValue = Save(call, user, parameter);
                }
                catch (Exception ex)
                {
                    result.ReturnValue = null;
                    result.WasExceptionThrown = true;
                    result.ExceptionTransport = new ExceptionTransport(ex);
                }
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Parms of a single-transaction screen: context, primary join definition, diffgram, from,
        /// to, item selection, screen id, transaction type, extra arguments; of a multi-transaction
        /// screen: context, join definitions, diffgram, change interval, from, to, item selection,
        /// screen id, extra arguments.
        /// </summary>
        List<NameValuePair> Save(ApiCall call, StoreUser user, InvokerParameter parameter)
        {
            if (parameter.MethodToInvoke != SaveMethod)
            {
                throw new InvalidOperationException($"{parameter.MethodToInvoke} is not served; only {SaveMethod}.");
            }
            var parms = parameter.Parms ?? new object[0];
            var joined = parms.Length >= 9 && parms[1] is System.Collections.IEnumerable;
            if (parms.Length < 9 || (!joined && Parm<PrimaryJoinDef>(call, parms[1]) == null))
            {
                throw new InvalidOperationException("The parameters of the save are missing.");
            }
            var shift = joined ? 1 : 0;
            var diffGram = Parm<XElement>(call, parms[2]);
            var from = Parm<DateTime>(call, parms[3 + shift]);
            var to = Parm<DateTime>(call, parms[4 + shift]);
            var selection = Parm<ItemSelection>(call, parms[5 + shift]) ?? throw new InvalidOperationException("The item selection is missing.");
            var screenId = Parm<string>(call, parms[6 + shift]);
            var extras = Parm<Dictionary<string, object>>(call, parms[8]);

            var screen = _screens.FirstOrDefault(s => s.Id == screenId) ?? throw new InvalidOperationException($"Screen {screenId} is not configured.");
            if (!_store.Items.TryGetValue(selection.ItemId ?? string.Empty, out var item) || item.Type != screen.ItemType)
            {
                throw new InvalidOperationException($"Item {selection.ItemId} is not an item of screen {screenId}.");
            }
            if (!_store.Links.Any(l => l.Type == StopItemsLink && l.To == item.Id && IsOnUserRoute(user, l.From)))
            {
                throw new InvalidOperationException($"Item {item.Id} is not on a route of {user.Name}.");
            }
            if (diffGram != null)
            {
                var changes = DataSetUtils.LoadDataTableDiffGramFromXml(diffGram);
                var joinDefs = JoinedTransactions.JoinDefs(screen.ControllerType, screen.TransactionType, item.Id);
                if (changes != null && joinDefs == null)
                {
                    _store.ApplyChanges(screen.TransactionType, item.Id, changes, screen.ColumnPrefix, user.Name);
                    if (TicketSeals.IsTicketScreen(screen.ControllerType))
                    {
                        TicketSeals.SaveSeals(_store, changes, item.Id, user.Name);
                    }
                }
                for (int i = 0; changes != null && joinDefs != null && i < joinDefs.Length; i++)
                {
                    _store.ApplyChanges(joinDefs[i].TransactionType, item.Id, JoinedTransactions.Split(changes, joinDefs[i], i == 0), JoinedTransactions.ColumnPrefix(joinDefs[i]), user.Name);
                }
            }
            if (extras != null && extras.TryGetValue(ItemsToSaveKey, out var itemsToSave))
            {
                foreach (var changed in Parm<List<Item>>(call, itemsToSave) ?? new List<Item>())
                {
                    _store.ApplyItemChanges(changed);
                }
            }
            return RawRecord(item, screen, from, to, DateTime.Now);
        }

        static T Parm<T>(ApiCall call, object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T typed)
            {
                return typed;
            }
            if (value is JToken token)
            {
                if (typeof(T) == typeof(XElement) && token.Type == JTokenType.String)
                {
                    return (T)(object)XElement.Parse((string)token);
                }
                return token.ToObject<T>(call.Serializer);
            }
            if (typeof(T) == typeof(XElement) && value is string xml)
            {
                return (T)(object)XElement.Parse(xml);
            }
            if (typeof(T) == typeof(DateTime) && value is string date)
            {
                return (T)(object)DateTime.Parse(date, CultureInfo.InvariantCulture);
            }
            return JToken.FromObject(value, call.Serializer).ToObject<T>(call.Serializer);
        }

        #endregion

        #region Reference items

        /// <summary>
        /// The items the route's items can refer to: for each item on the route's stops and each
        /// reference definition of its type, the stored items of the valid types.
        /// </summary>
        public object RouteReferenceItems(ApiCall call)
        {
            var user = call.RequireUser();
            var routeId = call.Query("routeId");
            if (!user.Routes.Contains(routeId))
            {
                throw new ApiException(404, $"Route {routeId} is not a route of {user.Name}.");
            }
            var now = DateTime.Now;
            var idsByFromItem = new Dictionary<string, List<string>>();
            var stops = _store.Links.Where(l => l.Type == RouteItemLink && l.From == routeId).Select(l => l.To);
            foreach (var stopId in stops)
            {
                if (!_store.Items.TryGetValue(stopId, out var stop))
                {
                    continue;
                }
                foreach (var item in StopItems(stop, now))
                {
                    var validTypes = _store.TypeDefinitions.ItemReferenceDefs
                        .Where(r => r.FromType == item.Type && r.ValidTypes != null)
                        .SelectMany(r => r.ValidTypes)
                        .ToList();
                    var referenced = _store.Items.Values
                        .Where(i => validTypes.Contains(i.Type) && i.Start <= now && now < i.End)
                        .Select(i => i.Id)
                        .ToList();
                    if (referenced.Count > 0)
                    {
                        idsByFromItem[item.Id] = referenced;
                    }
                }
            }
            var items = idsByFromItem.Values.SelectMany(ids => ids).Distinct().Select(id => BuildItem(_store.Items[id])).ToList();
            if (!_store.Features.Contains("NAV_ITEMREF"))
            {
                return items;
            }
            return new List<NameValuePair>
            {
                new NameValuePair("referenceItems", items),
                new NameValuePair("referenceItemIds", idsByFromItem)
            };
        }

        #endregion
    }
}
