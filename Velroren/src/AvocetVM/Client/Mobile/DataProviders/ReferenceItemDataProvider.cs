/*
 * Loads a route's reference items from the mobile web API and turns each one into a ReferenceItem
 * whose Properties hold the values in effect at the settings' as-of date. GetValues picks one of
 * two payload formats depending on whether the version manager reports the "NAV_ITEMREF" feature.
 * The plain format is a list of items. The navigator format also maps each source item id to the
 * ids of the items it refers to, and it sets FromItemId on each result. Single-key lookup always
 * completes with null.
 */
using MobileClientObjectsShared.Versioning;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
	public class ReferenceItemDataProvider : ICacheDataProvider<ReferenceItemCacheKey, ReferenceItem>
	{
		readonly ISettingsService _settingsService;
		public ReferenceItemDataProvider()
		{
			_settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
		}

		public Task<ReferenceItem> GetValue(ReferenceItemCacheKey key, bool forceRefresh = false)
		{
			// Single lookups are not served; only the batch GetValues returns data.
			return Task.FromResult<ReferenceItem>(null);
		}

		public async Task<IEnumerable<ReferenceItem>> GetValues(ReferenceItemCacheKey key,
			IEqualityComparer<ReferenceItemCacheKey> equalityComparer,  bool forceRefresh = false)
		{
			// The version manager is resolved on each call, so the feature check reflects its
			// current state.
			var vm = TinyIoCContainer.Current.Resolve<IVersionManager>();
			return
				vm.IsFeatureCompatible("NAV_ITEMREF") ?
				await _GetNavigatorReferenceItems(key) :
				await _GetReferenceItems(key);
		}

		async Task<IEnumerable<ReferenceItem>> _GetReferenceItems(ReferenceItemCacheKey key)
		{
			try
			{
				var paramDict = To.Dict(new { routeId = key.RouteId });
				var items = await WebApiClientService.CallMethodAs<List<Item>>(
					WebApiClientService.AvocetMobileUriPrefix + "/referenceitemcache/GetRouteReferenceItems",
					paramDict).ConfigureAwait(false);

				if (items == null)
					return null;

				var results = new List<ReferenceItem>();
				var asOf = _settingsService.AsOfDate;
				foreach (var item in items)
				{
					var refItem = new ReferenceItem(item, asOf, "TODO: VERSION");
					// Only properties with a value at the as-of date are copied, and a later
					// property with the same name overwrites an earlier one.
					foreach (var prop in item.Properties)
					{
						var propVal = prop.ValueAt(asOf);
						if (propVal != null)
						{
							refItem.Properties[prop.PropertyName] = propVal.Value;
						}
					}

					results.Add(refItem);
				}

				return results;
			}
			catch (Exception)
			{
				throw;	// don't swallow exceptions; we'll sort it out in the level up the call stack
			}
		}

		async Task<IEnumerable<ReferenceItem>> _GetNavigatorReferenceItems(ReferenceItemCacheKey key)
		{
				try
				{
					var paramDict = To.Dict(new { routeId = key.RouteId });
					var payload = await WebApiClientService.CallMethodAs<IEnumerable<NameValuePair>>(
						WebApiClientService.AvocetMobileUriPrefix + "/referenceitemcache/GetRouteReferenceItems",
						paramDict).ConfigureAwait(false);
						if (payload == null)
							return null;

						var resultArray = payload as NameValuePair[] ?? payload.ToArray();
						// Both entries are read by key; if either is missing or is not of the
						// expected type, the as cast gives null and an empty list is returned
						// instead of null.
						var idsMappedByFromItemId = resultArray.FirstOrDefault(pair => pair.Key.Equals("referenceItemIds"))?
							.Value as Dictionary<string, List<string>>;
						var allRefItems = resultArray.FirstOrDefault(pair => pair.Key.Equals("referenceItems"))?
							.Value as List<Item>;

						var results = new List<ReferenceItem>();
						if (idsMappedByFromItemId == null || allRefItems == null)
							return results;

						var asOf = _settingsService.AsOfDate;
						// One result is made for each mapping pair, so an item that several source
						// items point to appears once per source. For example, {"A": ["X","Y"],
						// "B": ["X"]} gives X from A, Y from A and X from B.
						foreach (var kvp in idsMappedByFromItemId)
						{
							foreach(var toItem in kvp.Value)
							{
								// Ids with no matching item in referenceItems are skipped
								// silently.
								var refItem = allRefItems.FirstOrDefault(item => item.ItemId == toItem);
								if (refItem == null)
									continue;

								var navrefitem = new ReferenceItem(refItem, asOf, "TODO: VERSION") { FromItemId = kvp.Key };
								foreach (var prop in refItem.Properties)
								{
									var propVal = prop.ValueAt(asOf);
									if (propVal != null)
										navrefitem.Properties[prop.PropertyName] = propVal.Value;
								}
	
								results.Add(navrefitem);
							}
						}
	
						return results;
				}
				catch (Exception)
				{
					throw;	// don't swallow exceptions; we'll sort it out in the level up the call stack
				}
		}

		#region IDisposable Support
		public void Dispose()
		{
		}
		#endregion
	}

}
