namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Instance wrapper over the static ItemTypeDefCache, so callers can hold a provider object
    /// instead of calling the static cache directly.
    /// </summary>
    public class ItemTypeDefCacheProvider
    {
        #region PropertyDef

        public ItemPropertyDef GetPropertyDef(string itemType, string property)
        {
            return ItemTypeDefCache.GetPropertyDef(itemType, property);
        }

        /// <summary>
        /// Passes inUse through unchanged; any filtering it causes happens inside ItemTypeDefCache.
        /// </summary>
        public ItemPropertyDef GetPropertyDef(string itemType, string property, bool inUse)
        {
            return ItemTypeDefCache.GetPropertyDef(itemType, property, inUse);
        }

        #endregion
    }
}
