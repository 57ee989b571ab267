using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// A Cache to store event values that are store values.
	/// </summary>
	public static class UISettingCache
	{
		/// <summary>
		/// Created lazily, shared across the process and not locked, so access must stay on one
		/// thread.
		/// </summary>
		private static Dictionary<string, object> _datastore;

		/// <summary>
		/// Removes the specified named slot, from the data 
		/// </summary>
		/// <param name="key">The key.</param>
		public static void FreeNamedDataSlot(string key)
		{
			// Removing a key that is not there does nothing. A null key throws.
			_Datastore.Remove(key);
		}

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public static object GetData(string key)
		{
			object data = null;
			// Returns null for a missing key, and also when the stored value is null. A null key
			// throws.
			_Datastore.TryGetValue(key, out data);

			return data;
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="data">The data.</param>
		public static void SetData(string key, object data)
		{
			// A null or empty key is silently ignored, so nothing is stored under it.
			if (string.IsNullOrEmpty(key) == false)
			{
				_Datastore[key] = data;
			}
		}

		/// <summary>
		/// Gets the datastore.
		/// </summary>
		/// <value>The datastore.</value>
		private static Dictionary<string, object> _Datastore
		{
			get
			{
				if (_datastore == null)
				{
					_datastore = new Dictionary<string, object>();
				}
				return _datastore;
			}
		}

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <param name="screenName">Name of the screen.</param>
		/// <param name="subKey">The sub key.</param>
		/// <returns></returns>
		public static string GetKey(string screenName, string subKey)
		{
			return MiscUtils.GetKey(screenName, subKey);
		}

		/// <summary>
		/// Gets the item id of the current scenario.
		/// </summary>
		/// <value>The current scenario item id, or null when no scenario is set.</value>
		public static string CurrentScenarioItemId
		{
			get
			{
				string itemId = null;
				Item scenario = CurrentScenario;
				if (scenario != null)
				{
					itemId = scenario.ItemId;
				}
				return itemId;
			}
		}

		/// <summary>
		/// Gets or sets the current scenario.
		/// </summary>
		/// <value>The current scenario.</value>
		public static Item CurrentScenario
		{
			get
			{
				// A value of another type under "SCENARIO" reads back as null.
				return GetData("SCENARIO") as Item;
			}
			set
			{
				// Setting null removes the slot instead of storing null, so GetData and the getter
				// both give back null.
				if (value == null)
				{
					FreeNamedDataSlot("SCENARIO");
					return;
				}
				SetData("SCENARIO", value);
			}
		}
	}
}
