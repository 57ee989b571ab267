/*
 * Key/value pair used by the collection's typed enumeration and CopyTo. Implicit conversions to
 * and from DictionaryEntry let it be exchanged with Hashtable entries. The constructor and the Key
 * setter reject a null key, but a default instance, or one converted from an entry whose key is
 * null, still holds a null key.
 */
using System;
using System.Collections;

namespace Velroren.AvocetVM.ItemCore
{
	[Serializable]
	public struct LinkTypeHashKeyItemLinkDefEntry
	{
		// The key for this entry.
		private LinkTypeHashKey _key;
		// The value for this entry.
		private ItemLinkDef _value;

		// Constructor
		public LinkTypeHashKeyItemLinkDefEntry(
			LinkTypeHashKey key,
			ItemLinkDef value)
		{
			// The object cast makes this a reference check, bypassing any == overload on
			// LinkTypeHashKey.
			if ((object)key == null)
				throw new ArgumentNullException("key");
			this._key = key;
			this._value = value;
		}
		
		// Property for Key
		public	LinkTypeHashKey 
		Key
		{
			get 
			{
				return _key;
			}
			set 
			{ 
				if ((object)value == null)
					throw new ArgumentNullException("value");
				_key = value;
			}
		}
		
		// Property for Value
		public	ItemLinkDef 
		Value
		{
			get 
			{
				return _value;
			}
			set 
			{ 
				_value = value;
			}
		}

		// Convert from DictionaryEntry to LinkTypeHashKeyItemLinkDefEntry
		public static	implicit operator LinkTypeHashKeyItemLinkDefEntry(DictionaryEntry entry)
		{
			// Creating the struct with no arguments skips the null check. When entry.Key is null
			// the setter, which would throw, is skipped and the key stays null.
			LinkTypeHashKeyItemLinkDefEntry result = new LinkTypeHashKeyItemLinkDefEntry();
			if (entry.Key != null)
				result.Key = (LinkTypeHashKey)entry.Key;
			if (entry.Value != null)
				result.Value = (ItemLinkDef)entry.Value;
			return result;
		}
		
		// Convert from LinkTypeHashKeyItemLinkDefEntry to DictionaryEntry
		public static	implicit operator DictionaryEntry(LinkTypeHashKeyItemLinkDefEntry pair)
		{
			DictionaryEntry result = new DictionaryEntry();
			// A null key is simply left at the default, which is also null.
			if (pair.Key != null)
				result.Key = pair.Key;
			result.Value = pair.Value;
			return result;
		}
	}
}
