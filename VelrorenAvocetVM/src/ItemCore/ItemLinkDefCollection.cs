/*
 * Maps LinkTypeHashKey keys to ItemLinkDef values, storing everything in one private Hashtable and
 * casting at the typed boundary. The non-generic IDictionary and ICollection members cast their
 * arguments and forward to the typed members, so a wrongly typed key, value or array throws
 * InvalidCastException. Keys and Values are views created lazily over the same table rather than
 * snapshots. The enumerators wrap the Hashtable's own enumerators, so Hashtable's rules on
 * changing the table during enumeration apply. Clone and Synchronized build instances through the
 * private Tag constructor and fill _innerHash themselves.
 */
using System;
using System.Collections;

namespace Velroren.AvocetVM.ItemCore{
	[Serializable]
	public class ItemLinkDefCollection
		: ILinkTypeHashKeyItemLinkDefDictionary
			, ILinkTypeHashKeyItemLinkDefCollection
			, IDictionary
			, ICloneable
	{
		// The contained Hashtable instance which does all the work.
		private Hashtable _innerHash;

		// A wrapper class to expose a KeyedCollection
		private KeyList _keyList;

		// A wrapper class to expose a ValueCollection
		private ValueList _valueList;

		// enum and constructor to allow creation of the class using an uninitialized _innerHash
		private enum Tag { Default }
		/// <summary>
		/// Leaves _innerHash null. Clone and Synchronized both assign it in an object initializer
		/// straight after, so no instance leaves without a table; any new caller must do the same
		/// or every member throws NullReferenceException.
		/// </summary>
		private ItemLinkDefCollection(Tag tag) {}

		// Constructors. Why so many? See Microsoft FxCop rule CA1002

		public ItemLinkDefCollection()
			: base()
		{
			_innerHash = new Hashtable();
		}

		/// <summary>
		/// The comparer decides key hashing and equality in place of LinkTypeHashKey's own Equals
		/// and GetHashCode.
		/// </summary>
		public ItemLinkDefCollection(IEqualityComparer equalityComparer)
			: base()
		{
			_innerHash = new Hashtable(equalityComparer);
		}

		public ItemLinkDefCollection(int capacity)
			: base()
		{
			_innerHash = new Hashtable(capacity);
		}
		
		public ItemLinkDefCollection(int capacity, IEqualityComparer equalityComparer)
			: base()
		{
			_innerHash = new Hashtable(capacity, equalityComparer);
		}

		public ItemLinkDefCollection(int capacity, float loadFactor)
			: base()
		{
			// Hashtable accepts a load factor from 0.1 to 1.0 and throws
			// ArgumentOutOfRangeException outside that range.
			_innerHash = new Hashtable(capacity, loadFactor);
		}
		
		public ItemLinkDefCollection(int capacity, float loadFactor, IEqualityComparer equalityComparer)
			: base()
		{
			_innerHash = new Hashtable(capacity, loadFactor, equalityComparer);
		}

		public ItemLinkDefCollection(ItemLinkDefCollection dictionary)
		{
			if (dictionary == null)
				throw new ArgumentNullException("dictionary");
			// Hashtable.Clone is shallow: the copy gets its own table and the same comparer but
			// shares the key and ItemLinkDef objects. Adds and removes on either side stay
			// separate, while edits to a shared ItemLinkDef show in both.
			_innerHash = (Hashtable)dictionary._innerHash.Clone();
		}

		public ItemLinkDefCollection(IDictionary dictionary)
			: base()
		{
			// Entries of any type are copied without checking; a key or value of another type only
			// fails later, when a typed member casts it.
			_innerHash = new Hashtable(dictionary);
		}
		
		public ItemLinkDefCollection(IDictionary dictionary, IEqualityComparer equalityComparer)
			: base()
		{
			_innerHash = new Hashtable(dictionary, equalityComparer);
		}
		
		public ItemLinkDefCollection(IDictionary dictionary, float loadFactor)
			: base()
		{
			_innerHash = new Hashtable(dictionary, loadFactor);
		}
		
		public ItemLinkDefCollection(IDictionary dictionary, float loadFactor, IEqualityComparer equalityComparer)
			: base()
		{
			_innerHash = new Hashtable(dictionary, loadFactor, equalityComparer);
		}

		#region ItemDefCollection Members

		// Count
		public	int				Count
		{
			get
			{ 
				return _innerHash.Count;
			}
		}

		// IsFixedSize
		public	bool			IsFixedSize
		{
			get
			{
				return _innerHash.IsFixedSize;
			}
		}

		// IsReadOnly
		public	bool			IsReadOnly
		{
			get
			{ 
				return _innerHash.IsReadOnly;
			}
		}

		// IsSynchronized
		public	bool			IsSynchronized
		{
			get
			{ 
				return _innerHash.IsSynchronized;
			}
		}

		// Indexer
		public	ItemLinkDef	this[LinkTypeHashKey key]
		{
			get
			{
				// Hashtable returns null for an absent key rather than throwing, so use
				// ContainsKey to tell a missing key from a stored null.
				return (ItemLinkDef)_innerHash[key];
			}
			set
			{
				// Adds the key or replaces its value, where Add throws on a duplicate key.
				_innerHash[key] =  value;
			}
		}
		
		object IDictionary.this[object key]
		{
			get
			{
				return this[(LinkTypeHashKey)key];
			}
			set
			{
				this[(LinkTypeHashKey)key] = (ItemLinkDef)value;
			}
		}

		// Keys
		public	ILinkTypeHashKeyCollection Keys
		{
			get
			{
				// Created on first use and cached. The view holds only a back-reference, so it
				// reflects later changes to this collection.
				if (_keyList == null)
					_keyList = new KeyList(this);
				return _keyList;
			}
		}
		
		ICollection IDictionary.Keys
		{
			get
			{
				return (ICollection)Keys;
			}
		}

		// SyncRoot
		public	object			SyncRoot
		{
			get
			{ 
				return _innerHash.SyncRoot;
			}
		}

		// Values
		public	virtual			IItemLinkDefCollection	Values
		{
			get
			{
				if (_valueList == null)
					_valueList = new ValueList(this);
				return _valueList;
			}
		}
		
		ICollection IDictionary.Values
		{
			get
			{
				return (ICollection)Values;
			}
		}

		// Add
		public	void	Add(LinkTypeHashKey key, ItemLinkDef value)
		{
			// Hashtable.Add throws ArgumentException for a key already present and
			// ArgumentNullException for a null key.
			_innerHash.Add(key, value);
		}
		
		// IDictionary.Add
		void IDictionary.Add(object key, object value)
		{
			Add((LinkTypeHashKey)key, (ItemLinkDef)value);
		}

		// Clear
		public	void	Clear()
		{
			_innerHash.Clear();			
		}

		// Clone
		public object	Clone()
		{
			// The clone copies only the table, as the copy constructor does, and builds its own
			// key and value views when they are first asked for.
			return new ItemLinkDefCollection(Tag.Default)
				{
					_innerHash = (Hashtable)_innerHash.Clone()
				};
		}

		// Contains
		public	bool	Contains(LinkTypeHashKey key)
		{
			return _innerHash.Contains(key);
		}
		
		// IDictionary.Contains
		bool IDictionary.Contains(object key)
		{
			return Contains((LinkTypeHashKey)key);
		}

		// ContainsKey
		public	bool	ContainsKey(LinkTypeHashKey key)
		{
			return _innerHash.ContainsKey(key);
		}

		// ContainsValue
		public	bool	ContainsValue(ItemLinkDef value)
		{
			// Scans every stored value linearly, comparing them with Equals.
			return _innerHash.ContainsValue(value);
		}
		
		// CopyTo
		public	void	CopyTo(LinkTypeHashKeyItemLinkDefEntry[] array, int arrayIndex)
		{
			// This path checks no bounds. For example, with 3 entries, an array of length 4 and
			// arrayIndex 2, two entries are written before the third write throws
			// IndexOutOfRangeException.
			foreach (LinkTypeHashKeyItemLinkDefEntry entry in this)
				array[arrayIndex++] = entry;
		}
		
		// ICollection.CopyTo
		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			// Validation runs before the cast, so a null, multidimensional or too-small array
			// raises an argument exception; an array of another element type then fails at the
			// cast.
			CheckTargetArray(array, arrayIndex);
			CopyTo((LinkTypeHashKeyItemLinkDefEntry[])array, arrayIndex);
		}

		// GetEnumerator
		public	ILinkTypeHashKeyItemLinkDefEnumerator GetEnumerator()
		{
			// Each call wraps a fresh Hashtable enumerator, whose MoveNext throws
			// InvalidOperationException once the table has been modified.
			return new Enumerator(this);
		}
		
		// IDictionary.GetEnumerator
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			// This cast works because Enumerator also implements IDictionaryEnumerator; through
			// that interface it yields plain DictionaryEntry data.
			return (IDictionaryEnumerator)GetEnumerator();
		}
		
		// IEnumerable.GetEnumerator
		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)GetEnumerator();
		}

		// Remove
		public	void	Remove(LinkTypeHashKey key)
		{
			// Removing an absent key does nothing, as in Hashtable.Remove.
			_innerHash.Remove(key);
		}
		
		// IDictionary.Remove
		void IDictionary.Remove(object key)
		{
			Remove((LinkTypeHashKey)key);
		}

		// Synchronized
		public	static	ItemLinkDefCollection	Synchronized(ItemLinkDefCollection dictionary)
		{
			if (dictionary == null)
				throw new ArgumentNullException("dictionary");
			// The wrapper shares storage with the argument's table, so writes through either
			// collection are seen by both. Only calls made through the returned instance take the
			// lock.
			return new ItemLinkDefCollection(Tag.Default)
			{
				_innerHash = Hashtable.Synchronized(dictionary._innerHash)
			};
		}

		// ---------------------------------
		// Private utility methods
		// ---------------------------------

		// Utility method for CopyTo method
		private void	CheckTargetArray(Array array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (array.Rank > 1)
				throw new ArgumentException("Argument cannot be multidimensional.", "array");
			if (arrayIndex < 0)
				throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
			// An index past the end of the target array is rejected.
			if (arrayIndex > array.Length)
				throw new ArgumentException("Argument cannot exceed array length.", "arrayIndex");
			// The space from arrayIndex to the end must hold every entry. With 3 entries, a
			// length-5 array accepts arrayIndex 2 (5 - 2 = 3) but rejects 3 (5 - 3 = 2).
			if (_innerHash.Count > array.Length - arrayIndex)
				throw new ArgumentException("Argument section must be large enough for collection.", "array");
		}
		#endregion

		#region Nested class definitions: Enumerator, KeyList, KeyEnumerator, ValueList, ValueEnumerator

		// Enumerator
		private sealed class Enumerator	: ILinkTypeHashKeyItemLinkDefEnumerator,IDictionaryEnumerator,IEnumerator
		{
			// The enumerator we get from the contained Hashtable's Dictionary
			private readonly IDictionaryEnumerator _innerEnumerator;

			// Constructor
			internal Enumerator(ItemLinkDefCollection dictionary)
			{
				_innerEnumerator = dictionary._innerHash.GetEnumerator();
			}

			// ILinkTypeHashKeyItemLinkDefEnumerator properties
			public	LinkTypeHashKeyItemLinkDefEntry Current
			{
				get
				{
					// Each read builds a new struct from the cast Key and Value. Writing to the
					// returned copy does not change the table.
					return new LinkTypeHashKeyItemLinkDefEntry(Key, Value);
				}
			}
			
			// IEnumerator.Current
			object IEnumerator.Current
			{
				get
				{
					// Returns the Hashtable's boxed DictionaryEntry, not a
					// LinkTypeHashKeyItemLinkDefEntry.
					return _innerEnumerator.Current;
				}
			}
			
			// IDictionaryEnumerator.Entry
			public	LinkTypeHashKeyItemLinkDefEntry Entry
			{
				get
				{
					return new LinkTypeHashKeyItemLinkDefEntry(Key, Value);
				}
			}
			
			// IDictionaryEnumerator.Entry
			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get
				{
					return _innerEnumerator.Entry;
				}
			}
			
			// IDictionaryEnumerator.Key
			public	LinkTypeHashKey Key
			{
				get
				{
					return (LinkTypeHashKey)_innerEnumerator.Key;
				}
			}
			
			// IDictionaryEnumerator.Key
			object IDictionaryEnumerator.Key
			{
				get
				{
					return _innerEnumerator.Key;
				}
			}
			
			// IDictionaryEnumerator.Value
			public	ItemLinkDef Value
			{
				get
				{
					return (ItemLinkDef)_innerEnumerator.Value;
				}
			}
			
			// IDictionaryEnumerator.Value
			object IDictionaryEnumerator.Value
			{
				get
				{
					return _innerEnumerator.Value;
				}
			}

			// IEnumerator.MoveNext
			public	bool MoveNext()
			{
				return _innerEnumerator.MoveNext();
			}
			
			// IEnumerator.Reset
			public	void Reset()
			{
				_innerEnumerator.Reset();
			}
		}

		// KeyList
		[Serializable]
		private sealed class KeyList
			: ILinkTypeHashKeyCollection
		{
			private ItemLinkDefCollection _dictionary;

			internal KeyList(ItemLinkDefCollection dictionary)
			{
				_dictionary = dictionary;
			}

			// Count
			public	int Count
			{
				get
				{ 
					return _dictionary.Count;
				}
			}
			
			// IsSynchronized
			public	bool IsSynchronized
			{
				get
				{ 
					return _dictionary.IsSynchronized;
				}
			}
			
			// SyncRoot
			public	object SyncRoot
			{
				get
				{ 
					return _dictionary.SyncRoot;
				}
			}

			// CopyTo
			public	void CopyTo(LinkTypeHashKey[] array, int arrayIndex)
			{
				// The check uses the dictionary's entry count, which equals the number of keys.
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Keys are taken from the full entry enumeration, so they come out in the same
				// order that ValueList.CopyTo gives the values, provided the table is unchanged
				// between the two calls.
				foreach (LinkTypeHashKeyItemLinkDefEntry entry in _dictionary)
					array[arrayIndex++] = entry.Key;
			}
			
			// ICollection.CopyTo
			void ICollection.CopyTo(Array array, int arrayIndex)
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				CopyTo((LinkTypeHashKey[])array, arrayIndex);
			}

			// GetEnumerator
			public	ILinkTypeHashKeyEnumerator GetEnumerator()
			{
				return new KeyEnumerator(_dictionary);
			}
			
			// IEnumerable.GetEnumerator
			IEnumerator IEnumerable.GetEnumerator()
			{
				return (IEnumerator)GetEnumerator();
			}
		}

		// KeyEnumerator
		[Serializable]
		private sealed class KeyEnumerator
			: ILinkTypeHashKeyEnumerator
		{
			private readonly IEnumerator _innerEnumerator;

			internal KeyEnumerator(ItemLinkDefCollection dictionary)
			{
				// Walks the Hashtable's Keys view, so the same rule applies: the enumerator fails
				// after the table changes.
				_innerEnumerator = ((IEnumerable)dictionary._innerHash.Keys).GetEnumerator();
			}

			// Current
			public	LinkTypeHashKey Current
			{
				get
				{
					return (LinkTypeHashKey)_innerEnumerator.Current;
				}
			}
			
			// IEnumerator.Current
			object IEnumerator.Current
			{
				get
				{
					return _innerEnumerator.Current;
				}
			}

			// MoveNext
			public	bool MoveNext()
			{
				return _innerEnumerator.MoveNext();
			}
			
			// Reset
			public	void Reset()
			{
				_innerEnumerator.Reset();
			}
		}

		// ValueList
		[Serializable]
		private sealed class ValueList
			: IItemLinkDefCollection
		{
			private ItemLinkDefCollection _dictionary;

			// Constructor
			internal ValueList(ItemLinkDefCollection dictionary)
			{
				_dictionary = dictionary;
			}

			// Count
			public	int Count
			{
				get
				{ 
					return _dictionary.Count;
				}
			}
			
			// IsSynchronized
			public bool IsSynchronized
			{
				get
				{ 
					return _dictionary.IsSynchronized;
				}
			}
			
			// SyncRoot
			public object SyncRoot
			{
				get
				{ 
					return _dictionary.SyncRoot;
				}
			}
			
			// CopyTo
			public void CopyTo(ItemLinkDef[] array, int arrayIndex)
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Values follow the same entry order as KeyList.CopyTo, matching key to value by
				// position.
				foreach (LinkTypeHashKeyItemLinkDefEntry entry in _dictionary)
					array[arrayIndex++] = entry.Value;
			}
			
			// ICollection.CopyTo
			void ICollection.CopyTo(Array array, int arrayIndex)
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				CopyTo((ItemLinkDef[])array, arrayIndex);
			}
			
			// GetEnumerator
			public IItemLinkDefEnumerator GetEnumerator()
			{
				return new ValueEnumerator(_dictionary);
			}
			
			// IEnumerable.GetEnumerator
			IEnumerator IEnumerable.GetEnumerator()
			{
				return (IEnumerator)GetEnumerator();
			}
		}

		// ValueEnumerator
		[Serializable]
		private sealed class ValueEnumerator
			: IItemLinkDefEnumerator
		{
			private readonly IEnumerator _innerEnumerator;

			internal ValueEnumerator(ItemLinkDefCollection dictionary)
			{
				// Walks the Hashtable's Values view, which follows the same order as its Keys
				// view.
				_innerEnumerator = ((IEnumerable)dictionary._innerHash.Values).GetEnumerator();
			}

			// Current
			public ItemLinkDef Current
			{
				get
				{
					return (ItemLinkDef)_innerEnumerator.Current;
				}
			}
			
			// IEnumerator.Current
			object IEnumerator.Current
			{
				get
				{
					return _innerEnumerator.Current;
				}
			}
			
			// MoveNext
			public bool MoveNext()
			{
				return _innerEnumerator.MoveNext();
			}
			
			// Reset
			public void Reset()
			{
				_innerEnumerator.Reset();
			}
		}

		#endregion
	}
}
