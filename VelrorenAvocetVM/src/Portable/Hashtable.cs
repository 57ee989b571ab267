/*
 * Object-keyed dictionary offering Hashtable-style constructors and Contains on top of
 * Dictionary<object, object>. Wrap turns non-generic IEqualityComparer arguments into the generic
 * comparer the base needs, and the copying constructors insert entries one at a time with Add.
 */
using System.Collections.Generic;
using System.Collections;

namespace Velroren.AvocetVM.Portable
{
	public class Hashtable : Dictionary<object, object>
	{
		IDictionary dictionary;
		IEqualityComparer equalityComparer;
		/// <summary>
		/// The copy uses the default comparer, not the source table's, and Add throws on keys that
		/// collide under it.
		/// </summary>
		public Hashtable(Hashtable hashtable)
		{
			foreach (var item in hashtable)
			{
				this.Add(item.Key, item.Value);
			}
		}

		public Hashtable(IDictionary dictionary)
		{
			foreach (var item in dictionary.Keys)
			{
				this.Add(item, dictionary[item]);
			}
		}

		public Hashtable(int capacity)
			: base(capacity)
		{
		}

		public Hashtable()
		{
		}

		public Hashtable(IEqualityComparer equalityComparer)
			: base(Wrap(equalityComparer))
		{
		}

		public Hashtable(int capacity, IEqualityComparer equalityComparer)
			: base(capacity, Wrap(equalityComparer))
		{
		}

		public Hashtable(int capacity, float loadFactor)
			: base(capacity)
		{
		}

		public Hashtable(int capacity, float loadFactor, IEqualityComparer equalityComparer)
			: base(capacity, Wrap(equalityComparer))
		{
		}

		/// <summary>
		/// The comparer is set first through this(equalityComparer), so keys are matched with it
		/// while copying; keys equal under it make Add throw.
		/// </summary>
		public Hashtable(IDictionary dictionary, IEqualityComparer equalityComparer) : this(equalityComparer)
		{
			foreach (var item in dictionary.Keys)
			{
				this.Add(item, dictionary[item]);
			}
		}

		public Hashtable(IDictionary dictionary, float loadFactor): this (dictionary) 
		{
		}

		public Hashtable(IDictionary dictionary, float loadFactor, IEqualityComparer equalityComparer):this(dictionary, equalityComparer)
		{
		}
		internal bool Contains(string key)
		{
			return this.ContainsKey(key);
		}

		/// <summary>
		/// Same as ContainsKey; a null key throws as it does in Dictionary.
		/// </summary>
		public bool Contains(object key)
		{
			return this.ContainsKey(key);
		}

		/// <summary>
		/// A null comparer stays null, so the base dictionary uses its default comparer.
		/// </summary>
		private static IEqualityComparer<object> Wrap(IEqualityComparer comparer)
		{
			return comparer == null ? null : new ComparerAdapter(comparer);
		}

		private sealed class ComparerAdapter : IEqualityComparer<object>
		{
			readonly IEqualityComparer comparer;

			public ComparerAdapter(IEqualityComparer comparer)
			{
				this.comparer = comparer;
			}

			bool IEqualityComparer<object>.Equals(object x, object y)
			{
				return comparer.Equals(x, y);
			}

			int IEqualityComparer<object>.GetHashCode(object obj)
			{
				return comparer.GetHashCode(obj);
			}
		}
	}
}
