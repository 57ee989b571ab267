/*
 * Builds an ItemSecurityManager for one transaction item from the item's raw stop data. GetValue
 * chooses a path by the key's screen type, and both paths fetch the raw name/value list through
 * the injected raw-data provider, using the key's screen, item and stop ids. A single screen reads
 * one XML security config into a DataTable. A multi screen loads every config it finds into the
 * same manager. Missing raw data or config raises an exception, while an unknown screen type
 * yields null.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.ItemCore.ItemSecurity;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Xml.Linq;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
    /// <summary>
    /// Cache data provider that turns a transaction key into a loaded security manager, built fresh
    /// on every call.
    /// </summary>
    public class ItemSecurityDataProvider : ICacheDataProviderSlim<TransactionDataCacheKey, ItemSecurityManager>
    {
		ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>> _rdcs;
		ICacheDataProviderSlim<TransactionDataCacheKey, DataTable> _tdcs;

        public ItemSecurityDataProvider(
			ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>> rdcs,
			ICacheDataProviderSlim<TransactionDataCacheKey, DataTable> tdcs)
		{
			_rdcs = rdcs;
			_tdcs = tdcs;
		}

		public async Task<ItemSecurityManager> GetValue(TransactionDataCacheKey key, bool forceRefresh = false)
		{
			// Only SINGLE and MULTI are handled; any other screen type falls through to the null
			// return.
			if(TransactionScreenType.ToValue(key.ScreenType) == TransactionScreenType.SINGLE)
			{
				return await _GetSingleTransactionSecurityManager(key,  forceRefresh).ConfigureAwait(false);
			}
			else if (TransactionScreenType.ToValue(key.ScreenType) == TransactionScreenType.MULTI)
			{
				return await _GetMultiTransactionSecurityManager(key, forceRefresh).ConfigureAwait(false);
			}
			return null;
		}

		async Task<ItemSecurityManager> _GetSingleTransactionSecurityManager(TransactionDataCacheKey key, bool forceRefresh)
		{
			var interpreter = new TransInputFormReturnInterpreter();
			ItemSecurityManager sman = null;

			//Fetch RAWDC to get item security config
			var rawKey = new RawStopItemDataCacheKey(key.ScreenId, key.ItemId, key.StopId);
			// Raw data is always requested with forceRefresh false, so a cached raw entry is
			// reused even when the caller asked for a refresh.
			var rawData = await _rdcs.GetValue(rawKey, false).ConfigureAwait(false);
			if (rawData == null)
			{
				throw new Exception("[ITEMSECURITY] Unable to find RAW data for Key:" + key.ScreenId + " Item:" + key.ItemId);
			}

			var securityConfig = interpreter.GetItemSecurityConfig(rawData);
			if (securityConfig == null)
			{
				throw new Exception("[ITEMSECURITY] No security config data found for Key:" + key.ScreenId + " Item:" + key.ItemId);
			}

			// The config is passed on only as an XElement; if it is some other type the cast
			// yields null.
			var dataTable = DataSetUtils.LoadDataTableFromXml(securityConfig as XElement);
			// When no table can be built, sman stays null and the caller gets null rather than an
			// exception.
			if (dataTable != null)
			{
				sman = new ItemSecurityManager();
				sman.Load(dataTable);
			}
			return sman;
		}

		async Task<ItemSecurityManager> _GetMultiTransactionSecurityManager(TransactionDataCacheKey key, bool forceRefresh)
		{
			var interpreter = new MultiInputFormReturnInterpreter();
			// One manager is shared across all configs, so each Load adds to what earlier configs
			// put in.
			var sman = new ItemSecurityManager();

			//Fetch RAWDC to get item security config
			var rawKey = new RawStopItemDataCacheKey(key.ScreenId, key.ItemId, key.StopId);
			var rawData = await _rdcs.GetValue(rawKey, false).ConfigureAwait(false);
			if (rawData == null)
			{
				throw new Exception("[ITEMSECURITY] Unable to find RAW data for Key:" + key.ScreenId + " Item:" + key.ItemId);
			}

			var securityConfigs = interpreter.GetItemSecurityConfigs(rawData);
			if (securityConfigs == null || securityConfigs.Count == 0)
			{
				throw new Exception("[ITEMSECURITY] No security config data found for Key:" + key.ScreenId + " Item:" + key.ItemId);
			}

			// For example, with two configs the manager ends up holding the rows of both tables,
			// loaded in the order the interpreter returned them.
			foreach (var sc in securityConfigs)
			{
				sman.Load(DataSetUtils.LoadDataTableFromResults(sc.Value));
			}
			return sman;
		}

		#region IDisposable Support
		public void Dispose()
		{
		}
		#endregion
	}

}
