#region Using Directives

using System;
using System.Collections.Generic;

#endregion // Using Directives

namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// Why this class was created:
	/// Problem: The old implementation of CallContextInternal relied on
	///	System.Runtime.Remoting.Messaging.CallContext which provides
	///	a thread call context dictionary.
	/// 
	/// Comments: In a WebAPI webserver scenario and over the service connector
	/// tiers  when we tried to read a dictionary value we found that it was
	/// empty. The .net stack tries to retrieve the call context from the
	/// WebAPI request call context by using the 'PRINCIPAL_CONTEXT_SLOT' key.
	/// (It also uses http context for other scenarios as well.) This only has
	/// to do with reading a call context from a thread.
	/// 
	/// The .net stack searches PRINCIPAL_CONTEXT_SLOT in the call context table
	/// fails to retrieve a value and throws away the work we did to attempt to
	/// set PRINCIPAL_CONTEXT_SLOT table.
	/// 
	/// Background: There are two parts to this problem. These can be solved
	/// independently.
	///
	/// 1) One of the solutions is to modify the WebAPI control flow so that
	/// thread call context is copied over from the WebAPI thread.
	/// 
	/// Unfortunately, the current thread serialization framework used by the
	/// WebAPI control flow takes external dependency over the .net framework.
	/// In this particular case LogicalCallContext.  LogicalCallContext provides
	/// copy over behavior but we need to extend this class so that the dictionary
	/// is available over the thread context.
	/// 
	/// This solution also has to work in  the same way over WCF service connector
	/// tiers. Here the problem is that the WCF serialization framework does not
	/// use the logical call context class, thus, appropriate thread copy must
	/// happen in the service invoke handling.
	/// 
	/// 2) Another solution is to change or modify the .net to use a different
	/// thread call context class over the thread context mechanism. .Net provides
	/// a call context mechanism for retrieving call contexts without dependencies
	/// on WebAPI and is contained in:
	/// 
	/// System.Runtime.Remoting.Messaging.CallContext.GetData("key")
	/// 
	/// This would solve the PRINCIPAL_CONTEXT problem however we don't know how
	/// we could provide this mechanism to retrieve a call context in the
	/// generalized sense.
	/// 
	/// In any case, the WebAPI provides a mechanism to setup the thread call
	/// context by writing on the WebAPI thread call context but would require
	/// external dependencies to work on all platforms calling into the AVOCET
	/// stack. The WebAPI http api actually allows use of other types of control
	/// flow and the actual control flow implementation is obfuscated.
	/// 
	/// Description of Solution: Replacement of CallContextInternal with
	/// a class that supports both thread and webserver scenario. This implemented
	/// by CallContextWebSafe.
	/// 
	/// </summary>
	[Serializable]
	internal sealed class CallContextInternal
	{

		/// <summary>
		///  Thread strored data. Valid only when CallContextWebSafe
		///  is used to store thread data and the host type has been
		///  set to WebAPI.
		/// </summary>
		[ThreadStatic]
		static Dictionary<string, object> threadDatastore;

		/// <summary>
		///  Global store.
		/// </summary>
		static Dictionary<string, object> datastore;

		/// <summary>
		/// Get storage type.
		/// </summary>
		static Dictionary<string, object> GetDataStore(bool useThread)
		{
			// The thread store is per thread and created on first use, so each thread starts with
			// an empty dictionary.
			if (useThread)
			{
				if (threadDatastore == null)
				{
					threadDatastore =
						new Dictionary<string, object>();
				}

				return threadDatastore;
			}

			// The global store is one dictionary shared by every thread, so callers lock on
			// it around each access.
			return datastore;
		}

		private CallContextInternal()
		{
		}

		/// <summary>
		/// The static constructor makes the global store exist before any member runs, so the
		/// non-thread path never sees null.
		/// </summary>
		static CallContextInternal()
		{
			datastore = new Dictionary<string, object>();
		}

		public static void FreeNamedDataSlot(string name, bool useThread = false)
		{
			// A null name is ignored on free, but GetData and SetData throw ArgumentNullException
			// from the dictionary for a null name.
			if (name != null)
			{
				Dictionary<string, object> ds = GetDataStore(useThread);
				lock (ds)
				{
					ds.Remove(name);
				}
			}
		}

		public static object GetData(string name, bool useThread = false)
		{
			object data;

			// A missing key yields null, so a stored null and an absent slot look the same to
			// callers.
			Dictionary<string, object> ds = GetDataStore(useThread);
			lock (ds)
			{
				if (!ds.TryGetValue(name, out data))
				{
					data = null;
				}
			}

			return data;
		}

		public static void SetData(string name, object data,
			bool useThread = false)
		{
			// Overwrites any value already stored under the name.
			Dictionary<string, object> ds = GetDataStore(useThread);
			lock (ds)
			{
				ds[name] = data;
			}
		}
	}
}
