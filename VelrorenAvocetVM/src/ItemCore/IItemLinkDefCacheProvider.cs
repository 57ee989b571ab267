using System.Collections.Generic;
using System.Threading.Tasks;

using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Defines the behavior of an <see cref="ItemLinkDef"/> cache.
	/// </summary>
	public interface IItemLinkDefCacheProvider
	{
		// get links of the given type from the type or to the type or connection type
		List<ItemLinkDef> GetLinksFromType(string type);

		// get links of the given type from the given from type
		List<ItemLinkDef> GetLinksFromFromType(string type);

		// get links of the given type and from the given from type and link type type
		List<ItemLinkDef> GetLinksFromFromType(string type, string linkType);

		// get links of the given type and to the given to type
		List<ItemLinkDef> GetLinksFromToType(string type);

		// get links of the given type, and to the given to type and link type type
		List<ItemLinkDef> GetLinksFromToType(string type, string linkType);

		// get links of the given type and from the given conn type
		List<ItemLinkDef> GetLinksFromConnType(string type);

		// get a single itemLink of the given link type, from type and to type
		ItemLinkDef GetItemLinkDef(string linkType, string fromType, string toType);

		// get a single itemLink of the given link type, from type, to type and conn type
		ItemLinkDef GetItemLinkDef(string linkType, string fromType, string toType, string connType);

		// gets a single link def based on link type, from type and to type. Used enhanced behaviors like using regex
		bool TryGetItemLinkDef(string linkType, string fromType, string toType, string connType, out ItemLinkDef linkDef);
		// gets a collection of link defs based on link type and inuse status.
		SerializableDictionary<LinkTypeHashKey, ItemLinkDef> GetItemLinkDefs(string linkType);
		/// <summary>
		/// inUse limits the result to in-use link definitions.
		/// </summary>
		SerializableDictionary<LinkTypeHashKey, ItemLinkDef> GetItemLinkDefs(string linkType, bool inUse);

		// get item link definition of the give link type
		bool TryGetItemLinkDefs(string linkType, out SerializableDictionary<LinkTypeHashKey, ItemLinkDef> links);
		/// <summary>
		/// Returns false when no definitions exist for linkType, leaving links unusable.
		/// </summary>
		bool TryGetItemLinkDefs(string linkType, bool inUse, out SerializableDictionary<LinkTypeHashKey, ItemLinkDef> links);

        /// <summary>
        /// Async counterparts of the synchronous lookups above, for callers that must not block.
        /// </summary>
        Task<ItemLinkDef> GetItemLinkDefAsync(string linkType, string fromType, string toType);
        Task<SerializableDictionary<LinkTypeHashKey, ItemLinkDef>> GetItemLinkDefsAsync(string linkType);
	}
}
