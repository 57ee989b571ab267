using System;
using System.Collections.Generic;
using System.Data;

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
}
