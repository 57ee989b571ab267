// Replacement of the app's server, for running and testing the app here: the application list and
// the versioned configuration caches the client keeps (config, UI config, type definitions, sub
// types, code lists, resources, security, units, constants, source colours). Each reply is built
// from the documents of the data folder, and its version is the MD5 of what is sent.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;
using SharedInterfaces.CacheContracts;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;

namespace AvocetMobile.Server
{
    public class CacheApi
    {
        // Cache type names the client keeps its versions under (MobileCacheManager).
        const string ConfigType = "Config";
        const string ItemTypesType = "ItemTypes";
        const string UiConfigType = "UIConfig";
        const string CodeListType = "CodeList";
        const string ItemSubtypesType = "ItemSubtypes";
        const string ResourceType = "Resource";
        const string SecurityType = "Security";
        const string UnitsType = "Units";
        const string ConstantsType = "Constants";
        const string SourceColorType = "SourceColor";

        /// <summary>The code list whose CHAR1 holds the colour of each data source code.</summary>
        const string SourceColorList = "SOURCE_TYPE";

        readonly DataStore _store;
        readonly JsonSerializer _serializer;
        readonly Dictionary<string, object> _caches = new Dictionary<string, object>();
        readonly Dictionary<string, string> _versions = new Dictionary<string, string>();

        public CacheApi(DataStore store, JsonSerializer serializer)
        {
            _store = store;
            _serializer = serializer;

            Put(ConfigType, store.Config.ToString());
            var uiConfig = store.UiConfig.ToString();
            // The client derives the UI config version the same way: MD5 of the parsed document.
            Put(UiConfigType, new List<NameValuePair>
            {
                new NameValuePair("config", uiConfig),
                new NameValuePair("version", SecurityUtil.CreateUnsaltedMD5Hash(XElement.Parse(uiConfig).ToString()))
            });
            Put(ItemTypesType, store.TypeDefinitions);
            Put(ItemSubtypesType, store.TypeDefinitions.SubTypeDefinitions);
            Put(CodeListType, CodeListTokens());
            var resources = RowSet("resources", "resource", store.Resources.Elements("resource"));
            Put(ResourceType, new List<NameValuePair> { new NameValuePair("resources", resources), new NameValuePair("version", Hash(resources)) });
            Put(ConstantsType, Constants());
            Put(UnitsType, Units());
            Put(SourceColorType, SourceColors());
            _versions[SecurityType] = Hash(store.Security.ToString());
        }

        void Put(string cacheType, object cache)
        {
            _caches[cacheType] = cache;
            _versions[cacheType] = Hash(Wire.Write(_serializer, cache));
        }

        static string Hash(string text)
        {
            return SecurityUtil.CreateUnsaltedMD5Hash(text);
        }

        VersionedCacheData<T> Versioned<T>(string cacheType)
        {
            return new VersionedCacheData<T> { CacheType = cacheType, CacheVersion = _versions[cacheType], Cache = (T)_caches[cacheType] };
        }

        #region Application list

        /// <summary>
        /// The applications of config.xml (application elements not hidden). Both shapes the client
        /// reads: pairs of id and description, or, for clients with the ALLOW_SAVE_PASSWORD
        /// feature, id and feature list (description, allowSavePassword, then the mobileFeatures).
        /// </summary>
        public object AppIds(ApiCall call)
        {
            var apps = _store.Config.Elements("application").Where(a => (string)a.Attribute("hidden") != "true");
            string Description(XElement app) => (string)app.Element("description") ?? (string)app.Attribute("id");
            if (!_store.Features.Contains("ALLOW_SAVE_PASSWORD"))
            {
                return apps.Select(a => new StringPair((string)a.Attribute("id"), Description(a))).ToList();
            }
            return apps.Select(a =>
            {
                var features = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("description", Description(a)),
                    new KeyValuePair<string, string>("allowSavePassword", (string)a.Element("allowSavePassword") ?? "true")
                };
                var mobileFeatures = a.Element("mobileFeatures");
                if (mobileFeatures != null)
                {
                    features.AddRange(mobileFeatures.Elements().Select(f => new KeyValuePair<string, string>(f.Name.LocalName, f.Value)));
                }
                return new KeyValuePair<string, List<KeyValuePair<string, string>>>((string)a.Attribute("id"), features);
            }).ToList();
        }

        #endregion

        #region Versions

        /// <summary>Each entry comes back with Cache true when the client's version is the current one.</summary>
        public object Verify(ApiCall call)
        {
            var entries = call.BodyAs<List<VersionedCacheData<bool>>>() ?? new List<VersionedCacheData<bool>>();
            foreach (var entry in entries)
            {
                entry.Cache = entry.CacheType != null && _versions.TryGetValue(entry.CacheType, out var version) && version == entry.CacheVersion;
            }
            return entries;
        }

        #endregion

        #region Caches

        public object Config(ApiCall call) => Versioned<string>(ConfigType);

        public object UiConfig(ApiCall call) => Versioned<List<NameValuePair>>(UiConfigType);

        public object TypeDefinitions(ApiCall call) => Versioned<TypeDefinitions>(ItemTypesType);

        public object SubTypeDefinitions(ApiCall call) => Versioned<List<SubTypeDefinition>>(ItemSubtypesType);

        public object CodeLists(ApiCall call) => Versioned<List<CodeListCacheToken>>(CodeListType);

        public object Resources(ApiCall call) => Versioned<List<NameValuePair>>(ResourceType);

        public object Units(ApiCall call) => Versioned<List<NameValuePair>>(UnitsType);

        public object Constants(ApiCall call) => Versioned<List<NameValuePair>>(ConstantsType);

        /// <summary>
        /// Security XML, the id of the security root of the user's application (the first root
        /// when it has none of its own) and the version.
        /// </summary>
        public object Security(ApiCall call)
        {
            var appId = call.Store.GetLogin(call.RequireUser()).Item1;
            var roots = _store.Security.Elements("securityRoot").ToList();
            var root = roots.FirstOrDefault(r => (string)r.Attribute("id") == appId) ?? roots.FirstOrDefault();
            return new VersionedCacheData<List<NameValuePair>>
            {
                CacheType = SecurityType,
                CacheVersion = _versions[SecurityType],
                Cache = new List<NameValuePair>
                {
                    new NameValuePair("security", _store.Security.ToString()),
                    new NameValuePair("rootId", (string)root?.Attribute("id")),
                    new NameValuePair("version", _versions[SecurityType])
                }
            };
        }

        public object SourceColors(ApiCall call)
        {
            var contract = (SourceColorCacheContract)_caches[SourceColorType];
            return new SourceColorCacheContract
            {
                CacheType = SourceColorType,
                CacheVersion = _versions[SourceColorType],
                Updated = true,
                Cache = contract.Cache
            };
        }

        /// <summary>The definitions of the requested types: the types themselves and what is defined on them.</summary>
        public object FullTypes(ApiCall call)
        {
            var types = new HashSet<string>(call.BodyAs<List<string>>() ?? new List<string>());
            var all = _store.TypeDefinitions;
            return new TypeDefinitions
            {
                ItemDefs = all.ItemDefs.Where(d => types.Contains(d.Type)).ToList(),
                ItemPropertyDefs = all.ItemPropertyDefs.Where(d => types.Contains(d.Datatype)).ToList(),
                ItemLinkDefs = all.ItemLinkDefs.Where(d => types.Contains(d.Type)).ToList(),
                ItemReferenceDefs = all.ItemReferenceDefs.Where(d => types.Contains(d.FromType)).ToList(),
                TransactionLinkDefs = all.TransactionLinkDefs.Where(d => types.Contains(d.Type)).ToList(),
                ResourceDefs = new List<Velroren.AvocetVM.Resources.ResourceDef>(),
                SubTypeDefinitions = all.SubTypeDefinitions.Where(d => types.Contains(d.BaseType)).ToList()
            };
        }

        #endregion

        #region Building the replies

        /// <summary>One token per code list of codelists.xml, its codes as a table (CODE, CODE_TEXT, PARENT, CHAR1-5, HIDDEN...).</summary>
        List<CodeListCacheToken> CodeListTokens()
        {
            var tokens = new List<CodeListCacheToken>();
            foreach (var list in _store.CodeLists.Elements("codeList"))
            {
                var listType = (string)list.Attribute("type");
                var culture = (string)list.Attribute("culture") ?? string.Empty;
                var table = new DataTable(listType);
                foreach (var name in new[] { "LIST_TYPE", "CULTURE", "CODE", "CODE_TEXT", "PARENT", "CHAR1", "CHAR2", "CHAR3", "CHAR4", "CHAR5", "HIDDEN" }
                    .Concat(list.Elements("code").SelectMany(c => c.Attributes()).Select(a => a.Name.LocalName)).Distinct())
                {
                    table.Columns.Add(name, typeof(string));
                }
                foreach (var code in list.Elements("code"))
                {
                    var row = table.NewRow();
                    row["LIST_TYPE"] = listType;
                    row["CULTURE"] = culture;
                    foreach (var attr in code.Attributes())
                    {
                        row[attr.Name.LocalName] = attr.Value;
                    }
                    table.Rows.Add(row);
                }
                table.AcceptChanges();
                var version = Hash(string.Concat(list.Elements().Select(e => e.ToString())));
                tokens.Add(CodeListCacheToken.Create(listType, version, culture, table));
            }
            return tokens;
        }

        /// <summary>The data and version of the six unit components, in the order the client reads them.</summary>
        List<NameValuePair> Units()
        {
            var result = new List<NameValuePair>();
            foreach (var component in new[] { "uom", "text", "propertyUomMap", "uomSet", "propertyClass", "itemUomMap" })
            {
                var rows = _store.Units.Elements(component).ToList();
                var data = rows.Count == 0 ? null : RowSet(component + "s", component, rows);
                result.Add(new NameValuePair(component, data));
                result.Add(new NameValuePair(component + "Version", Hash(data ?? string.Empty)));
            }
            return result;
        }

        List<NameValuePair> Constants()
        {
            var rows = _store.Constants.Elements("constant").ToList();
            var data = rows.Count == 0 ? null : RowSet("constants", "constant", rows);
            return new List<NameValuePair> { new NameValuePair("constants", data), new NameValuePair("version", Hash(data ?? string.Empty)) };
        }

        SourceColorCacheContract SourceColors()
        {
            var list = _store.CodeLists.Elements("codeList").FirstOrDefault(l => (string)l.Attribute("type") == SourceColorList);
            var culture = (string)list?.Attribute("culture") ?? string.Empty;
            return new SourceColorCacheContract
            {
                CacheType = SourceColorType,
                Cache = (list?.Elements("code") ?? Enumerable.Empty<XElement>())
                    .Select(c => new SourceColor((string)c.Attribute("CODE"), (string)c.Attribute("CODE_TEXT"), culture, (string)c.Attribute("CHAR1")))
                    .ToList()
            };
        }

        /// <summary>
        /// Rows as the client's XmlCompressedReader reads them: a root whose first child is the
        /// XML schema of the rows, then one element per row with the values as attributes.
        /// </summary>
        public static string RowSet(string setName, string rowName, IEnumerable<XElement> rows)
        {
            var rowList = rows.ToList();
            var table = new DataTable(rowName);
            foreach (var name in rowList.SelectMany(r => r.Attributes()).Select(a => a.Name.LocalName).Distinct())
            {
                table.Columns.Add(name, typeof(string)).ColumnMapping = MappingType.Attribute;
            }
            foreach (var row in rowList)
            {
                var dataRow = table.NewRow();
                foreach (var attr in row.Attributes())
                {
                    dataRow[attr.Name.LocalName] = attr.Value;
                }
                table.Rows.Add(dataRow);
            }
            var set = new DataSet(setName);
            set.Tables.Add(table);
            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
            {
                set.WriteXml(writer, XmlWriteMode.WriteSchema);
            }
            return doc.Root.ToString();
        }

        #endregion
    }
}
