/*
 * Exposes the item type definition cache through the ITypeDefCacheProvider interface. Each call
 * goes unchanged to the matching static member of ItemTypeDefCache. The provider keeps no state of
 * its own, so every instance reads the one static cache.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    public class ItemTypeDefCacheProvider : ITypeDefCacheProvider
    {
        #region PropertyDef

        /// <summary>
        /// Looks up a property definition from a column name alone, with no item type. The cache
        /// performs the inference.
        /// </summary>
        public ItemPropertyDef InferPropertyDef(string columnName)
        {
            return ItemTypeDefCache.InferPropertyDef(columnName);
        }

        /// <summary>
        /// The async lookups hand back the cache's task as it is, with no await here.
        /// </summary>
        public Task<ItemPropertyDef> GetPropertyDefAsync(string itemType, string property)
        {
            return ItemTypeDefCache.GetPropertyDefAsync(itemType, property);
        }

        public Task<SerializableDictionary<string, ItemPropertyDef>> GetPropertyDefsAsync(string itemType)
        {
            return ItemTypeDefCache.GetPropertyDefsAsync(itemType);
        }

        public List<ItemPropertyDef> GetPropertyDefsOrdered()
        {
            return ItemTypeDefCache.GetPropertyDefsOrdered();
        }

        /// <summary>
        /// The ordered overloads narrow the list by item type, by inUse, or by both. The ordering
        /// and filtering happen in the cache.
        /// </summary>
        public List<ItemPropertyDef> GetPropertyDefsOrdered(bool inUse)
        {
            return ItemTypeDefCache.GetPropertyDefsOrdered(inUse);
        }

        public List<ItemPropertyDef> GetPropertyDefsOrdered(string itemType)
        {
            return ItemTypeDefCache.GetPropertyDefsOrdered(itemType);
        }

        public List<ItemPropertyDef> GetPropertyDefsOrdered(string itemType, bool inUse)
        {
            return ItemTypeDefCache.GetPropertyDefsOrdered(itemType, inUse);
        }

        /// <summary>
        /// The Try forms report success through their return value and give the definitions through
        /// the out parameter. The Get forms return the definitions directly.
        /// </summary>
        public bool TryGetPropertyDefs(string itemType, out SerializableDictionary<string, ItemPropertyDef> propertyDefs)
        {
            return ItemTypeDefCache.TryGetPropertyDefs(itemType, out propertyDefs);
        }

        public bool TryGetPropertyDefs(string itemType, bool inUse, out SerializableDictionary<string, ItemPropertyDef> propertyDefs)
        {
            return ItemTypeDefCache.TryGetPropertyDefs(itemType, inUse, out propertyDefs);
        }

        public SerializableDictionary<string, ItemPropertyDef> GetPropertyDefs(string itemType)
        {
            return ItemTypeDefCache.GetPropertyDefs(itemType);
        }

        public SerializableDictionary<string, ItemPropertyDef> GetPropertyDefs(string itemType, bool inUse)
        {
            return ItemTypeDefCache.GetPropertyDefs(itemType, inUse);
        }

        /// <summary>
        /// Returns the item type's property definitions shaped as a DataTable, which the cache
        /// builds.
        /// </summary>
        public DataTable GetPropertyDefsTable(string itemType)
        {
            return ItemTypeDefCache.GetPropertyDefsTable(itemType);
        }

        public DataTable GetPropertyDefsTable(string itemType, bool inUse)
        {
            return ItemTypeDefCache.GetPropertyDefsTable(itemType, inUse);
        }

        public bool TryGetPropertyDef(string itemType, string property, out ItemPropertyDef propDef)
        {
            return ItemTypeDefCache.TryGetPropertyDef(itemType, property, out propDef);
        }

        public bool TryGetPropertyDef(string itemType, string property, bool inUse, out ItemPropertyDef propDef)
        {
            return ItemTypeDefCache.TryGetPropertyDef(itemType, property, inUse, out propDef);
        }

        /// <summary>
        /// This property is write-only. Assigning it replaces the factory on the static cache, so
        /// the change reaches every provider instance and every direct caller of the cache.
        /// </summary>
        public ItemTypeDefCacheFactoryBase ItemTypeDefCacheFactory
        {
            set { ItemTypeDefCache.ItemTypeDefCacheFactory = value; }
        }


        public ItemPropertyDef GetPropertyDef(string itemType, string property)
        {
            return ItemTypeDefCache.GetPropertyDef(itemType, property);
        }

        public ItemPropertyDef GetPropertyDef(string itemType, string property, bool inUse)
        {
            return ItemTypeDefCache.GetPropertyDef(itemType, property, inUse);
        }

        #endregion
    }
}
