/*
 * Declares lookups of reference definitions between item types, by a type and property pair, or by
 * all references to or from a type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// The interface for reference def cache provider, which loads references definition during
    /// initialization.
    /// </summary>
    public interface IReferenceDefCacheProvider
	{
        /// <summary>
        /// A single definition is addressed by item type plus property name, as a direct call, as a
        /// task or through TryGetReferenceDef.
        /// </summary>
        ItemReferenceDef GetReferenceDef(string itemType, string property);
        Task<ItemReferenceDef> GetReferenceDefAsync(string itemType, string property);
        List<ItemReferenceDef> GetReferencesToType(string itemType);
        List<ItemReferenceDef> GetReferencesToType(string itemType, bool inUse);
        /// <summary>
        /// The TypeReferences methods return type names as strings, while the References methods
        /// return full ItemReferenceDef objects.
        /// </summary>
        List<string> GetTypeReferencesFromType(string itemType);
        List<ItemReferenceDef> GetReferencesFromType(string itemType);
        bool TryGetReferenceDef(string itemType, string property, out ItemReferenceDef referenceDef);
        List<string> GetTypeReferencesToType(string itemType);
        List<string> GetTypeReferencesToType(string itemType, bool inUse);
	}
}
