/*
 * Gives a string-keyed, ItemDef-valued dictionary by wrapping a non-generic Hashtable. Every
 * public member forwards to that table, and the explicit IDictionary members cast object keys to
 * string and values to ItemDef before calling the typed overloads. The enumerator reaches the same
 * table through the internal InnerHash property and passes MoveNext, Reset and Current straight to
 * the table's own enumerator, casting only Key and Value. Clone and the copy constructor give a
 * separate table holding the same ItemDef objects, while Synchronized gives a collection that
 * shares the original's table.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.ItemCore
{
	#region Item Definition Collection

	/// <summary>A dictionary enumerator for ItemDefCollections</summary>
	/// <remarks>Unlike Dotnet enumerators this will be unable to capture any changes made to its
	/// ItemDefCollection. It will not enumerate any keys or values added to the collection after 
	/// itself was constructed.</remarks>
	public sealed class ItemDefCollectionEnumerator : IDictionaryEnumerator
	{
		/// <summary>
		/// Created once in the constructor, so Reset rewinds this same table enumerator rather than
		/// starting a new one.
		/// </summary>
		private IDictionaryEnumerator	innerEnumerator;

		internal ItemDefCollectionEnumerator(ItemDefCollection enumerable)
		{
			this.innerEnumerator = enumerable.InnerHash.GetEnumerator();
		}

		public string Key
		{
			get
			{
				// Casts the current key to string, so a collection built from an IDictionary with
				// non-string keys throws InvalidCastException here.
				return (string)this.innerEnumerator.Key;
			}
		}

		object IDictionaryEnumerator.Key
		{
			get
			{
				return this.Key;
			}
		}

		public ItemDef Value
		{
			get
			{
				return (ItemDef)this.innerEnumerator.Value;
			}
		}

		object IDictionaryEnumerator.Value
		{
			get
			{
				return this.Value;
			}
		}

		public DictionaryEntry Entry
		{
			get
			{
				return this.innerEnumerator.Entry;
			}
		}

		public void Reset()
		{
			this.innerEnumerator.Reset();
		}

		public bool MoveNext()
		{
			return this.innerEnumerator.MoveNext();
		}

		#region IEnumerator Members
		/// <summary>
		/// Hashtable's enumerator returns a boxed DictionaryEntry here, not an ItemDef, so a
		/// foreach over the collection must declare its loop variable as DictionaryEntry.
		/// </summary>
		public object Current    
		{
			get
			{
				return innerEnumerator.Current;
			}
		}

		#endregion

	}

	public class ItemDefCollection : IDictionary, ICloneable
	{
        #region Members
		// Collection of fields indexed by Type, this information is used to create item types

        protected Hashtable innerHash;
      
        #endregion

        #region Constructors
        public ItemDefCollection()
		{
            this.innerHash = new Hashtable();
        }

		public ItemDefCollection(ItemDefCollection original)
		{
			// Copies the entries and the comparer, so the new collection's table is separate from
			// the original's, though the ItemDef objects are shared.
			this.innerHash = (Hashtable)original.innerHash.Clone();
		}

		/// <summary>
		/// Entries are copied without type checks, and the typed indexer and enumerator cast them
		/// later, so keys must be strings and values ItemDef or null.
		/// </summary>
		public ItemDefCollection(IDictionary dictionary)
		{
			this.innerHash = new Hashtable(dictionary);
        }

  		public ItemDefCollection(int capacity) 
  		{
  			this.innerHash = new Hashtable(capacity);
		}

		/// <summary>
		/// The load factor arguments in this and the following constructors are accepted but
		/// not passed to the Hashtable.
		/// </summary>
		public ItemDefCollection(IDictionary dictionary, float loadFactor)
		{
			this.innerHash = new Hashtable(dictionary);
        }

		/// <summary>
		/// The comparer decides key hashing and equality; for example
		/// StringComparer.OrdinalIgnoreCase makes "Pump" and "PUMP" one key, so adding both throws.
		/// </summary>
		public ItemDefCollection(IEqualityComparer equalityComparer) 
		{
			this.innerHash = new Hashtable(equalityComparer);
        }

 		public ItemDefCollection(int capacity, int loadFactor) 
		{
			this.innerHash = new Hashtable(capacity);
        }

		public ItemDefCollection(IDictionary dictionary, IEqualityComparer equalityComparer) 
		{
			this.innerHash = new Hashtable(dictionary, equalityComparer);
        }

		public ItemDefCollection(int capacity, IEqualityComparer equalityComparer) 
		{
			this.innerHash = new Hashtable(capacity, equalityComparer);
        }

 		public ItemDefCollection(IDictionary dictionary, float loadFactor, IEqualityComparer equalityComparer) 
		{
			this.innerHash = new Hashtable(dictionary, equalityComparer);
        }

 		public ItemDefCollection(int capacity, float loadFactor, IEqualityComparer equalityComparer) 
		{
			this.innerHash = new Hashtable(capacity, equalityComparer);
        }


        #endregion

		#region IDictionary Members

		public ItemDefCollectionEnumerator GetEnumerator()
		{
			return new ItemDefCollectionEnumerator(this);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator() 
		{
			return new ItemDefCollectionEnumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator() 
		{
			return GetEnumerator();
		}

		public void Remove(string key)
		{
			this.innerHash.Remove(key);
		}

		/// <summary>
		/// A non-string key throws InvalidCastException before the table is reached; a null key
		/// passes the cast and Hashtable then throws ArgumentNullException.
		/// </summary>
		void IDictionary.Remove(object key) 
		{
			Remove((string)key);
		}

		public bool Contains(string key)
		{
			return this.innerHash.Contains(key);
		}

		bool IDictionary.Contains(object key) 
		{
			return Contains((string)key);
		}

		public void Clear() 
		{
			this.innerHash.Clear();
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException when the key is already present, whereas the
		/// indexer setter replaces the existing entry.
		/// </summary>
		public void Add(string key,ItemDef value)
		{
			this.innerHash.Add(key,value);
		}

		void IDictionary.Add(object key,object value) 
		{
			Add((string)key,(ItemDef)value);
		}

		public bool IsReadOnly  
		{
			get
			{
				return this.innerHash.IsReadOnly;
			}
		}

		public ItemDef this[string key] 
		{
			get
			{
				// A missing key gives null instead of throwing, so the lookup of an unknown type
				// name returns null.
				return (ItemDef)this.innerHash[key];
			}
			set
			{
				this.innerHash[key] = value;
			}
		}

		object IDictionary.this[object key] 
		{
			get 
			{
				return this[(string)key];
			}
			set 
			{
				this[(string)key] = (ItemDef)value;
			}
		}

		// Returns an ICollection that contains the children in the collection
		public ICollection Values 
		{
			get 
			{
				// Hashtable's Keys and Values collections are views over the table, so later adds
				// and removes show through them.
				return this.innerHash.Values;
			}
		}

		// Returns an ICollection that contains the keys in the collection
		public ICollection Keys 
		{	
			get 
			{
				return this.innerHash.Keys;
			}
		}

		public bool IsFixedSize 
		{
			get 
			{
				return this.innerHash.IsFixedSize;
			}
		}
		
		public void CopyTo(Array array, int index) 
		{
			this.innerHash.CopyTo(array, index);
		}

		public bool IsSynchronized 
		{
			get 
			{
				return this.innerHash.IsSynchronized;
			}
		}

		public int Count 
		{
			get 
			{
				return this.innerHash.Count;
			}
		}

		public object SyncRoot 
		{
			get 
			{
				return this.innerHash.SyncRoot;
			}
		}


        #endregion
		public ItemDefCollection Clone()
		{
			ItemDefCollection clone = new ItemDefCollection();
			// Swapping in a clone of the table keeps this table's comparer; the clone has its own
			// table, but the ItemDef objects in it are shared.
			clone.innerHash = (Hashtable)this.innerHash.Clone();
			return clone;
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		public bool ContainsKey(string key)
		{
			return this.innerHash.ContainsKey(key);
		}
		public bool ContainsValue(ItemDef value)
		{
			return this.innerHash.ContainsValue(value);
		}

		public static ItemDefCollection Synchronized(ItemDefCollection nonSync)
		{
			ItemDefCollection syncCollection = new ItemDefCollection();
			// The wrapper shares nonSync's table, so both collections see the same entries; only
			// calls made through the returned collection go through the synchronized wrapper.
			syncCollection.innerHash = Hashtable.Synchronized(nonSync.innerHash);
			return syncCollection;
		}

		internal Hashtable InnerHash
		{
			get
			{
				return this.innerHash;
			}
		}
        }

	#endregion
}
