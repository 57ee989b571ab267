/*
 * Keeps per-call settings in CallContextWebSafe slots instead of ordinary static fields, so each
 * logical call context sees its own values. Most properties share one DataConfigData object under
 * the "DataConfigData" key. Their getters return a fixed default when nothing is stored. Their
 * setters fetch or create that object, change one field and store it back. TransactionType uses
 * its own slot. VmAuthHeader uses a separate DataConfigData kept under the "VmAuthHeader" key.
 * DynamicCachingEnabled is the only setting held outside the call context.
 */
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Security;

namespace Velroren.AvocetVM.Data
{
	public class DataConfig
	{
		#region Data/Methods Members

		/// <summary>
		/// Holds the per-context values behind the static properties. A setter creates an instance
		/// only on first write, and every later setter in the same context changes that same
		/// instance.
		/// </summary>
		internal class DataConfigData
		{
			#region Data/Methods Members

			public string AppId;
			/// <summary>
			/// These initial values match the getters' fallbacks. So a fresh instance, created
			/// because some other property was set, reads the same as having no instance at all.
			/// </summary>
			public ClientTypeEnum ClientType = ClientTypeEnum.Unknown;
			public SerializationTypeEnum SerializationType = SerializationTypeEnum.Regular;
			public SerializationTypeEnum RequestSerializationType = SerializationTypeEnum.Regular;
			public string ServerSessionId;
			public string SecurityProfileCacheId;
			/// <summary>
			/// Only the instance stored under the "VmAuthHeader" key gets this field written. The
			/// one under "DataConfigData" leaves it null.
			/// </summary>
			public VmAuthHeader VmAuthHeader;

			#endregion
		}

		#endregion

		#region Public Properties

		public static TransactionMethod TransactionType
		{
			get
			{
				// Kept in its own slot rather than in DataConfigData. When nothing is stored the
				// getter reports TransactionServer, and a stored value is cast straight to
				// TransactionMethod.
				object value = CallContextWebSafe.GetData("transactionType");
				if (value != null)
				{
					return (TransactionMethod)value;
				}
				else
				{
					return TransactionMethod.TransactionServer;
				}
			}
			set
			{
				CallContextWebSafe.SetData("transactionType", value);
			}
		}

		/// <summary>
		/// Provides external application identification information to the service.
		/// </summary>
		public static string AppId
		{
			get
			{
				// The getter never creates or stores an instance, so reading AppId before any
				// setter runs returns null and leaves the context untouched.
				DataConfigData dataConfigData = (DataConfigData)Utilities.CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					return null;
				}
				else
				{
					return dataConfigData.AppId;
				}
			}
			set
			{
				// This is a read-modify-write. For example, setting AppId first creates an
				// instance whose ClientType is Unknown, so a later ClientType read still returns
				// Unknown.
				DataConfigData dataConfigData = (DataConfigData)Utilities.CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					dataConfigData = new DataConfigData();
				}

				dataConfigData.AppId = value;
				// Storing back is what makes a newly created instance visible to later reads. For
				// an existing instance it stores the same reference again.
				Utilities.CallContextWebSafe.SetData("DataConfigData", dataConfigData);
			}
		}

		public static ClientTypeEnum ClientType
		{
			get
			{
				DataConfigData dataConfigData = (DataConfigData)Utilities.CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					return ClientTypeEnum.Unknown;
				}
				else
				{
					return dataConfigData.ClientType;
				}
			}
			set
			{
				DataConfigData dataConfigData = (DataConfigData)Utilities.CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					dataConfigData = new DataConfigData();
				}

				dataConfigData.ClientType = value;
				CallContextWebSafe.SetData("DataConfigData", dataConfigData);
			}
		}

		public static SerializationTypeEnum RequestSerializationType
		{
			get
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					return SerializationTypeEnum.Regular;
				}
				else
				{
					return dataConfigData.RequestSerializationType;
				}
			}
			set
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					dataConfigData = new DataConfigData();
				}

				dataConfigData.RequestSerializationType = value;
				CallContextWebSafe.SetData("DataConfigData", dataConfigData);
			}
		}

		public static SerializationTypeEnum SerializationType
		{
			get
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					return SerializationTypeEnum.Regular;
				}
				else
				{
					return dataConfigData.SerializationType;
				}
			}
			set
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					dataConfigData = new DataConfigData();
				}

				dataConfigData.SerializationType = value;
				CallContextWebSafe.SetData("DataConfigData", dataConfigData);
			}
		}

		public static string ServerSessionId
		{
			get
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					return null;
				}
				else
				{
					return dataConfigData.ServerSessionId;
				}
			}
			set
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					dataConfigData = new DataConfigData();
				}

				dataConfigData.ServerSessionId = value;
				CallContextWebSafe.SetData("DataConfigData", dataConfigData);
			}
		}

		public static string SecurityProfileCacheId
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					// The fallback here is string.Empty, unlike null for the other strings. Once
					// any setter has created the instance, though, an unset SecurityProfileCacheId
					// reads as null.
					return string.Empty;
				}
				else
				{
					return dataConfigData.SecurityProfileCacheId;
				}
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("DataConfigData");
				if (dataConfigData == null)
				{
					dataConfigData = new DataConfigData();
				}

				dataConfigData.SecurityProfileCacheId = value;
				CallContextWebSafe.SetData("DataConfigData", dataConfigData);
			}
		}

		public static VmAuthHeader VmAuthHeader
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// This reads the separate "VmAuthHeader" slot, so setting the header neither
				// creates nor changes the instance the other properties use, and their values are
				// not seen here.
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("VmAuthHeader");
				if (dataConfigData == null)
				{
					return null;
				}
				else
				{
					return dataConfigData.VmAuthHeader;
				}
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				DataConfigData dataConfigData = (DataConfigData)CallContextWebSafe.GetData("VmAuthHeader");
				if (dataConfigData == null)
				{
					dataConfigData = new DataConfigData();
				}

				dataConfigData.VmAuthHeader = value;
				CallContextWebSafe.SetData("VmAuthHeader", dataConfigData);
			}
		}

		/// <summary>
		/// Use cached localized string when set true
		/// </summary>
		public static bool DynamicCachingEnabled
		{
			// This is a plain static auto-property, not stored in the call context. One value,
			// false until set, is shared by every caller in the application domain.
			get;
			set;
		}

		#endregion
	}

}
