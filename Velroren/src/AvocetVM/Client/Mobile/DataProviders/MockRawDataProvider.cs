/*
 * Placeholder implementation of IRawStopDataProvider whose four members all throw
 * NotImplementedException, by key or by explicit date range, for a whole stop or for a single
 * item.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
	/// <summary>
	/// Any call on this provider fails at once, so it only works where none of its methods is
	/// invoked.
	/// </summary>
	public class MockRawDataProvider : IRawStopDataProvider
	{
		public  Task<List<List<NameValuePair>>> GetRawStopData(RawStopItemDataCacheKey key)
		{
			throw new NotImplementedException();
		}

		public Task<List<List<NameValuePair>>> GetRawStopData(DateTime from, DateTime to, DateTime asOf, string stopId, string changeInterval, string itemId = "")
		{
			throw new NotImplementedException();
		}

		public Task<List<NameValuePair>> GetRawStopItemData(RawStopItemDataCacheKey key, bool forceRefresh = false)
		{
			throw new NotImplementedException();
		}

		public Task<List<NameValuePair>> GetRawStopItemData(DateTime from, DateTime to, DateTime asOf, string stopId, string itemId, string changeInterval)
		{
			throw new NotImplementedException();
		}
	}
}
