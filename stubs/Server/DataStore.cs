// Replacement of the app's server, for running and testing the app here: its data store.
// Everything is read from the plain XML seed files of the data folder (each says what it holds at
// its top); the transactions are then kept in memory, where saves change them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;

namespace AvocetMobile.Server
{
    public class StoreUser
    {
        public string Name;
        public string Password;
        public string[] Roles;
        public string Culture;
        public string Guid;
        public string ProfileCode;
        public string[] Apps;
        public string[] Routes;
    }

    public class StoreProperty
    {
        public string Name;
        public DateTime Start;
        public DateTime End;
        public string Value;
    }

    public class StoreItem
    {
        public string Id;
        public string Type;
        public DateTime Start;
        public DateTime End;
        public List<StoreProperty> Properties = new List<StoreProperty>();

        /// <summary>The value of a dated property at a time, or null.</summary>
        public string ValueAt(string property, DateTime at)
        {
            return Properties.FirstOrDefault(p => p.Name == property && p.Start <= at && at < p.End)?.Value;
        }
    }

    public class StoreLink
    {
        public string Type;
        public string From;
        public string To;
        public decimal? Order;
    }

    public class DataStore
    {
        public static readonly DateTime MinDate = ItemDates.Start;
        public static readonly DateTime MaxDate = ItemDates.End;

        readonly object _lock = new object();

        public string Folder { get; }
        public XElement Config { get; }
        public XElement UiConfig { get; }
        public XElement Security { get; }
        public XElement CodeLists { get; }
        public XElement Resources { get; }
        public XElement Units { get; }
        public XElement Constants { get; }
        public TypeDefinitions TypeDefinitions { get; }
        public List<StoreUser> Users { get; }
        public Dictionary<string, StoreItem> Items { get; }
        public List<StoreLink> Links { get; }

        /// <summary>Transaction rows per transaction type, columns named as in the type definitions.</summary>
        readonly Dictionary<string, DataTable> _transactions = new Dictionary<string, DataTable>();

        /// <summary>App and culture chosen by each user's last login.</summary>
        readonly Dictionary<string, Tuple<string, string>> _logins = new Dictionary<string, Tuple<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The client features (VersionInfo.xml ids) whose reply shapes this server gives:
        /// ALLOW_SAVE_PASSWORD (application list with features), NAV_ITEMREF (reference items with
        /// the ids per item).
        /// </summary>
        public HashSet<string> Features { get; }

        public DataStore(string folder, IEnumerable<string> features)
        {
            Folder = folder;
            Features = new HashSet<string>(features, StringComparer.OrdinalIgnoreCase);
            Config = Load("config.xml");
            UiConfig = Load("uiconfig.xml");
            Security = Load("security.xml");
            CodeLists = Load("codelists.xml");
            Resources = Load("resources.xml");
            Units = Load("units.xml");
            Constants = Load("constants.xml");
            TypeDefinitions = LoadTypeDefinitions(Load("typedefs.xml"));
            Users = Load("users.xml").Elements("user").Select(u => new StoreUser
            {
                Name = (string)u.Attribute("name"),
                Password = (string)u.Attribute("password"),
                Roles = List((string)u.Attribute("roles")),
                Culture = (string)u.Attribute("culture"),
                Guid = (string)u.Attribute("guid"),
                ProfileCode = (string)u.Attribute("profileCode"),
                Apps = List((string)u.Attribute("apps")),
                Routes = List((string)u.Attribute("routes"))
            }).ToList();

            var network = Load("items.xml");
            var itemDate = SeedDates(network);
            DateTime Date(string value, DateTime ifMissing) => string.IsNullOrEmpty(value) ? ifMissing : itemDate(ParseDate(value, ifMissing));
            Items = network.Elements("item").Select(e =>
            {
                var item = new StoreItem
                {
                    Id = (string)e.Attribute("id"),
                    Type = (string)e.Attribute("type"),
                    Start = Date((string)e.Attribute("start"), MinDate),
                    End = Date((string)e.Attribute("end"), MaxDate)
                };
                foreach (var p in e.Elements("p"))
                {
                    item.Properties.Add(new StoreProperty
                    {
                        Name = (string)p.Attribute("name"),
                        Start = Date((string)p.Attribute("start"), item.Start),
                        End = Date((string)p.Attribute("end"), item.End),
                        Value = (string)p.Attribute("value")
                    });
                }
                return item;
            }).ToDictionary(i => i.Id);
            foreach (var item in Items.Values)
            {
                foreach (var property in item.Properties.Where(p => PropertyDef(item.Type, p.Name) == null))
                {
                    throw new InvalidDataException($"items.xml: {item.Id} has property {property.Name}, which typedefs.xml does not define for {item.Type}.");
                }
                foreach (var property in item.Properties.Where(p => p.Value != null && PropertyTypes.GetDataType(PropertyDef(item.Type, p.Name).Type) == typeof(DateTime)))
                {
                    property.Value = Format(itemDate(ParseDate(property.Value, MinDate)));
                }
            }
            Links = network.Elements("link").Select(e => new StoreLink
            {
                Type = (string)e.Attribute("type"),
                From = (string)e.Attribute("from"),
                To = (string)e.Attribute("to"),
                Order = e.Attribute("order") == null ? (decimal?)null : decimal.Parse((string)e.Attribute("order"), CultureInfo.InvariantCulture)
            }).ToList();

            var transactions = Load("transactions.xml");
            var rowDate = SeedDates(transactions);
            foreach (var row in transactions.Elements("row"))
            {
                var type = (string)row.Attribute("type");
                var table = TransactionTable(type);
                var dataRow = table.NewRow();
                foreach (var attr in row.Attributes().Where(a => a.Name.LocalName != "type"))
                {
                    var column = table.Columns[attr.Name.LocalName];
                    if (column == null)
                    {
                        throw new InvalidDataException($"transactions.xml: {type} has no property {attr.Name.LocalName} in typedefs.xml");
                    }
                    var value = Parse(attr.Value, column.DataType);
                    dataRow[column] = value is DateTime date ? rowDate(date) : value;
                }
                CheckKeys(dataRow);
                table.Rows.Add(dataRow);
            }
            foreach (var table in _transactions.Values)
            {
                table.AcceptChanges();
            }
        }

        XElement Load(string file)
        {
            return XElement.Load(Path.Combine(Folder, file));
        }

        /// <summary>
        /// A seed file whose root has today="yyyy-MM-dd" gives its dates as seen on that day: each
        /// date but the open ends (MinDate, MaxDate) moves by the days from that day to the day the
        /// server starts, so the data keep their age on any day.
        /// </summary>
        static Func<DateTime, DateTime> SeedDates(XElement root)
        {
            var written = (string)root.Attribute("today");
            var days = written == null ? 0 : (DateTime.Today - ParseDate(written, DateTime.Today)).Days;
            return date => date <= MinDate || date >= MaxDate ? date : date.AddDays(days);
        }

        static string[] List(string value)
        {
            return (value ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
        }

        public StoreUser FindUser(string name)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void SetLogin(StoreUser user, string appId, string culture)
        {
            lock (_lock)
            {
                _logins[user.Name] = Tuple.Create(appId, culture);
            }
        }

        /// <summary>App and culture of the user's last login; the user's first app and own culture before any.</summary>
        public Tuple<string, string> GetLogin(StoreUser user)
        {
            lock (_lock)
            {
                if (_logins.TryGetValue(user.Name, out var login))
                {
                    return login;
                }
            }
            return Tuple.Create(user.Apps.FirstOrDefault(), user.Culture);
        }

        #region Type definitions

        /// <summary>
        /// Each element of typedefs.xml is one definition: its name is the class (ItemDef,
        /// ItemPropertyDef, ItemLinkDef, ItemReferenceDef, TransactionLinkDef, ResourceDef) and its
        /// attributes are the members; a list member (ValidTypes) takes a comma-separated value.
        /// </summary>
        static TypeDefinitions LoadTypeDefinitions(XElement root)
        {
            var defs = new TypeDefinitions
            {
                ItemDefs = new List<ItemDef>(),
                ItemPropertyDefs = new List<ItemPropertyDef>(),
                ItemLinkDefs = new List<ItemLinkDef>(),
                ItemReferenceDefs = new List<ItemReferenceDef>(),
                TransactionLinkDefs = new List<TransactionLinkDef>(),
                ResourceDefs = new List<Velroren.AvocetVM.Resources.ResourceDef>(),
                SubTypeDefinitions = new List<SubTypeDefinition>()
            };
            var lists = typeof(TypeDefinitions).GetProperties()
                .ToDictionary(p => p.PropertyType.GetGenericArguments()[0].Name, p => p);
            foreach (var e in root.Elements())
            {
                if (!lists.TryGetValue(e.Name.LocalName, out var listProperty))
                {
                    throw new InvalidDataException("typedefs.xml: unknown definition " + e.Name.LocalName);
                }
                var defType = listProperty.PropertyType.GetGenericArguments()[0];
                var def = Activator.CreateInstance(defType, true);
                foreach (var attr in e.Attributes())
                {
                    SetMember(def, attr.Name.LocalName, attr.Value);
                }
                if (def is SubTypeDefinition subType)
                {
                    subType.FilterDefinition = new SubTypeFilterDefinition { FilterElements = e.Elements().Select(FilterElement).ToList() };
                }
                ((System.Collections.IList)listProperty.GetValue(defs)).Add(def);
            }
            return defs;
        }

        /// <summary>A sub type's filter element: FilterEntry (attributes as members) or FilterEntryGroup (its children).</summary>
        static FilterElementBase FilterElement(XElement e)
        {
            if (e.Name.LocalName == nameof(FilterEntryGroup))
            {
                var group = new FilterEntryGroup { FilterElements = e.Elements().Select(FilterElement).ToList() };
                foreach (var attr in e.Attributes()) SetMember(group, attr.Name.LocalName, attr.Value);
                return group;
            }
            if (e.Name.LocalName != nameof(FilterEntry))
            {
                throw new InvalidDataException("typedefs.xml: unknown filter element " + e.Name.LocalName);
            }
            var entry = new FilterEntry();
            foreach (var attr in e.Attributes()) SetMember(entry, attr.Name.LocalName, attr.Value);
            return entry;
        }

        static void SetMember(object target, string name, string value)
        {
            var type = target.GetType();
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            var field = property == null ? type.GetField(name, BindingFlags.Public | BindingFlags.Instance) : null;
            var memberType = property?.PropertyType ?? field?.FieldType
                ?? throw new InvalidDataException($"typedefs.xml: {type.Name} has no member {name}");
            object converted = memberType == typeof(List<string>) ? List(value).ToList() : Parse(value, memberType);
            if (property != null) property.SetValue(target, converted);
            else field.SetValue(target, converted);
        }

        public IEnumerable<ItemPropertyDef> PropertyDefs(string type)
        {
            return TypeDefinitions.ItemPropertyDefs.Where(p => p.Datatype == type);
        }

        public ItemPropertyDef PropertyDef(string type, string name)
        {
            return TypeDefinitions.ItemPropertyDefs.FirstOrDefault(p => p.Datatype == type && p.Name == name);
        }

        #endregion

        #region Transactions

        /// <summary>The stored table of a transaction type; its columns are the type's property definitions.</summary>
        DataTable TransactionTable(string type)
        {
            if (!_transactions.TryGetValue(type, out var table))
            {
                table = new DataTable(type);
                foreach (var def in PropertyDefs(type))
                {
                    table.Columns.Add(def.Name, PropertyTypes.GetDataType(def.Type) ?? typeof(string));
                }
                if (!table.Columns.Contains("ROW_ID") || !table.Columns.Contains("ITEM_ID") || !table.Columns.Contains("START_DATETIME"))
                {
                    throw new InvalidDataException($"typedefs.xml: transaction type {type} needs ROW_ID, ITEM_ID and START_DATETIME");
                }
                table.PrimaryKey = new[] { table.Columns["ROW_ID"] };
                _transactions[type] = table;
            }
            return table;
        }

        /// <summary>
        /// A copy of the rows of one item and transaction type whose START_DATETIME lies in
        /// [from, to); columns get the prefix the screen uses.
        /// </summary>
        public DataTable SelectTransactions(string type, string itemId, DateTime from, DateTime to, string columnPrefix)
        {
            lock (_lock)
            {
                var stored = TransactionTable(type);
                var result = stored.Clone();
                result.PrimaryKey = null;
                foreach (DataRow row in stored.Rows)
                {
                    var start = (DateTime)row["START_DATETIME"];
                    if ((string)row["ITEM_ID"] == itemId && start >= from && start < to)
                    {
                        result.ImportRow(row);
                    }
                }
                foreach (DataColumn column in result.Columns)
                {
                    column.ColumnName = columnPrefix + column.ColumnName;
                }
                result.TableName = type;
                result.AcceptChanges();
                return result;
            }
        }

        /// <summary>
        /// Applies the rows of a client diffgram to the stored transactions of one item: added rows
        /// are inserted, modified rows replace the stored row with the same ROW_ID when its VERSION
        /// is still the one the client started from, deleted rows are removed. All or nothing.
        /// </summary>
        public void ApplyChanges(string type, string itemId, DataTable changes, string columnPrefix, string user)
        {
            lock (_lock)
            {
                var stored = TransactionTable(type);
                var work = stored.Copy();
                work.PrimaryKey = new[] { work.Columns["ROW_ID"] };
                string Col(string name) => changes.Columns.Contains(columnPrefix + name) ? columnPrefix + name : null;
                string rowIdCol = Col("ROW_ID") ?? throw new InvalidDataException("The changes carry no ROW_ID column.");
                string versionCol = Col("VERSION");

                foreach (DataRow change in changes.Rows)
                {
                    var version = change.RowState == DataRowState.Added ? DataRowVersion.Current : DataRowVersion.Original;
                    var rowId = change[rowIdCol, version] as string;
                    if (string.IsNullOrEmpty(rowId))
                    {
                        throw new InvalidDataException("A changed row has no ROW_ID.");
                    }
                    var existing = work.Rows.Find(rowId);
                    if (existing != null && (string)existing["ITEM_ID"] != itemId)
                    {
                        throw new InvalidDataException($"Row {rowId} belongs to another item.");
                    }
                    switch (change.RowState)
                    {
                        case DataRowState.Added:
                            if (existing != null)
                            {
                                throw new InvalidDataException($"Row {rowId} already exists.");
                            }
                            var added = work.NewRow();
                            Copy(change, added, columnPrefix);
                            added["ITEM_ID"] = itemId;
                            CheckKeys(added);
                            Stamp(added, user);
                            work.Rows.Add(added);
                            break;
                        case DataRowState.Modified:
                            if (existing == null)
                            {
                                throw new InvalidDataException($"Row {rowId} was deleted by another user.");
                            }
                            CheckVersion(existing, change, versionCol);
                            Copy(change, existing, columnPrefix);
                            existing["ITEM_ID"] = itemId;
                            CheckKeys(existing);
                            Stamp(existing, user);
                            break;
                        case DataRowState.Deleted:
                            if (existing != null)
                            {
                                CheckVersion(existing, change, versionCol);
                                existing.Delete();
                            }
                            break;
                    }
                }
                work.AcceptChanges();
                _transactions[type] = work;
            }
        }

        /// <summary>A stored row needs its id, its item and its time.</summary>
        static void CheckKeys(DataRow row)
        {
            foreach (var key in new[] { "ROW_ID", "ITEM_ID", "START_DATETIME" })
            {
                if (row[key] == DBNull.Value)
                {
                    throw new InvalidDataException($"A {row.Table.TableName} row has no {key}.");
                }
            }
        }

        static void CheckVersion(DataRow existing, DataRow change, string versionCol)
        {
            if (versionCol != null && existing.Table.Columns.Contains("VERSION"))
            {
                var original = change[versionCol, DataRowVersion.Original] as string;
                var current = existing["VERSION"] as string;
                if (!string.IsNullOrEmpty(original) && original != current)
                {
                    throw new InvalidDataException($"Row {existing["ROW_ID"]} was changed by another user.");
                }
            }
        }

        static void Copy(DataRow from, DataRow to, string columnPrefix)
        {
            foreach (DataColumn column in to.Table.Columns)
            {
                var source = columnPrefix + column.ColumnName;
                if (from.Table.Columns.Contains(source))
                {
                    var value = from[source];
                    to[column] = value == DBNull.Value || value == null ? DBNull.Value : Convert.ChangeType(value, column.DataType, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>A saved row gets a new VERSION and the saving user and time.</summary>
        static void Stamp(DataRow row, string user)
        {
            var columns = row.Table.Columns;
            if (columns.Contains("VERSION")) row["VERSION"] = Guid.NewGuid().ToString("N").ToUpperInvariant();
            if (columns.Contains("LAST_UPDT_USER")) row["LAST_UPDT_USER"] = user;
            if (columns.Contains("LAST_UPDT_DATE")) row["LAST_UPDT_DATE"] = DateTime.Now;
        }

        /// <summary>
        /// Item properties changed on a screen: each changed property of a stored item takes the
        /// dated values the client sends for it.
        /// </summary>
        public void ApplyItemChanges(Item changed)
        {
            lock (_lock)
            {
                if (changed == null || !Items.TryGetValue(changed.ItemId ?? string.Empty, out var stored) || changed.PropertiesLookup == null)
                {
                    return;
                }
                foreach (var property in changed.PropertiesLookup.Values.Where(p => p != null && p.Status != ObjectStatus.Unchanged))
                {
                    var def = PropertyDef(stored.Type, property.PropertyName);
                    if (def == null)
                    {
                        throw new InvalidDataException($"Item {stored.Id} has no property {property.PropertyName}.");
                    }
                    stored.Properties.RemoveAll(p => p.Name == def.Name);
                    foreach (var value in property.Values.Where(v => v.Status != ObjectStatus.Deleted))
                    {
                        stored.Properties.Add(new StoreProperty
                        {
                            Name = def.Name,
                            Start = value.Start,
                            End = value.End,
                            Value = Format(value.Value)
                        });
                    }
                }
            }
        }

        #endregion

        #region Values

        static string Format(object value)
        {
            switch (value)
            {
                case null: return null;
                case DateTime date: return date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        public static DateTime ParseDate(string value, DateTime ifMissing)
        {
            return string.IsNullOrEmpty(value) ? ifMissing : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        public static object Parse(string value, Type type)
        {
            if (value == null)
            {
                return type == typeof(string) ? null : (object)DBNull.Value;
            }
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(string)) return value;
            if (value.Length == 0) return DBNull.Value;
            if (target == typeof(DateTime)) return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.None);
            if (target == typeof(bool)) return value == "1" || (value != "0" && bool.Parse(value));
            if (target == typeof(Guid)) return Guid.Parse(value);
            if (target.IsEnum) return Enum.Parse(target, value);
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
