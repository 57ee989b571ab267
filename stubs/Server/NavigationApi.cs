// Replacement of the app's server, for running and testing the app here: navigation/TableFromAxl.
// No general axl engine: the client sends two fixed queries (routes with their stops, and the
// items on the stops of one route), which are recognised here and answered from the stored items
// and links. U+00A0 counts as a space. Both client calls post to the same path under different
// body keys ("args" and "qry"); only "args" can be declared, so the "qry" call arrives with a null
// body and is answered with the stop items of all the user's routes (the client keeps the rows
// whose STOP_ID is on the route it asked for).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace AvocetMobile.Server
{
    public class NavigationApi
    {
        const string RouteItemLink = "route_item";
        const string StopItemsLink = "rt_stop_items";

        static readonly Regex RoutesQuery = new Regex(
            @"^route\{@id,@name\}/route_item\{@order\}/stop\{@id,@name,@latitude,@longitude\}$");

        static readonly Regex StopItemsQuery = new Regex(
            @"^route\[@id='(?<route>[^']*)'\]/route_item\{IncludeId=true,ColumnName='STOP_ID'\}/stop/" +
            @"rt_stop_items\{@order,IncludeId=true,ColumnName='STOP_ITEM_ID',IncludeType=true,ColumnNameType='STOP_ITEM_TYPE'\}/" +
            @"\*\{@name,@id,@product,@latitude,@longitude\}$");

        public object TableFromAxl(ApiCall call)
        {
            var user = call.RequireUser();
            var args = call.Body as JObject;
            if (args == null)
            {
                return StopItems(call.Store, UserRoutes(call.Store, user, DateTime.Now), DateTime.Now);
            }
            var axl = (string)(args["axl"] ?? args["qry"]) ?? string.Empty;
            var dateToken = args["asOfDate"] ?? args["atAsOfEod"];
            var asOf = dateToken == null || dateToken.Type == JTokenType.Null ? DateTime.Now : dateToken.ToObject<DateTime>(call.Serializer);
            if (asOf.Kind == DateTimeKind.Utc)
            {
                asOf = asOf.ToLocalTime();
            }

            var query = Regex.Replace(axl.Replace('\u00A0', ' '), @"\s+", string.Empty);
            if (RoutesQuery.IsMatch(query))
            {
                return RouteStops(call.Store, UserRoutes(call.Store, user, asOf), asOf);
            }
            var match = StopItemsQuery.Match(query);
            if (match.Success)
            {
                var routeId = match.Groups["route"].Value;
                return StopItems(call.Store, UserRoutes(call.Store, user, asOf).Where(r => r.Id == routeId), asOf);
            }
            throw new ApiException(400, "Unsupported axl query: " + axl);
        }

        static IEnumerable<StoreItem> UserRoutes(DataStore store, StoreUser user, DateTime asOf)
        {
            return user.Routes
                .Select(id => store.Items.TryGetValue(id, out var route) ? route : null)
                .Where(route => route != null && IsValid(route, asOf));
        }

        static bool IsValid(StoreItem item, DateTime asOf)
        {
            return item.Start <= asOf && asOf < item.End;
        }

        static IEnumerable<Tuple<StoreLink, StoreItem>> Linked(DataStore store, string linkType, StoreItem from, DateTime asOf)
        {
            return store.Links
                .Where(l => l.Type == linkType && l.From == from.Id)
                .Select(l => Tuple.Create(l, store.Items.TryGetValue(l.To, out var to) ? to : null))
                .Where(t => t.Item2 != null && IsValid(t.Item2, asOf));
        }

        /// <summary>route{@id, @name}/route_item{@order}/stop{@id, @name, @latitude, @longitude}</summary>
        static DataTable RouteStops(DataStore store, IEnumerable<StoreItem> routes, DateTime asOf)
        {
            var table = new DataTable("TableFromAxl");
            table.Columns.Add("ITEM_ID", typeof(string));
            table.Columns.Add("ROUTE_NAME", typeof(string));
            table.Columns.Add("ROUTE_ITEM_ORDER", typeof(decimal));
            table.Columns.Add("STOP_ITEM_ID", typeof(string));
            table.Columns.Add("STOP_NAME", typeof(string));
            table.Columns.Add("STOP_LATITUDE", typeof(double));
            table.Columns.Add("STOP_LONGITUDE", typeof(double));
            foreach (var route in routes)
            {
                foreach (var link in Linked(store, RouteItemLink, route, asOf))
                {
                    var stop = link.Item2;
                    table.Rows.Add(route.Id, route.ValueAt("NAME", asOf), Value(link.Item1.Order),
                        stop.Id, stop.ValueAt("NAME", asOf), Number(stop.ValueAt("LATITUDE", asOf)), Number(stop.ValueAt("LONGITUDE", asOf)));
                }
                // A route without stops still comes as one row (the client keeps it with no stops).
                if (!Linked(store, RouteItemLink, route, asOf).Any())
                {
                    table.Rows.Add(route.Id, route.ValueAt("NAME", asOf), DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
                }
            }
            table.AcceptChanges();
            return table;
        }

        /// <summary>The items on the stops of the routes, as the stop item query of one route selects them.</summary>
        static DataTable StopItems(DataStore store, IEnumerable<StoreItem> routes, DateTime asOf)
        {
            var table = new DataTable("TableFromAxl");
            table.Columns.Add("STOP_ID", typeof(string));
            table.Columns.Add("RT_STOP_ITEMS_ORDER", typeof(decimal));
            table.Columns.Add("STOP_ITEM_ID", typeof(string));
            table.Columns.Add("STOP_ITEM_TYPE", typeof(string));
            table.Columns.Add("ANY_NAME", typeof(string));
            table.Columns.Add("ANY_ID", typeof(string));
            table.Columns.Add("ANY_PRODUCT", typeof(string));
            table.Columns.Add("ANY_LATITUDE", typeof(double));
            table.Columns.Add("ANY_LONGITUDE", typeof(double));
            table.Columns.Add("START_DATETIME", typeof(DateTime));
            table.Columns.Add("END_DATETIME", typeof(DateTime));
            foreach (var route in routes)
            {
                foreach (var stop in Linked(store, RouteItemLink, route, asOf).Select(t => t.Item2))
                {
                    foreach (var link in Linked(store, StopItemsLink, stop, asOf))
                    {
                        var item = link.Item2;
                        table.Rows.Add(stop.Id, Value(link.Item1.Order), item.Id, item.Type, item.ValueAt("NAME", asOf), item.Id,
                            (object)item.ValueAt("PRODUCT", asOf) ?? DBNull.Value,
                            Number(item.ValueAt("LATITUDE", asOf)), Number(item.ValueAt("LONGITUDE", asOf)), item.Start, item.End);
                    }
                }
            }
            table.AcceptChanges();
            return table;
        }

        static object Value(decimal? value)
        {
            return value.HasValue ? (object)value.Value : DBNull.Value;
        }

        static object Number(string value)
        {
            return string.IsNullOrEmpty(value) ? DBNull.Value : (object)double.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
