using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities;
using System.Diagnostics.CodeAnalysis;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// The factory base class.
    /// </summary>
    public class ItemTypeDefCacheFactoryBase
    {
        public ItemTypeDefCacheFactoryBase()
        {
        }

        /// <summary>
        /// Link type def source data XML.
        /// </summary>
        /// <returns></returns>
        public virtual XElement GetRawLinkData()
        {
            // Each GetRaw method returns null here; subclasses override the ones they supply, so
            // callers must handle null as no data.
            return null;
        }

        /// <summary>
        /// Type def source data name/value pairs.
        /// </summary>
        /// <returns></returns>
        public virtual List<NameValuePair> GetRawData()
        {
            return null;
        }

        /// <summary>
        /// Type def source data name/value pairs for mobile type definitions.
        /// </summary>
        /// <returns></returns>
        public virtual List<NameValuePair> GetRawMobileTypes()
        {
            return null;
        }

        /// <summary>
        /// Type def source data name/value pairs for mobile link definitions.
        /// </summary>
        /// <returns></returns>
        public virtual List<NameValuePair> GetRawMobileLinks()
        {
            return null;
        }

        /// <summary>
        /// Type def source data name/value pairs for mobile property definitions.
        /// </summary>
        /// <returns></returns>
        public virtual List<NameValuePair> GetRawMobileProperties()
        {
            return null;
        }

        /// <summary>
        /// Type def source data name/value pairs for mobile type ref definitions.
        /// </summary>
        /// <returns></returns>
        public virtual List<NameValuePair> GetRawMobileTypeRefs()
        {
            return null;
        }

        /// <summary>
        /// As with the other sources, null means this factory gives no in-use data.
        /// </summary>
        public virtual List<NameValuePair> GetRawInUseData()
        {
            return null;
        }

        /// <summary>
        /// Null means no type version is available from this factory.
        /// </summary>
        public virtual string GetTypeVersion()
        {
            return null;
        }
    }
}
