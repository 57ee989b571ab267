/*
 * Declares lookups of item and transaction type definitions. Most lookups also have an overload
 * with an inUse flag, and a single type can be fetched as a task or through Try methods that
 * return a bool and pass the definition in an out parameter.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Velroren.AvocetVM.Utilities;
using TypeDefType = System.Collections.Generic.Dictionary<string, Velroren.AvocetVM.ItemCore.ItemDef>;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// The interface for item def cache provider, which stores the meta data of all item types
	/// </summary>
	public interface IItemDefCacheProvider
	{
        Task<ItemDef> GetItemDefAsync(string itemType);
        Task<List<ItemDef>> GetItemDefsAsync(string[] itemTypes);
        Task<List<ItemDef>> GetItemDefsAsync(List<string> itemTypes);
		
		ItemDef[] GetItemDefs();
		ItemDef[] GetItemDefs(bool inUse);

		ItemDef[] GetTransactionDefs();
		ItemDef[] GetTransactionDefs(bool inUse);
		/// <summary>
		/// Takes an event type name rather than an item type name.
		/// </summary>
		ItemDef GetTransactionDef(string eventType);
		
		ItemDef GetItemDef(string typeName);
		ItemDef GetItemDef(string typeName, bool inUse);
		
		/// <summary>
		/// Returns the same definitions as a DataTable.
		/// </summary>
		DataTable GetItemDefTable();
		DataTable GetItemDefTable(bool inUse);
		
		bool TryGetItemDef(string itemType, out ItemDef itemDef);
		bool TryGetItemDef(string itemType, bool inUse, out ItemDef itemDef);
		
		/// <summary>
		/// Read-only here; IItemPropertyDefCacheProvider declares the same factory as set-only.
		/// </summary>
		ItemTypeDefCacheFactoryBase ItemTypeDefCacheFactory { get; }
	}
}
