/*
 * Declares lookups of property definitions for item types. Results come as ordered lists, as
 * string-keyed dictionaries, as DataTables and as single definitions, and some also come as tasks.
 * Most lookups have an overload that takes an inUse flag. Dictionary and single lookups also come
 * as Try methods that return a bool and pass the result in an out parameter.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Velroren.AvocetVM.Utilities;
using TypeDefType = System.Collections.Generic.Dictionary<string, Velroren.AvocetVM.ItemCore.ItemDef>;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// The interface for item property def cache provider
    /// </summary>
    public interface IItemPropertyDefCacheProvider
    {
        /// <summary>
        /// Takes only a column name, with no item type to narrow the match.
        /// </summary>
        ItemPropertyDef InferPropertyDef(string columnName);

        Task<ItemPropertyDef> GetPropertyDefAsync(string itemType, string property);
        Task<SerializableDictionary<string, ItemPropertyDef>> GetPropertyDefsAsync(string itemType);

        List<ItemPropertyDef> GetPropertyDefsOrdered();
        List<ItemPropertyDef> GetPropertyDefsOrdered(bool inUse);
        List<ItemPropertyDef> GetPropertyDefsOrdered(string itemType);
        List<ItemPropertyDef> GetPropertyDefsOrdered(string itemType, bool inUse);

        bool TryGetPropertyDefs(string itemType, out SerializableDictionary<string, ItemPropertyDef> propertyDefs);
        bool TryGetPropertyDefs(string itemType, bool inUse, out SerializableDictionary<string, ItemPropertyDef> propertyDefs);
        SerializableDictionary<string, ItemPropertyDef> GetPropertyDefs(string itemType);
        SerializableDictionary<string, ItemPropertyDef> GetPropertyDefs(string itemType, bool inUse);
        
        DataTable GetPropertyDefsTable(string itemType);
        DataTable GetPropertyDefsTable(string itemType, bool inUse);
        
        bool TryGetPropertyDef(string itemType, string property, out ItemPropertyDef propDef);
        bool TryGetPropertyDef(string itemType, string property, bool inUse, out ItemPropertyDef propDef);
        ItemPropertyDef GetPropertyDef(string itemType, string property);
        ItemPropertyDef GetPropertyDef(string itemType, string property, bool inUse);

        /// <summary>
        /// Set-only here, so the factory is supplied from outside and cannot be read back through
        /// this interface.
        /// </summary>
        ItemTypeDefCacheFactoryBase ItemTypeDefCacheFactory { set; }
    }
}
