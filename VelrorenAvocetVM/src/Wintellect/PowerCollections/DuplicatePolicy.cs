namespace Wintellect.PowerCollections
{
	/// <summary>
	/// Determines how a container such as a set, map, 
	/// or multi-dictionary handles the insertion of a duplicate item.
	/// Only used for Set and Multiset's Add operations,
	/// Map and Multidictionary's Add operations always
	/// add a new item.  If an item is added to a set such that "InsertFirst" is
	/// used, the new item will be placed at the front of the list of equivalent
	/// items.  If an item is added with
	/// "InsertLast", the new item will be placed at the end of the list of
	/// equivalent items.
	/// </summary>
	internal enum DuplicatePolicy
	{
		/// <summary>Insert the new item as the first of a set of duplicates.</summary>
		InsertFirst,
		/// <summary>Insert the new item as the last of a set of duplicates.</summary>
		InsertLast,
		/// <summary>Replace the first duplicate item with the inserted item, keeping
		/// the new item in the same position as the old one.  If the item is not a
		/// duplicate, it is inserted as "InsertFirst".</summary>
		ReplaceFirst,
		/// <summary>Replace the last duplicate item with the inserted item, keeping
		/// the new item in the same position as the old one.  If the item is not a
		/// duplicate, it is inserted as "InsertLast".</summary>
		ReplaceLast,
		/// <summary>If the item being inserted is a duplicate, don't do anything. 
		/// Otherwise insert it as "InsertFirst".</summary>
		DoNothing
	}
}
