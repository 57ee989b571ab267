namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Used only inside one query, so types that need a rebuild cannot be returned here.
	/// </summary>
	public interface IItemTypeDefCache
	{
		/// <summary>
		/// Retrieves an ItemDef for the specified type. Does not rebuild for any reason, and
		/// so can only retrieve static types. This method is mean for internal use only by
		/// CacheDefCacheProvider, in order retrieve types in the context of a single query.
		/// </summary>
		ItemDef GetItemDefWrapper(string typeName);
	}
}
