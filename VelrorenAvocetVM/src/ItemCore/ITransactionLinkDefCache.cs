using System.Collections.Generic;
using System.Threading.Tasks;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Defines the behavior of an <see cref="TransactionLinkDef"/> cache.
	/// </summary>
	public interface ITransactionLinkDefCache
	{
		// get links of the given type from the type or to the type or connection type
		List<TransactionLinkDef> GetTansactionLinksFromType(string type);

        // get links of the given type from the given from type
        List<TransactionLinkDef> GetTransactionLinksFromFromType(string type);

        // get links of the given type and from the given from type and link type type
        List<TransactionLinkDef> GetTransactionLinksFromFromType(string type, string linkType);

        // get links of the given type and to the given to type
        List<TransactionLinkDef> GetTransactionLinksFromToType(string type);

        // get links of the given type, and to the given to type and link type type
        List<TransactionLinkDef> GetTransactionLinksFromToType(string type, string linkType);

        // get a single itemLink of the given link type, from type and to type
        TransactionLinkDef GetTransactionLinkDef(string linkType, string fromType, string toType);
        
        // get item link definition of the give link type
        bool TryGetTransactionLinkDef(string linkType, string fromType, string toType, out TransactionLinkDef transDef);

        //tests for transaction link defs for varying types and inuse status.
        bool TryGetTransactionLinkDefs(string linkType, out SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> transLinks);
        /// <summary>
        /// inUse limits the lookup to in-use transaction link defs.
        /// </summary>
        bool TryGetTransactionLinkDefs(string linkType, bool inUse, out SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> transLinks);

        SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> GetTransactionLinkDefs(string linkType);
        SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef> GetTransactionLinkDefs(string linkType, bool inUse);

        /// <summary>
        /// Async counterparts of the synchronous lookups above.
        /// </summary>
        Task<TransactionLinkDef> GetTransactionLinkDefAsync(string linkType, string fromType, string toType);
        Task<SerializableDictionary<TransactionLinkTypeHashKey, TransactionLinkDef>> GetTransactionLinkDefsAsync(string linkType);
	}
}
