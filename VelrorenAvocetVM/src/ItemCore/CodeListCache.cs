using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Threading;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    [Serializable]
    public class CodeListCacheToken
    {
        public string ListType { get; set; }
        public string Version { get; set; }
        public string Culture { get; set; }

        public DataTable DataTable { get; set; }

        /// <summary>
        /// The table is stored by reference, so later edits to it show through the token.
        /// </summary>
        public CodeListCacheToken(string listType, string version, string culture, DataTable dataTable)
        {
            this.ListType = listType;
            this.Version = version;
            this.Culture = culture;
            this.DataTable = dataTable;
        }

        public CodeListCacheToken(){}

        public static CodeListCacheToken Create
            (string listType, string version, string culture, DataTable dataTable)
        {
            return new CodeListCacheToken(listType, version, culture, dataTable);
        }
    }

    [Serializable]
    public class CodeListCacheEntry
    {
        Dictionary<string, string> listVersionHash;
        public Dictionary<string, DataTable> codeListDict;

        /// <summary>
        /// Private and parameterless, so only serializers or this class can create an empty entry.
        /// </summary>
        private CodeListCacheEntry()
        {
            this.listVersionHash = new Dictionary<string, string>();
            this.codeListDict = new Dictionary<string, DataTable>();
        }

        public CodeListCacheEntry(Dictionary<string, string> listVersionDict, Dictionary<string, System.Data.DataTable> codeListDict)
        {
            // The dictionaries are stored as given, not copied. Null is allowed because the
            // properties below replace it lazily.
            this.listVersionHash = listVersionDict;
            this.codeListDict = codeListDict;
        }

        public Dictionary<string, string> ListVersionHash
        {
            // Never returns null: a missing dictionary is replaced with an empty one on first
            // read.
            get
            {
                if (this.listVersionHash == null)
                {
                    this.listVersionHash = new Dictionary<string, string>();
                }
                return listVersionHash;
            }
            set
            {
                this.listVersionHash = value;
            }
        }

        public Dictionary<string, DataTable> CodeListDict
        {
            get
            {
                if (this.codeListDict == null)
                {
                    this.codeListDict = new Dictionary<string, DataTable>();
                }
                return this.codeListDict;
            }
            set
            {
                this.codeListDict = value;
            }
        }
    }

    /// <summary>
    /// Process-wide cache of code lists: per application and culture, one table per list type
    /// (columns CODE, CODE_TEXT, optionally PARENT, VAL1.., CHAR1..) and the version it came with.
    /// Lists are looked up for the current application and culture; a list the cache does not
    /// hold is asked of the factory.
    /// </summary>
    public static class CodeListCache
    {
        private static SerializableDictionary<AppIdCultureKey, CodeListCacheEntry> _cache = new SerializableDictionary<AppIdCultureKey, CodeListCacheEntry>(AppIdCultureKey.GetComparer());
        private static ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private static CodeListCacheFactoryBase _factory = new CodeListCacheFactoryBase();
        // Lists asked for by AddToNextRequest, sent with the next AppendToRequest.
        private static List<CodeListRequest> _nextRequest = new List<CodeListRequest>();

        public static CodeListCacheFactoryBase CodeListCacheFactory
        {
            get { return _factory; }
            set { _factory = value; }
        }

        #region Loading

        /// <summary>
        /// Stores each token's table and version under the current application and the token's
        /// culture (the current culture when the token has none).
        /// </summary>
        public static void LoadMobileCodeLists(IList<CodeListCacheToken> tokens)
        {
            if (tokens == null)
                return;
            using (new WriterLock(_lock))
            {
                foreach (CodeListCacheToken token in tokens)
                {
                    string culture = string.IsNullOrEmpty(token.Culture) ? ThreadUtils.CurrentCulture.Name : token.Culture;
                    CodeListCacheEntry entry = _GetEntry(DataConfig.AppId, culture, true);
                    entry.CodeListDict[token.ListType] = token.DataTable;
                    entry.ListVersionHash[token.ListType] = token.Version;
                }
            }
        }

        private static CodeListCacheEntry _GetEntry(string appId, string culture, bool create)
        {
            AppIdCultureKey key = new AppIdCultureKey(appId, culture);
            CodeListCacheEntry entry;
            if (!_cache.TryGetValue(key, out entry) && create)
            {
                entry = new CodeListCacheEntry(null, null);
                _cache[key] = entry;
            }
            return entry;
        }

        /// <summary>
        /// Queues a list that the cache does not hold yet for the next request.
        /// </summary>
        public static void AddToNextRequest(string listType)
        {
            if (string.IsNullOrEmpty(listType) || _TryGetCached(listType) != null)
                return;
            lock (_nextRequest)
            {
                if (!_nextRequest.Any(r => r.ListType == listType))
                    _nextRequest.Add(new CodeListRequest(DataConfig.AppId, listType, ThreadUtils.CurrentCulture.Name));
            }
        }

        /// <summary>
        /// Adds a call of GetCodeLists for the queued lists to the invoker arguments and empties the
        /// queue; with nothing queued the arguments come back as they are.
        /// </summary>
        public static List<InvokerParameter> AppendToRequest(List<InvokerParameter> invokerArgs)
        {
            lock (_nextRequest)
            {
                if (_nextRequest.Count > 0)
                {
                    invokerArgs.Add(new InvokerParameter(typeof(CodeListCache).Assembly.GetName().Name, typeof(CodeListCache).FullName, "GetCodeLists", new List<CodeListRequest>(_nextRequest)));
                    _nextRequest.Clear();
                }
            }
            return invokerArgs;
        }

        /// <summary>
        /// The tokens of the requested lists that the factory supplies.
        /// </summary>
        public static List<CodeListCacheToken> GetCodeLists(List<CodeListRequest> requests)
        {
            List<CodeListCacheToken> tokens = new List<CodeListCacheToken>();
            foreach (CodeListRequest request in requests)
            {
                DataTable table = _factory.GetDataTable(request.ListType, request.Culture);
                if (table != null)
                    tokens.Add(CodeListCacheToken.Create(request.ListType, _factory.GetListVersion(request.ListType, request.Culture), request.Culture, table));
            }
            return tokens;
        }

        #endregion

        #region Lookups

        private static DataTable _TryGetCached(string listType)
        {
            using (new ReaderLock(_lock))
            {
                CodeListCacheEntry entry = _GetEntry(DataConfig.AppId, ThreadUtils.CurrentCulture.Name, false);
                DataTable table = null;
                if (entry != null && listType != null)
                    entry.CodeListDict.TryGetValue(listType, out table);
                return table;
            }
        }

        /// <summary>
        /// The table of the list for the current application and culture, or null when neither
        /// the cache nor the factory has it.
        /// </summary>
        public static DataTable GetCodeList(string listType)
        {
            DataTable table = _TryGetCached(listType);
            if (table == null && !string.IsNullOrEmpty(listType))
            {
                string culture = ThreadUtils.CurrentCulture.Name;
                table = _factory.GetDataTable(listType, culture);
                if (table != null)
                {
                    LoadMobileCodeLists(new List<CodeListCacheToken> { CodeListCacheToken.Create(listType, _factory.GetListVersion(listType, culture), culture, table) });
                }
            }
            return table;
        }

        public static Task<DataTable> GetCodeListAsync(string listType)
        {
            return Task.FromResult(GetCodeList(listType));
        }

        /// <summary>
        /// The first row of the list with the given code, or null.
        /// </summary>
        public static DataRow GetCodeRow(string listType, string code)
        {
            DataTable table = GetCodeList(listType);
            if (table == null || code == null)
                return null;
            return table.Rows.Cast<DataRow>().FirstOrDefault(row => row["CODE"] as string == code);
        }

        public static bool TryGetCodeText(string listType, string code, out string text)
        {
            DataRow row = GetCodeRow(listType, code);
            text = row == null ? null : row["CODE_TEXT"] as string;
            return row != null;
        }

        /// <summary>
        /// The text of the code, or the code itself when the list does not hold it.
        /// </summary>
        public static string GetCodeText(string listType, string code)
        {
            string text;
            return TryGetCodeText(listType, code, out text) ? text : code;
        }

        public static Task<string> GetCodeTextAsync(string listType, string code)
        {
            return Task.FromResult(GetCodeText(listType, code));
        }

        /// <summary>
        /// Code to text of every row; empty for a missing table.
        /// </summary>
        public static Dictionary<string, string> GetCodeTextLookup(DataTable codeTable)
        {
            return _GetCodeLookup(codeTable, row => row["CODE_TEXT"] as string);
        }

        /// <summary>
        /// Code to the value of its first row; empty for a missing table.
        /// </summary>
        private static Dictionary<string, string> _GetCodeLookup(DataTable codeTable, Func<DataRow, string> value)
        {
            Dictionary<string, string> lookup = new Dictionary<string, string>();
            if (codeTable != null)
            {
                foreach (DataRow row in codeTable.Rows)
                {
                    string code = row["CODE"] as string;
                    if (code != null && !lookup.ContainsKey(code))
                        lookup.Add(code, value(row));
                }
            }
            return lookup;
        }

        public static List<ListBoxEntry> GetCodeTableListBoxEntries(string listType)
        {
            return ToListBoxEntries(GetCodeList(listType), null, false);
        }

        /// <summary>
        /// One entry per row in table order: key CODE, text CODE_TEXT, value PARENT (null when the
        /// table has no PARENT column). A restriction keeps only the rows whose value in its column
        /// (CODE when it names none) it contains. The null entry, when asked for, comes first.
        /// </summary>
        public static List<ListBoxEntry> ToListBoxEntries(this DataTable codeTable, ICodeListRestriction restriction, bool addNullEntry)
        {
            if (codeTable == null)
                return null;
            List<ListBoxEntry> entries = new List<ListBoxEntry>();
            if (addNullEntry)
                entries.Add(ListBoxEntry.CreateNullEntry());
            bool hasParent = codeTable.Columns.Contains("PARENT");
            string restrictedColumn = restriction == null || string.IsNullOrEmpty(restriction.Column) ? "CODE" : restriction.Column;
            foreach (DataRow row in codeTable.Rows)
            {
                if (restriction != null && !restriction.Contains(row[restrictedColumn] as string))
                    continue;
                entries.Add(new ListBoxEntry(row["CODE"] as string, row["CODE_TEXT"] as string, hasParent ? row["PARENT"] as string : null));
            }
            return entries;
        }

        #endregion

        #region Hierarchical code lists

        /// <summary>
        /// Code to parent code (null for a top level code); the first row of a code wins.
        /// </summary>
        public static Dictionary<string, string> GetParentCodeLookup(DataTable codeTable)
        {
            bool hasParent = codeTable != null && codeTable.Columns.Contains("PARENT");
            return _GetCodeLookup(codeTable, row => hasParent ? row["PARENT"] as string : null);
        }

        /// <summary>
        /// Code to its chain of codes from the top level down to the code itself, e.g. a code C
        /// under B under A gives [A, B, C]. A parent that is not in the list ends the chain.
        /// </summary>
        public static Dictionary<string, List<string>> GetHierarchicalCodeLookup(Dictionary<string, string> parentCodeLookup)
        {
            Dictionary<string, List<string>> lookup = new Dictionary<string, List<string>>();
            foreach (string code in parentCodeLookup.Keys)
            {
                List<string> chain = new List<string> { code };
                string parent = parentCodeLookup[code];
                // The length check stops a list whose parents loop.
                while (!string.IsNullOrEmpty(parent) && parentCodeLookup.ContainsKey(parent) && chain.Count <= parentCodeLookup.Count)
                {
                    chain.Insert(0, parent);
                    parent = parentCodeLookup[parent];
                }
                lookup.Add(code, chain);
            }
            return lookup;
        }

        /// <summary>
        /// The depth of the list's deepest code: 1 for a flat list, 0 for an unknown or empty one.
        /// </summary>
        public static int CodeListHierarchicalLevels(string listType)
        {
            Dictionary<string, List<string>> lookup = GetHierarchicalCodeLookup(GetParentCodeLookup(GetCodeList(listType)));
            return lookup.Count == 0 ? 0 : lookup.Values.Max(chain => chain.Count);
        }

        #endregion

        #region Local storage

        public static bool LoadFromLocalCache()
        {
            try
            {
                using (new WriterLock(_lock))
                {
                    var cache = SerializationUtils.DeserializeFromFile<SerializableDictionary<AppIdCultureKey, CodeListCacheEntry>>(Constants.CodeListCacheFile);
                    if (cache == null)
                        return false;
                    _cache = cache;
                    return true;
                }
            }
            catch (Exception)
            {
                ClearMemoryCache();
                return false;
            }
        }

        public static void WriteToLocalCache()
        {
            using (new ReaderLock(_lock))
            {
                SerializationUtils.SerializeToFile(_cache, Constants.CodeListCacheFile);
            }
        }

        public static void ClearMemoryCache()
        {
            _cache = new SerializableDictionary<AppIdCultureKey, CodeListCacheEntry>(AppIdCultureKey.GetComparer());
        }

        public static void DumpLocalCache()
        {
            using (new WriterLock(_lock))
            {
                ClearMemoryCache();
                StorageUtils.DeleteFile(Constants.CodeListCacheFile);
            }
        }

        #endregion
    }
}
