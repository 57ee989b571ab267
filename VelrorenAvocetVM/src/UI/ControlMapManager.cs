/*
 * Keeps the control maps for one screen and answers lookups by id, by control name and in sort
 * order, along with per-row enabled state. Load clears the indexes and builds maps from ControlMap
 * elements, grouped ones first. ApplyOverrides replaces maps whose ids already exist. Both go
 * through _LoadCore and _AddControlMap, which keep every index in step. The
 * PopulateEnabledInfoLookup overloads fill an EnabledInfo table keyed by control map id and row id
 * from DataRow state and security permissions, and GetEnabledInfo reads it back, so the maps must
 * be loaded before the table is filled. Permission results are cached per transaction type and row
 * status across calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.UI
{
    public class ControlMapManager
    {
        /// <summary>
        /// The XPath union matches the element under either casing.
        /// </summary>
        private const string _controlMapXPathExpression = "ControlMap|controlMap";
        private const string _controlMapGroupXPathExpression = "ControlMapGroup|controlMapGroup";

        /// <summary>
        /// Primary index by ControlMap.Id. Dictionary.Add in _AddControlMap makes a duplicate id
        /// throw, and every other collection is kept in step with this one.
        /// </summary>
        private Dictionary<string, ControlMap> _idToMap;
        /// <summary>
        /// Maps the input, label and display control names of each map back to that map. When two
        /// maps share a control name, the one added last wins.
        /// </summary>
        private Dictionary<string, ControlMap> _controlNameToMap;
        /// <summary>
        /// Maps in add order until _EnsureSorted sorts them. _isSortDirty is set on every add and
        /// on any SortOrder change, and the sort clears it.
        /// </summary>
        private List<ControlMap> _orderedControlMaps;
        private bool _isSortDirty;

        private List<ControlMap> _changeOnNewOnlyMaps;

        /// <summary>
        /// Per-row enabled state keyed by control map id and row id; PopulateEnabledInfoLookup
        /// fills it and GetEnabledInfo reads it.
        /// </summary>
        private Dictionary<ControlMapRowKey, EnabledInfo> _enabledInfoLookup;
        /// <summary>
        /// Source-to-target type names added by AddTypeNameMapping; reloading the maps does not
        /// clear it.
        /// </summary>
        private Dictionary<string, string> _typeNameMappingLookup;
        private ControlMap _dateTimeControlMap;
        private int _dataContext;
        private UiContext _uiContext;

        public bool SkipCreatingMissingControls { get; set; }

        bool _includeTypeNameInGeneratedIds = true;
        List<ControlMap> _itemDataMaps = new List<ControlMap>();
        /// <summary>
        /// Caches Crud results keyed by transaction type followed by row status. It lives as long
        /// as this manager and nothing here clears it.
        /// </summary>
        Dictionary<string, Crud> _rowStatusCrud = new Dictionary<string, Crud>();

        public ControlMapManager(int dataContext, UiContext uiContext)
        {
            _ConstructorInitializer(dataContext, uiContext);
        }

        public int DataContext { get { return _dataContext; } }
        public UiContext UiContext { get { return _uiContext; } }

        public bool IncludeTypeNameInGeneratedIds
        {
            get { return _includeTypeNameInGeneratedIds; }
            set { _includeTypeNameInGeneratedIds = value; }
        }

        private void _ConstructorInitializer(int dataContext, UiContext uiContext)
        {
            _dataContext = dataContext;
            _uiContext = uiContext;
            _idToMap = new Dictionary<string, ControlMap>();
            _controlNameToMap = new Dictionary<string, ControlMap>();
            _changeOnNewOnlyMaps = new List<ControlMap>();
            _orderedControlMaps = new List<ControlMap>();
            // The comparer is required because ControlMapRowKey does not override
            // object.GetHashCode. Without it, two keys built from the same ids would hash
            // differently and GetEnabledInfo would never find preloaded entries.
            _enabledInfoLookup = new Dictionary<ControlMapRowKey, EnabledInfo>(new ControlMapRowKeyComparer());
            _typeNameMappingLookup = new Dictionary<string, string>();
        }

        /// <summary>
        /// Pairs each id of this manager with the id the other manager holds for it, found by
        /// replacing every occurrence of prefix with otherPrefix; ids with no counterpart are left
        /// out. Example: with prefix "A_" and otherPrefix "B_", id "A_NAME" maps to "B_NAME" only
        /// if other contains "B_NAME". String.Replace throws when prefix is null or empty.
        /// </summary>
        public Dictionary<string, string> GetIdMapping(string prefix, ControlMapManager other, string otherPrefix)
        {
            Dictionary<string, string> returnVal = new Dictionary<string, string>();

            foreach (string key in _idToMap.Keys)
            {
                string otherKey = key.Replace(prefix, otherPrefix);
                if (other._idToMap.ContainsKey(otherKey))
                {
                    returnVal[key] = otherKey;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Returns true only when a mapping exists and its target differs from typeName ignoring
        /// case. Otherwise mappedTypeName is typeName itself, or null when typeName is null.
        /// Example: after AddTypeNameMapping("A", "B"), "A" yields true and "B", while an unmapped
        /// "C" yields false and "C". The key lookup itself is case-sensitive.
        /// </summary>
        public bool TryGetMappedTypeName(string typeName, out string mappedTypeName)
        {
            bool returnVal = false;
            mappedTypeName = null;
            if (typeName != null)
            {
                if (!_typeNameMappingLookup.TryGetValue(typeName, out mappedTypeName))
                {
                    mappedTypeName = null;
                }
                mappedTypeName = mappedTypeName ?? typeName;
                returnVal = !string.Equals(mappedTypeName, typeName, StringComparison.OrdinalIgnoreCase);
            }

            Debug.Assert((string.Equals(mappedTypeName, typeName, StringComparison.OrdinalIgnoreCase) && !returnVal) ||
                (!string.Equals(mappedTypeName, typeName, StringComparison.OrdinalIgnoreCase) && returnVal));

            return returnVal;
        }

        /// <summary>
        /// Ignores blank names and mappings that differ only in case, so every stored mapping
        /// really changes the name. A repeated source overwrites its earlier target.
        /// </summary>
        public void AddTypeNameMapping(string sourceTypeName, string targetTypeName)
        {
            if (!string.IsNullOrEmpty(sourceTypeName) && !string.IsNullOrEmpty(targetTypeName) &&
                !string.Equals(sourceTypeName, targetTypeName, StringComparison.OrdinalIgnoreCase))
            {
                _typeNameMappingLookup[sourceTypeName] = targetTypeName;
            }
        }

        /// <summary>
        /// Resets the map indexes and the enabled lookup before a full load. Type-name mappings,
        /// the permission cache and the date-time map are kept.
        /// </summary>
        private void _ClearCurrentCollections()
        {
            _idToMap.Clear();
            _controlNameToMap.Clear();
            _changeOnNewOnlyMaps.Clear();
            _orderedControlMaps.Clear();
            _enabledInfoLookup.Clear();
            _itemDataMaps.Clear();
        }

        /// <summary>
        /// A map and row with no preloaded entry count as fully enabled. The stored instance itself
        /// is returned, so setting its flags changes what later calls see.
        /// </summary>
        public EnabledInfo GetEnabledInfo(string controlMapId, string rowId)
        {
            EnabledInfo returnVal = null;
            ControlMapRowKey key = new ControlMapRowKey(controlMapId, rowId);
            if (_enabledInfoLookup.ContainsKey(key))
            {
                returnVal = _enabledInfoLookup[key];
            }
            else
            {
                returnVal = new EnabledInfo(true, true, true, true);
            }
            return returnVal;
        }

        private EnabledInfo _PreLoadEnabledInfoLookup(DataRow row, ControlMap controlMap, string transactionType,
            int rowIdOrdinal, int rowStatusOrdinal)
        {
            return _PreLoadEnabledInfoLookup(row, controlMap, transactionType, rowIdOrdinal, rowStatusOrdinal, false);
        }

        /// <summary>
        /// Builds and stores the EnabledInfo for one row and map. For deleted rows or rows with an
        /// empty id it stores nothing and returns null. The row id and status are read with
        /// string.Empty and "RAW" passed as defaults. With forceReadOnly, grid and input are
        /// switched off after the permission-based result is built, while label and display keep
        /// that result.
        /// </summary>
        private EnabledInfo _PreLoadEnabledInfoLookup(DataRow row, ControlMap controlMap, string transactionType,
            int rowIdOrdinal, int rowStatusOrdinal, bool forceReadOnly)
        {
            EnabledInfo returnVal = null;

            // Checked first because the current values of a deleted DataRow can't be read.
            if (row.RowState != DataRowState.Deleted)
            {
                string rowId = row.GetValue(rowIdOrdinal, string.Empty);
                string rowStatus = row.GetValue(rowStatusOrdinal, "RAW");

                if (rowId != string.Empty)
                {
                    Crud typeCrud = _CacheAndGetTypeCrud(transactionType, rowStatus);

                    returnVal = new EnabledInfo(controlMap, typeCrud, row.RowState);
                    if (forceReadOnly)
                    {
                        returnVal.IsGridEnabled = false;
                        returnVal.IsInputEnabled = false;
                    }
                    ControlMapRowKey key = new ControlMapRowKey(controlMap.Id, rowId);
                    
                    // Indexer assignment lets a later call for the same map and row replace the
                    // earlier entry.
                    _enabledInfoLookup[key] = returnVal;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Asks SecurityCache once per transaction type and row status pair and reuses that result
        /// afterwards. ContainsKey decides, so even a null result is reused.
        /// </summary>
        private Crud _CacheAndGetTypeCrud(string transactionType, string rowStatus)
        {
            Crud returnVal = null;
            //this loop will be called over and over again, to pull permissions for same status. don't frequently call securitycache
            string rowStatusKey = transactionType + rowStatus;
            if (!_rowStatusCrud.ContainsKey(rowStatusKey))
            {
                returnVal = SecurityCache.GetTypePermission(transactionType, rowStatus, null);
                _rowStatusCrud.Add(rowStatusKey, returnVal);
            }
            else
            {
                returnVal = _rowStatusCrud[rowStatusKey];
            }
            return returnVal;
        }

        /// <summary>
        /// Fills entries for one row, but only for the listed map ids that exist; null ids are
        /// skipped. Entries for other maps and rows stay. Nothing is done when the join def's
        /// ROW_STATUS or ROW_ID column is missing from the row's table.
        /// </summary>
        public void PopulateEnabledInfoLookup(DataRow row, TransactionJoinDefBase joinDef, params string[] controlMapIds)
        {
            DataTable table = row.Table;

            string rowStatusCol = joinDef.GetColumnName("ROW_STATUS");
            string rowIdCol = joinDef.GetColumnName("ROW_ID");

            if (table.Columns.Contains(rowStatusCol) && table.Columns.Contains(rowIdCol))
            {
                int rowStatusOrdinal = table.Columns[rowStatusCol].Ordinal;
                int rowIdOrdinal = table.Columns[rowIdCol].Ordinal;

                foreach (string controlMapId in controlMapIds)
                {
                    ControlMap map;
                    if (controlMapId != null && _idToMap.TryGetValue(controlMapId, out map))
                    {
                        _PreLoadEnabledInfoLookup(row, map, joinDef.TransactionType, rowIdOrdinal, rowStatusOrdinal, joinDef.IsReadOnlyResolved);
                    }
                }
            }
        }

        /// <summary>
        /// Like the overload above but for every loaded map, and again without clearing earlier
        /// entries.
        /// </summary>
        public void PopulateEnabledInfoLookup(DataRow row, TransactionJoinDefBase joinDef)
        {
            DataTable table = row.Table;

            string rowStatusCol = joinDef.GetColumnName("ROW_STATUS");
            string rowIdCol = joinDef.GetColumnName("ROW_ID");

            if (table.Columns.Contains(rowStatusCol) && table.Columns.Contains(rowIdCol))
            {
                int rowStatusOrdinal = table.Columns[rowStatusCol].Ordinal;
                int rowIdOrdinal = table.Columns[rowIdCol].Ordinal;

                foreach (ControlMap map in _idToMap.Values)
                {
                     _PreLoadEnabledInfoLookup(row, map, joinDef.TransactionType, rowIdOrdinal, rowStatusOrdinal, joinDef.IsReadOnlyResolved);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole lookup for a table. It is cleared first, then each row is paired with
        /// each map, so the work grows as rows times maps. If either column is missing, the lookup
        /// is left empty.
        /// </summary>
        public void PopulateEnabledInfoLookup(DataTable table, TransactionJoinDefBase joinDef)
        {
            this._enabledInfoLookup.Clear();
            string rowStatusCol = joinDef.GetColumnName("ROW_STATUS");
            string rowIdCol = joinDef.GetColumnName("ROW_ID");

            if (table.Columns.Contains(rowStatusCol) && table.Columns.Contains(rowIdCol))
            {
                int rowStatusOrdinal = table.Columns[rowStatusCol].Ordinal;
                int rowIdOrdinal = table.Columns[rowIdCol].Ordinal;

                foreach (DataRow row in table.Rows)
                {
                    foreach (ControlMap map in _idToMap.Values)
                    {
                        _PreLoadEnabledInfoLookup(row, map, joinDef.TransactionType, rowIdOrdinal, rowStatusOrdinal, joinDef.IsReadOnlyResolved);
                    }
                }
            }
        }

        /// <summary>
        /// Updates one row across several join defs without clearing. The table must have
        /// START_DATETIME and ROW_ID columns, because the column indexer returns null for a missing
        /// name and .Ordinal then throws. For each join def whose status column exists, maps are
        /// found by the names of the columns that join def owns. The START_DATETIME map must be
        /// loaded, or the dictionary indexer throws for the primary join def.
        /// </summary>
        public void PopulateEnabledInfoLookup(DataRow row, TransactionJoinDefBase[] joinDefs)
        {
            DataTable table = row.Table;

            int startDateTimeOrdinal = table.Columns["START_DATETIME"].Ordinal;
            int rowIdOrdinal = table.Columns["ROW_ID"].Ordinal;

            foreach (TransactionJoinDefBase joinDef in joinDefs)
            {
                // The status column name is the join def prefix plus the extended ROW_STATUS name
                // for its transaction type.
                string rowStatusCol = joinDef.Prefix + ItemPropertyKey.GetExtendedName(joinDef.TransactionType, "ROW_STATUS");

                if (table.Columns.Contains(rowStatusCol))
                {
                    int rowStatusOrdinal = table.Columns[rowStatusCol].Ordinal;

                    List<int> joinDefOrdinals = joinDef.GetJoinDefOrdinals(table);

                    foreach (int colOrdinal in joinDefOrdinals)
                    {
                        ControlMap map;
                        if (_idToMap.TryGetValue(table.Columns[colOrdinal].ColumnName, out map))
                        {
                            _PreLoadEnabledInfoLookup(row, map, joinDef.TransactionType, rowIdOrdinal, rowStatusOrdinal, joinDef.IsReadOnlyResolved);
                        }
                    }

                    if (joinDef is PrimaryJoinDef)
                    {
                        // Ideally, we wouldn't hardcode the start datetime binding to the primary transaction, but the existing code did that so keeping for now.

                        ControlMap map = _idToMap["START_DATETIME"];
                        _PreLoadEnabledInfoLookup(row, map, joinDef.TransactionType, rowIdOrdinal, rowStatusOrdinal, joinDef.IsReadOnlyResolved);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the lookup for every row under several join defs. A row whose own join status
        /// cell is null takes its status from the primary join def's column, but only if the
        /// primary join def comes earlier in joinDefs; until then rowStatusOrdinal_Primary is -1
        /// and no fallback happens. Example: with joinDefs [primary, secondary], a non-deleted row
        /// with a null secondary status is evaluated with the primary status.
        /// </summary>
        public void PopulateEnabledInfoLookup(DataTable table, TransactionJoinDefBase[] joinDefs)
        {
            this._enabledInfoLookup.Clear();
            int rowIdOrdinal = table.Columns["ROW_ID"].Ordinal;

            int rowStatusOrdinal_Primary = -1;

            foreach (TransactionJoinDefBase joinDef in joinDefs)
            {
                string rowStatusCol = joinDef.Prefix + ItemPropertyKey.GetExtendedName(joinDef.TransactionType, "ROW_STATUS");

                if (table.Columns.Contains(rowStatusCol))
                {
                    int rowStatusOrdinal = table.Columns[rowStatusCol].Ordinal;

                    if (joinDef is PrimaryJoinDef)
                    {
                        rowStatusOrdinal_Primary = rowStatusOrdinal;
                    }
                    int joinRowStatusOrdinal = rowStatusOrdinal;

                    List<int> joinDefOrdinals = joinDef.GetJoinDefOrdinals(table);

                    foreach (DataRow row in table.Rows)
                    {
                        // The reassignment applies to the current row only.
                        rowStatusOrdinal = joinRowStatusOrdinal;
                        // RowState is tested first so that IsNull is never called on a deleted
                        // row, whose current values can't be read.
                        if (row.RowState != DataRowState.Deleted && row.IsNull(joinRowStatusOrdinal) && rowStatusOrdinal_Primary > -1)
                        {
                            rowStatusOrdinal = rowStatusOrdinal_Primary;
                        }
                        
                        foreach (int colOrdinal in joinDefOrdinals)
                        {
                            ControlMap map;
                            if (_idToMap.TryGetValue(table.Columns[colOrdinal].ColumnName, out map))
                            {
                                _PreLoadEnabledInfoLookup(row, map, joinDef.TransactionType, rowIdOrdinal, rowStatusOrdinal, joinDef.IsReadOnlyResolved);
                            }
                        }

                        if (joinDef is PrimaryJoinDef)
                        {
                            // Ideally, we wouldn't hardcode the start datetime binding to the primary transaction, but the existing code did that so keeping for now.

                            ControlMap map = _idToMap["START_DATETIME"];
                            _PreLoadEnabledInfoLookup(row, map, joinDef.TransactionType, rowIdOrdinal, rowStatusOrdinal, joinDef.IsReadOnlyResolved);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the lookup from both item and transaction permissions, without going through
        /// _PreLoadEnabledInfoLookup or the permission cache. Only non-deleted rows are used, and
        /// only when the join def's status column and a START_DATETIME column exist. The start
        /// datetime must be non-null, because .Value on an empty nullable throws.
        /// </summary>
        public void PopulateEnabledInfoLookup(DataTable table, TransactionJoinDefBase[] joinDefs, List<Item> items)
        {
            this._enabledInfoLookup.Clear();

            for (int i = 0; i < joinDefs.Length; i++)
            {
                TransactionJoinDefBase joinDef = joinDefs[i];

                string rowStatusCol = joinDef.Prefix + ItemPropertyKey.GetExtendedName(joinDef.TransactionType, "ROW_STATUS");

                List<int> joinDefOrdinals = joinDef.GetJoinDefOrdinals(table);

                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && table.Columns.Contains(rowStatusCol))
                    {
                        string desiredRowStatus = MiscUtils.GetFirstNonBlank(row.GetString(rowStatusCol, DataRowVersion.Current), "RAW");

                        if (row.Table != null && row.Table.Columns.Contains("START_DATETIME"))
                        {
                            int startDateTimeOrdinal = table.Columns["START_DATETIME"].Ordinal;

                            DateTime startDateTime = row.GetNullableDateTime(startDateTimeOrdinal, DataRowVersion.Current).Value;

                            // Item permissions stay all false unless the join def's item is in
                            // items and its type defines DATA_STATUS.
                            Crud itemTypePermissions = new Crud(false, false, false, false);
                            string startDateTimeRowStatus = "RAW";

                            Item item = items.FirstOrDefault(x => x != null && x.ItemId == joinDef.ItemId);

                            ItemPropertyDef propertyDef;
                            if (item != null && ItemTypeDefCache.TryGetPropertyDef(item.ItemType, "DATA_STATUS", out propertyDef))
                            {
                                // The item's DATA_STATUS is read as of the row's start datetime,
                                // with "RAW" passed as the default.
                                startDateTimeRowStatus = item.GetPropertyCodeListValue("DATA_STATUS", startDateTime, "RAW");

                                itemTypePermissions = SecurityCache.GetTypePermission(item.ItemType, startDateTimeRowStatus, null);
                            }

                            // A RAW transaction status is replaced by the item's status at that
                            // time.
                            if (desiredRowStatus == "RAW")
                            {
                                desiredRowStatus = startDateTimeRowStatus;
                            }

                            // get the permissions for the user to access this transaction
                            Crud transTypePermissions = SecurityCache.GetTypePermission(joinDef.TransactionType, desiredRowStatus, null);

                            Crud eiTypePermission = null;

                            // combine the item and transaction type permissions together
                            eiTypePermission = itemTypePermissions & transTypePermissions;

                            string rowId = row.GetString("ROW_ID", DataRowVersion.Current);

                            // Rows with a null ROW_ID get no entries.
                            if (rowId != null)
                            {
                                foreach (int colOrdinal in joinDefOrdinals)
                                {
                                    ControlMap map;
                                    if (_idToMap.TryGetValue(table.Columns[colOrdinal].ColumnName, out map))
                                    {
                                        EnabledInfo ei = new EnabledInfo(map, eiTypePermission, row.RowState);

                                        ControlMapRowKey key = new ControlMapRowKey(map.Id, rowId);
                                        
                                        _enabledInfoLookup[key] = ei;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Sorts on demand before indexing. An index outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ControlMap this[int index]
        {
            get
            {
                _EnsureSorted();
                return _orderedControlMaps[index];
            }
        }

        public int Count
        {
            get
            {
                int returnVal = 0;
                if (_orderedControlMaps != null)
                {
                    returnVal = _orderedControlMaps.Count;
                }
                return returnVal;
            }
        }

        /// <summary>
        /// Finds the map that owns an input, label or display control. Returns null on a miss; a
        /// null name throws from the dictionary.
        /// </summary>
        public ControlMap GetControlMapByControlName(string controlName)
        {
            ControlMap map = null;
            _controlNameToMap.TryGetValue(controlName, out map);
            return map;
        }

        public ControlMap this[string id]
        {
            get
            {
                return _GetControlMap(id);
            }
        }

        public ControlMap GetControlMap(string id)
        {
            return _GetControlMap(id);
        }

        /// <summary>
        /// A null id returns null and never reaches the dictionary, which would throw.
        /// </summary>
        private ControlMap _GetControlMap(string id)
        {
            ControlMap returnVal = null;
            if (id != null)
            {
                _idToMap.TryGetValue(id, out returnVal);
            }

            return returnVal;
        }

        /// <summary>
        /// Unlike GetControlMap, a null id throws here.
        /// </summary>
        public bool ControlMapExists(string id)
        {
            return _idToMap.ContainsKey(id);
        }

        /// <summary>
        /// Replaces all maps with those read from screenConfig; a null config leaves the manager
        /// empty. A repeated id in the config throws from _AddControlMap.
        /// </summary>
        public void Load(ControlMapSource source, XElement screenConfig)
        {
            _ClearCurrentCollections();

            if (screenConfig != null)
            {
                List<ControlMap> maps = _ToList(source, screenConfig);
                _LoadCore(maps, false);
            }
        }

        /// <summary>
        /// Builds maps from ControlMapGroup children first, each given its group. It then builds
        /// maps from ControlMap elements directly under parentNode, with no group. This is also the
        /// order in which they are added.
        /// </summary>
        private List<ControlMap> _ToList(ControlMapSource source, XElement parentNode)
        {
            List<ControlMap> maps = new List<ControlMap>();

            foreach (XElement groupNode in parentNode.SelectNodesMultiPath(_controlMapGroupXPathExpression))
            {
                ControlMapGroup group = new ControlMapGroup(groupNode);
                
                foreach (XElement controlNode in groupNode.SelectNodesMultiPath(_controlMapXPathExpression))
                {
                    ControlMap map = new ControlMap(source, this, group, controlNode, _dataContext, _uiContext);
                    maps.Add(map);
                }
            }

            foreach (XElement controlNode in parentNode.SelectNodesMultiPath(_controlMapXPathExpression))
            {
                ControlMap map = new ControlMap(source, this, null, controlNode, _dataContext, _uiContext);
                maps.Add(map);
            }

            return maps;
        }

        /// <summary>
        /// Replaces all maps with the given ones; a repeated id throws.
        /// </summary>
        public void Load(IEnumerable<ControlMap> maps)
        {
            _ClearCurrentCollections();
            _LoadCore(maps, false);
        }

        /// <summary>
        /// Skips null maps and maps without an id. With doRemoveCurrent, an existing map with the
        /// same id is removed first, so the newcomer replaces it instead of making _idToMap.Add
        /// throw. Within one batch, a later duplicate replaces an earlier one.
        /// </summary>
        private void _LoadCore(IEnumerable<ControlMap> maps, bool doRemoveCurrent)
        {
            // Add all of the maps into the collection and wire up the listeners to the OnPropertyChanged event
            foreach (ControlMap map in maps)
            {
                if (map != null && !string.IsNullOrEmpty(map.Id))
                {
                    if (doRemoveCurrent)
                    {
                        ControlMap currentMap = _GetControlMap(map.Id);
                        if (currentMap != null)
                        {
                            _RemoveControlMap(currentMap);
                        }
                    }

                    _AddControlMap(map);
                }
            }
        }

        /// <summary>
        /// Merges maps read from the override node into the loaded set, replacing those with
        /// matching ids and adding new ones. A null node does nothing.
        /// </summary>
        public void ApplyOverrides(ControlMapSource source, XElement overrideContainerNode)
        {
            if (overrideContainerNode != null)
            {
                List<ControlMap> overrideMaps = _ToList(source, overrideContainerNode);
                _LoadCore(overrideMaps, true);
            }
        }

        /// <summary>
        /// Removes the map from every index and unsubscribes its handler, so a replaced map no
        /// longer marks the order dirty. A fresh delegate still unsubscribes because delegates
        /// compare by target and method.
        /// </summary>
        private void _RemoveControlMap(ControlMap map)
        {
            if (map != null)
            {
                _idToMap.Remove(map.Id);
                _orderedControlMaps.Remove(map);
                _itemDataMaps.Remove(map);

                if (!String.IsNullOrEmpty(map.InputControl))
                {
                    _controlNameToMap.Remove(map.InputControl);
                }
                if (!String.IsNullOrEmpty(map.LabelControl))
                {
                    _controlNameToMap.Remove(map.LabelControl);
                }
                if (!String.IsNullOrEmpty(map.DisplayControl))
                {
                    _controlNameToMap.Remove(map.DisplayControl);
                }
                if (map.AllowChangeOnNewOnly || !map.AllowUnitSelection)
                {
                    _changeOnNewOnlyMaps.Remove(map);
                }

                map.PropertyChanged -= new PropertyChangedEventHandler(_map_PropertyChanged);
            }
        }

        /// <summary>
        /// Registers the map in every index. The id must be new, since Dictionary.Add throws on a
        /// duplicate. Maps whose DataMap source equals Item, compared case-sensitively, also go
        /// into the item list.
        /// </summary>
        private void _AddControlMap(ControlMap map)
        {
            _idToMap.Add(map.Id, map);
            
            _orderedControlMaps.Add(map);
            
            if (!String.IsNullOrEmpty(map.InputControl))
            {
                _controlNameToMap[map.InputControl] = map;
            }
            
            if (!String.IsNullOrEmpty(map.LabelControl))
            {
                _controlNameToMap[map.LabelControl] = map;
            }

            if (!String.IsNullOrEmpty(map.DisplayControl))
            {
                _controlNameToMap[map.DisplayControl] = map;
            }

            if (map.AllowChangeOnNewOnly)
            {
                _changeOnNewOnlyMaps.Add(map);
            }

            if (map.DataMap != null && map.DataMap.Source == ControlMapDataSource.Item)
            {
                _itemDataMaps.Add(map);
            }
            
            // The subscription lets later SortOrder changes trigger a re-sort.
            map.PropertyChanged += new PropertyChangedEventHandler(_map_PropertyChanged);
            
            _isSortDirty = true;
        }

        /// <summary>
        /// List.Sort is unstable, so maps that compare equal may change their relative order after
        /// a sort.
        /// </summary>
        private void _EnsureSorted()
        {
            if (_isSortDirty)
            {
                _orderedControlMaps.Sort(ControlMap.SortComparison);
                _isSortDirty = false;
            }
        }

        /// <summary>
        /// Only SortOrder changes affect ordering; other property changes are ignored.
        /// </summary>
        private void _map_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SortOrder")
            {
                _isSortDirty = true;
            }
        }

        /// <summary>
        /// Returns the internal list itself after sorting, so adding maps while enumerating it
        /// throws.
        /// </summary>
        public IEnumerable<ControlMap> SortedControlMaps
        {
            get
            {
                _EnsureSorted();
                return _orderedControlMaps;
            }
        }

        /// <summary>
        /// Yields maps in dictionary order, not sort order.
        /// </summary>
        public IEnumerable<ControlMap> ControlMaps
        {
            get
            {
                return _idToMap.Values;
            }
        }

        public IEnumerable<ControlMap> ItemControlMaps
        {
            get
            {
                return _itemDataMaps;
            }
        }
        
        /// <summary>
        /// Builds a new wrapper around the internal list on every call.
        /// </summary>
        public ReadOnlyCollectionWrapper<ControlMap> ChangeOnNewOnlyMaps
        {
            get
            {
                return new ReadOnlyCollectionWrapper<ControlMap>(_changeOnNewOnlyMaps);
            }
        }

        /// <summary>
        /// An id that isn't loaded clears the date-time map instead of keeping the previous one; a
        /// null id throws.
        /// </summary>
        public void SetDatetimeColumn(string datetimeColumn)
        {
            if (!_idToMap.ContainsKey(datetimeColumn))
            {
                _dateTimeControlMap = null;
                return;
            }

            _dateTimeControlMap = _idToMap[datetimeColumn];
        }

        public ControlMap DateTimeControlMap
        {
            get
            {
                return _dateTimeControlMap;
            }
        }
    }
}
