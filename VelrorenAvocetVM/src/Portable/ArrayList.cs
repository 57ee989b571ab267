/*
 * Object list that adds ArrayList-style members to List<object>: typed array copies, and
 * fixed-size, read-only and synchronized flags that all report false.
 */
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Velroren.AvocetVM.Portable
{
	[DebuggerDisplay("Count = {Count}")]
	public class ArrayList : List<object>
	{
		public ArrayList()
		{
		}

		public ArrayList(int capacity):base(capacity)
		{
		}

		public Array ToArray(Type type)
		{
			return ToArray((IList)this, type);
		}

		/// <summary>
		/// Allocates an array of the given element type and length, then copies through
		/// IList.CopyTo; each element must fit that type, and an empty list yields an empty array.
		/// </summary>
		public static Array ToArray(IList list, Type type)
		{
			if(list == null)
				throw new ArgumentNullException("list");
			if(type == null)
				throw new ArgumentNullException("type");
			
			Array rc = Array.CreateInstance(type, list.Count);
			list.CopyTo(rc, 0);
			return rc;
		}

		public virtual bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public virtual void CopyTo(object[] dArray)
		{
			base.CopyTo(dArray);
		}
	}
}
