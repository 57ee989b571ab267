#region Using Directives

using Velroren.AvocetVM.Portable;

#endregion // Using Directives

namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// Why this class was created:
	/// 
	/// Problem: CallContext.GetData and CallContext.SetData where used extensively 
	/// throughout the application. Caching was designed to take advantage of
	/// CallContext.Get/CallContext.Set. The mechanics was 
	///	generally used as follows:
	///	
	/// 1) Thread context data is set before a call to an external subsystem.
	/// 2) The external subsystem is called.
	/// 3) The external subsystem calls get to check for state Read or Write.
	/// 4) Call Context wiped by subsystem via
	/// 5) System.Runtime.Remoting.Messaging.CallContext.FreeNamedDataSlot
	/// 
	/// At the end of each top level caller is there an
	/// explicit call to remove the Thread Context.
	/// 
	/// These thread call contexts reside on the .net CLR
	/// thread call context in thread static storage.
	/// 
	/// While it was understood that this work if the
	/// subsystem was shared executed within the same
	/// thread it was possible it would fail if  the subsystem ran on
	/// another system and would break if the targeted thread was repurposed
	/// for another thread before it was cleaned up.
	/// 
	/// This fails catastrophically on the Web due to an assumption made
	/// that the WebAPI stack preserved the CLR Thread call context of the
	/// WebAPI Server thread across the boundary of WebAPI client/Server
	/// data exchange.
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
	/// WebAPI control flow takes external dependency on the .net framework.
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
	/// Description of Solution: Replacement of CallContext.Get/CallContext.Set
	/// with a class that supports both thread and webserver scenario. This
	/// implemented by CallContextWebSafe.
	/// 
	/// </summary>

	public class CallContextWebSafe
	{
		/// <summary>
		///  Set by framework 
		/// </summary>
		public static string HostType = HostTypeEnum.Unknown;

		/// <summary>
		/// Is in web server.
		/// </summary>
		public static bool IsInWebServer
		{
			// True whenever an HTTP context exists for the current call, regardless of HostType.
			get
			{
				bool isInWebServer = false;

                if (HttpContext.Current != null)
                {
                    isInWebServer = true;
                }

				return isInWebServer;
			}
		}

		/// <summary>
		/// Is in WCF service.
		/// </summary>
		public static bool IsInWCFServer { get { return false; } }

		private CallContextWebSafe()
		{
		}

		/// <summary>
		/// Platform support method for CallContext.FreeNamedDataSlot
		/// </summary>
		public static void FreeNamedDataSlot(string name)
		{
			// Read once so the whole switch uses one value even if HostType is changed
			// concurrently.
			string hostType = HostType;

			switch (hostType)
			{
                    // With an HTTP context the request items are used; otherwise the process-wide
                    // store is, shared by all threads.
                    case HostTypeEnum.Unknown:
					{
                            HttpContext context = HttpContext.Current;

						if (context != null)
						{
							context.Items.Remove(name);
						}
						else
						{
							CallContextInternal.FreeNamedDataSlot(name);
						}
						break;
					}

                    case HostTypeEnum.MixedASPNet:
					{
                            HttpContext context = HttpContext.Current;

						if (context != null)
						{
							context.Items.Remove(name);
						}
						else
						{
							CallContextInternal.FreeNamedDataSlot(name);
						}

						break;
					}

                    // AsyncASPNet keeps no data, so freeing is a no-op.
                    case HostTypeEnum.AsyncASPNet:
						break;

                    case HostTypeEnum.WebAPI:
					{
                            HttpContext context = HttpContext.Current;

						if (context != null)
						{
							context.Items.Remove(name);
						}
						else
						{
							// WebAPI without an HTTP context uses the per-thread store; Get and
							// Set use the same choice, so all three must stay in step.
							CallContextInternal.FreeNamedDataSlot(name, true);
						}

						break;
					}
			}
		}

		public static T Get<T>(string name) where T : class
		{
			// A stored value of another type comes back as null rather than throwing.
			return GetData(name) as T;
		}

		public static T GetVal<T>(string name) where T : struct
		{
			// Unboxing throws NullReferenceException for a missing slot and InvalidCastException
			// for a value of another type.
			return (T)GetData(name);
		}

		/// <summary>
		/// Platform support method for CallContext.GetData
		/// </summary>
		public static object GetData(string name)
		{
			object data = null;

			string hostType = HostType;
			switch (hostType)
			{
				case HostTypeEnum.Unknown:
                    HttpContext context = HttpContext.Current;

					if (context != null)
					{
						data = context.Items[name];
					}
					else
					{
						data = CallContextInternal.GetData(name);
					}
					break;

				case HostTypeEnum.MixedASPNet:
					{

						// Always true on entry, since data starts null; the HTTP items are tried
						// first and the global store is the fallback when they hold nothing.
						if (data == null)
						{
                            HttpContext context1 = HttpContext.Current;
							if (context1 != null)
							{
								data = context1.Items[name];
							}
						}

						if (data == null)
						{
							data = CallContextInternal.GetData(name);
						}

						break;
					}

				case HostTypeEnum.WebAPI:
                    HttpContext context2 = HttpContext.Current;

					if (context2 != null)
					{
						data = context2.Items[name];
					}
					else
					{
						data = CallContextInternal.GetData(name, true);
					}

					break;

				// AsyncASPNet and any host type not listed here, such as WCF or CoreCLR, always
				// read null.
				case HostTypeEnum.AsyncASPNet:
				default:
					break;
			}

			return data;
		}

		/// <summary>
		/// Platform support method for CallContext.SetData()
		/// </summary>
		public static void SetData(string name, object data)
		{
			string hostType = HostType;

			switch (hostType)
			{
                    case HostTypeEnum.Unknown:
					{
                            HttpContext context = HttpContext.Current;

						if (context != null)
						{
							context.Items[name] = data;
						}
						else
						{
							CallContextInternal.SetData(name, data);
						}
						break;
					}

                    case HostTypeEnum.MixedASPNet:
					{
                            HttpContext context = HttpContext.Current;

						if (context != null)
						{
							context.Items[name] = data;
						}
						else
						{
							CallContextInternal.SetData(name, data);
						}

						break;
					}

                    // Values set under AsyncASPNet are discarded, matching GetData, which always
                    // returns null for it.
                    case HostTypeEnum.AsyncASPNet:
						break;

                    case HostTypeEnum.WebAPI:
                        {
                            HttpContext context = HttpContext.Current;

						if (context != null)
						{
							context.Items[name] = data;
						}
						else
						{
							// Must pass true so the value lands in the per-thread store that
							// WebAPI reads from.
							CallContextInternal.SetData(name, data, true);
						}

						break;
					}

					// Host types with no case keep nothing, so a later Get returns null.
					default:
						break;
			}
		}
    }

    /// <summary>
    /// String constants rather than an enum so HostType can be compared in switch cases and set
    /// from configuration text.
    /// </summary>
    public class HostTypeEnum
    {
        public const string Unknown = "Unknown";
        public const string MixedASPNet = "MixedASPNet";
        public const string AsyncASPNet = "AsyncASPNet";
        /// <summary>
        /// The constant names and their string values differ here and for DesktopCLR, so compare
        /// against the constant, never the name.
        /// </summary>
        public const string SyncASPNet = "ASPNet";
        public const string WCF = "WCF";
        public const string WebAPI = "WebAPI";
        public const string DesktopCLR = "FullCLR";
        public const string CoreCLR = "CoreCLR";
    }
}
