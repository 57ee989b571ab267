/*
 * Base for link data access, where each virtual query returns a DataTable. Here every overload
 * returns null, so callers get null from any query that a subclass does not override.
 */
using System.Data;

using Velroren.AvocetVM;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.ItemCore
{
/// <summary>
/// ItemLinkFactoryBase.
/// </summary>
public class ItemLinkFactoryBase
{
    // ctors
    public ItemLinkFactoryBase()
    {
    }

	public virtual DataTable LinkGet(string linkId)
	{
		return null;
	}

    /// <summary>
    /// The overloads differ by key: a link id alone, an item id with a time range, that plus a list
    /// of property names, or a link type with a time range and both end ids.
    /// </summary>
    public virtual DataTable LinkPropertiesGet(string linkId)
    {
        return null;
    }

    public virtual DataTable LinkPropertiesGet(string itemId,
                                               System.DateTime fromTime,
                                               System.DateTime toTime)
    {
        return null;
    }

    public virtual DataTable LinkPropertiesGet(string itemId,
                                               System.DateTime fromTime,
                                               System.DateTime toTime,
                                               string[] propertyNames)
    {
        return null;
    }

    public virtual DataTable LinkPropertiesGet(string linkType,
                                               System.DateTime fromTime,
                                               System.DateTime toTime,
                                               string fromId,
                                               string toId)
    {
        return null;
    }
}
}
