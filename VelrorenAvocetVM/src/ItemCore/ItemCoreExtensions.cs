/*
 * Declares two exception types with message-only constructors and an extension that returns the
 * first item of a given type from a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.ItemCore
{
    public class MissingItemException : Exception
	{
        public MissingItemException()
            : base("Missing Property Exception")
		{
		}
        public MissingItemException(string message)
            : base(message)
		{
		}
	}

    public class MissingPropertyException : Exception
	{
        public MissingPropertyException()
            : base("Missing Property Exception")
		{
		}
        public MissingPropertyException(string message)
            : base(message)
		{
		}
	}

    public static class ItemCoreExtensions
    {
        public static Item GetFirstItem(this IEnumerable<Item> items, string itemType)
        {
            Item item = null;
            if (items != null)
            {
                // Null entries are skipped and type names compare ordinally and case-sensitively,
                // so "pump" does not match "PUMP"; no match gives null.
                item = items.FirstOrDefault(i => i != null && i.ItemType == itemType);
            }
            return item;
        }
    }
}
