/*
 * Defines overridable item and property lookups that each return a DataTable; every base
 * implementation returns null, so callers must handle a null table unless a subclass overrides the
 * method.
 */
using System;
using System.Data;
namespace Velroren.AvocetVM.ItemCore
{
    public class ItemFactoryBase
    {
        public ItemFactoryBase() { }

        public virtual System.Data.DataTable ItemGet(string itemId)
        {
            return null;
        }

        public virtual System.Data.DataTable ItemPropertiesGet(string itemId)
        {
            return null;
        }

        public virtual System.Data.DataTable ItemPropertiesGet(string itemId, DateTime fromTime, DateTime toTime)
        {
            return null;
        }

        /// <summary>
        /// As in the other overloads, the base version ignores all its arguments, including the
        /// time range and property names.
        /// </summary>
        public virtual System.Data.DataTable ItemPropertiesGet(string itemId, DateTime fromTime, DateTime toTime, string[] propertyNames)
        {
            return null;
        }

        public virtual System.Data.DataTable ItemPropertyGet(string itemType, string propertyType, Object propertyValue, DateTime dateTime)
        {
            return null;
        }
    }
}
