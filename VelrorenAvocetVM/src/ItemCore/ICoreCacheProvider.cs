/*
 * Declares the facade through which callers load, query and reset cached item metadata. Loading,
 * dumping and in-use checks take an application id, and the whole cache can be exported or
 * imported as an XML byte array. The remaining members look up labels, property table names and
 * type ancestors.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.BusinessInvoker;

using TypeDefType = System.Collections.Generic.Dictionary<string, Velroren.AvocetVM.ItemCore.ItemDef>;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// The facade interfaces that would make ItemCore works. The ICoreCacheProvider encapsulates all the
	/// instances of IItemDefCacheProvider, IItemLinkDefCacheProvider, IItemPropertyDefCacheProvider,
	/// IItemReferenceDefCacheProvider, ILocalCacheProvider, IMobileCacheProvider, IRawDataCacheProvider
	/// </summary>
	public interface ICoreCacheProvider
	{
		void EnsureCacheLoaded(string appId);
		void LoadInUseData(List<NameValuePair> rawInUseData);
		bool IsTypeInUse(string itemType);
		bool IsPropertyInUse(string itemType, string propName);
		/// <summary>
		/// Reports whether in-use data was loaded for the given application id, and gives callers a
		/// way to check before calling IsTypeInUse or IsPropertyInUse.
		/// </summary>
		bool IsInUseCacheLoadedForAppId(string appId);

        void DumpCacheContext();
        void DumpCacheContext(string appId);
        void DumpInUseCacheContext();
		void ReloadCache(string existingVer);
        void LoadLinks(XElement table);
        void LoadReferences(XElement table, System.Collections.Generic.ICollection<Tree<ItemDef>> itemDefTrees);
		void ClearMemoryCache();
		List<InvokerParameter> GetCodeListRequest(string type);
		/// <summary>
		/// Takes no application id, while GetCacheXmlBytes below does take one.
		/// </summary>
		void LoadCacheFromXmlBytes(byte[] xmlByteArr);
		byte[] GetCacheXmlBytes(string appId);
		string ItemCacheVer { get; }
        /// <summary>
        /// Label lookups return tasks, unlike the table-name and ancestor lookups after them.
        /// </summary>
        Task<string> GetTypeLabelAsync(string type);
        Task<string> GetPropertyLabelAsync(string type, string property);
		/// <summary>
		/// Unlike GetPropertyTableName, this method also takes a default table name.
		/// </summary>
		string GetPropertyTableSafe(string typeName, string defaultTableName);
        string GetPropertyTableName(string typeName);
        List<string> GetTypeAncestors(string typeName);
	}
}
