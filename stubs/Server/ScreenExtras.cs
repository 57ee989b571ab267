// Replacement of the app's server, for running and testing the app here: the tables and items a
// data-entry screen reads from its raw record beside its own transactions (analyses, tank strap
// tables, tickets, linked completions), per screen controller, built from the stored data: all
// the item's rows of those types, with the column names the controllers' ColRefs read.
using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace AvocetMobile.Server
{
    public static class ScreenExtras
    {
        /// <summary>Link from a meter to the well completions it measures.</summary>
        const string MeterCompletionLink = "meter_completion";

        public static IEnumerable<NameValuePair> For(string controllerType, DataStore store, StopDataApi api, StoreItem item)
        {
            var name = controllerType.Substring(controllerType.LastIndexOf('.') + 1);
            switch (name)
            {
                case "GasMeterReadScreenController":
                    // Read by position right after the nine common slots.
                    return new[]
                    {
                        new NameValuePair("GasAnalysis", api.ItemTable("GAS_ANALYSIS", item.Id, "GAS_ANALYSIS_")),
                        new NameValuePair("GasComp", api.ItemTable("COMP_ANALYSIS", item.Id, "GAS_COMP_ANLYS_")),
                        new NameValuePair("OilAnalysis", api.ItemTable("OIL_ANALYSIS", item.Id, "OIL_ANALYSIS_")),
                        new NameValuePair("OilComp", api.ItemTable("COMP_ANALYSIS", item.Id, "OIL_COMP_ANLYS_")),
                        new NameValuePair("LinkedCompletionItems", LinkedCompletions(store, api, item))
                    };
                case "LiquidMeterReadScreenController":
                    return new[]
                    {
                        new NameValuePair("Analysis", api.ItemTable("OIL_ANALYSIS", item.Id, "OIL_ANALYSIS_")),
                        new NameValuePair("Linked Completion Items", LinkedCompletions(store, api, item))
                    };
                case "TankInventoryScreenController":
                    return new[]
                    {
                        new NameValuePair("Analysis", api.ItemTable("OIL_ANALYSIS", item.Id, "OIL_ANALYSIS_")),
                        new NameValuePair("AnalysisPoint", api.ItemTable("OIL_ANALYSIS", item.Id, "OIL_ANALYSIS_")),
                        new NameValuePair("TANK_STRAP", api.ItemTable("TANK_STRAP", item.Id, "TANK_STRAP_")),
                        new NameValuePair("TANK_STRAP_DET", api.ItemTable("TANK_STRAP_DET", item.Id, "TANK_STRAP_DET_")),
                        new NameValuePair("TICKET", api.ItemTable("TICKET", item.Id, "TICKET_"))
                    };
                case "LiquidTicketScreenController":
                    // Read by name; the default gatherer and transporter are the companies the tank names.
                    var gatherer = item.ValueAt("GATHERER", DateTime.Now);
                    var transporter = item.ValueAt("TRANSPORTER", DateTime.Now);
                    return new[]
                    {
                        new NameValuePair("TANK_STRAP", api.ItemTable("TANK_STRAP", item.Id, "TANK_STRAP_")),
                        new NameValuePair("TANK_STRAP_DET", api.ItemTable("TANK_STRAP_DET", item.Id, "TANK_STRAP_DET_")),
                        new NameValuePair("INVENTORY", api.ItemTable("INVENTORY", item.Id, "INVENTORY_")),
                        new NameValuePair("Default Gatherer", gatherer != null && store.Items.TryGetValue(gatherer, out var company) ? api.BuildItem(company) : null),
                        new NameValuePair("Default Transporter", transporter != null && store.Items.TryGetValue(transporter, out var carrier) ? api.BuildItem(carrier) : null)
                    };
                default:
                    return Enumerable.Empty<NameValuePair>();
            }
        }

        /// <summary>The completions linked to a meter, keyed by the start of each completion.</summary>
        static SerializableDictionary<DateTime, Item> LinkedCompletions(DataStore store, StopDataApi api, StoreItem meter)
        {
            var result = new SerializableDictionary<DateTime, Item>();
            foreach (var link in store.Links.Where(l => l.Type == MeterCompletionLink && l.From == meter.Id))
            {
                if (store.Items.TryGetValue(link.To, out var completion) && !result.ContainsKey(completion.Start))
                {
                    result.Add(completion.Start, api.BuildItem(completion));
                }
            }
            return result;
        }
    }
}
