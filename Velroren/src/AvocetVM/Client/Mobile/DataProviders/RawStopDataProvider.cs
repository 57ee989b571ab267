/*
 * Fetches raw stop data from the mobile web API as lists of name/value pairs. Every public entry
 * point reads the as-of date from settings, derives a from/to window through
 * ScreenCoordinator.GetChangeInterval using "EVENT" and the last application id, then calls
 * _GetRawStopData. GetValue narrows the result to one item's list, and both GetValues overloads
 * return every list for the stop.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
	public class RawStopDataProvider :  ICacheCancellableDataProvider<RawStopItemDataCacheKey, List<NameValuePair>>
	{
		readonly ISettingsService _settingsService;
		public RawStopDataProvider()
		{
			// Settings are resolved from the container at construction, so ISettingsService must
			// be registered before this provider is created.
			_settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
		}

		public Task<List<NameValuePair>> GetValue(RawStopItemDataCacheKey key, bool forceRefresh = false)
		{
			var asof = _settingsService.AsOfDate;
			// LastApplicationId.Key throws if no application id has been stored yet.
			ScreenCoordinator.GetChangeInterval(asof, "EVENT", _settingsService.LastApplicationId.Key, out DateTime fromDate, out DateTime toDate);
			// The key's ScreenId is forwarded as the screenId request field.
			return _GetRawStopItemData(fromDate, toDate, asof, key.StopId, key.ItemId, key.ScreenId);
		}

		public async Task<IEnumerable<List<NameValuePair>>> GetValues(RawStopItemDataCacheKey key,
			IEqualityComparer<RawStopItemDataCacheKey> equalityComparer, CancellationTokenSource cts, bool forceRefresh = false)
		{
			var asof = _settingsService.AsOfDate;
			ScreenCoordinator.GetChangeInterval(asof, "EVENT", _settingsService.LastApplicationId.Key, out DateTime fromDate, out DateTime toDate);
			// Item id, snap type and screen id are sent empty here, so the request covers the
			// whole stop, and only this overload passes a cancellation source.
			return await _GetRawStopData(fromDate, toDate, asof, key.StopId, string.Empty, string.Empty, string.Empty, cts);
		}

		public async Task<IEnumerable<List<NameValuePair>>> GetValues(RawStopItemDataCacheKey key, IEqualityComparer<RawStopItemDataCacheKey> equalityComparer,  bool forceRefresh = false)
		{
			var asof = _settingsService.AsOfDate;
			ScreenCoordinator.GetChangeInterval(asof, "EVENT", _settingsService.LastApplicationId.Key, out DateTime fromDate, out DateTime toDate);
			return await _GetRawStopData(fromDate, toDate, asof, key.StopId);
		}

		/// <summary>
		/// Returns the single item list only when the server sent data and the item it selects
		/// matches the requested itemId; otherwise it returns null.
		/// </summary>
		async Task<List<NameValuePair>> _GetRawStopItemData(DateTime from, DateTime to, DateTime asOf, string stopId, string itemId, string screenId)
		{
			try
			{
				var irInterpreter = new TransInputFormReturnInterpreter();
				var d = await _GetRawStopData(from, to, asOf, stopId, itemId, string.Empty, screenId).ConfigureAwait(false);

				// Empty data should be handled at upper layer
				if (d == null || !d.Any())
					return null;

				// SingleOrDefault throws InvalidOperationException if the server returns more than
				// one list, so the request is expected to yield at most one.
				var singleItems = d.SingleOrDefault();
				var selItem = irInterpreter.GetItemSelection(singleItems);
				// For example, a request for item "A" that comes back with a selection for item
				// "B" yields null.
				if (selItem == null || selItem.ItemId != itemId)
					return null;

				return singleItems;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Packs the arguments into a nested request object and posts it to
		/// routesandstops/GetStopData.
		/// </summary>
		async Task<IEnumerable<List<NameValuePair>>> _GetRawStopData(
			DateTime from,
			DateTime to,
			DateTime asOf,
			string stopId,
			string itemId = "",
			string changeInterval = "",
			string screenId = "",
			CancellationTokenSource cts = null)
		{
			try
			{
				var token = cts?.Token ?? CancellationToken.None;
				var paramDict = To.Dict(
					new
					{
						request = new
						{
							stopId = stopId,
							itemId = itemId,
							from = from.Date,
							to = to.Date,
							asOf = asOf.Date,
							snapType = changeInterval,
							screenId = screenId
						}
					});

				// Cancellation is checked once, before the web call; the call itself is not given
				// the token.
				token.ThrowIfCancellationRequested();
				return await WebApiClientService.CallMethodAs<IEnumerable<List<NameValuePair>>>(
					WebApiClientService.AvocetMobileUriPrefix + "/routesandstops/GetStopData",
					paramDict).ConfigureAwait(false);
			}
			catch (Exception)
			{
				throw;
			}
		}

		#region IDisposable Support
		public void Dispose()
		{
		}
		#endregion
	}
}
