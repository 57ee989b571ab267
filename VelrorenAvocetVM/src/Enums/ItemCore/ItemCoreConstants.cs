/*
 * Holds the underscore placed between a type name and a property name when the two are joined.
 */
namespace Velroren.AvocetVM.Enums.ItemCore
{
	public class ItemCoreConstants
	{
        public const string TypePropertySeparator = "_";
    }
}
