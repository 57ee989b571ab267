using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// The sub type factory base class. It supplies no data; a tier that owns sub type
    /// definitions overrides it.
    /// </summary>
    public class ItemSubTypeDefCacheFactoryBase
    {
        public ItemSubTypeDefCacheFactoryBase()
        {
        }

        /// <summary>
        /// Sub type source data name/value pairs: XML payloads followed by the version. Null means
        /// no data.
        /// </summary>
        public virtual List<NameValuePair> GetRawData(string appId)
        {
            return null;
        }

        /// <summary>
        /// Null means no sub type version is available from this factory.
        /// </summary>
        public virtual string GetSubTypeVersion()
        {
            return null;
        }

        /// <summary>
        /// Loads the sub types of the application into the cache; nothing to load here.
        /// </summary>
        public virtual void LoadSubTypes(string appId)
        {
        }

        /// <summary>
        /// Stores changed sub type definitions; this factory has no store to write to.
        /// </summary>
        public virtual void SaveSubTypeDefChanges(string datasetSchema, string datasetDiff)
        {
            throw new NotSupportedException("Sub type definitions cannot be saved by this factory.");
        }
    }
}
