/*
 * Reads an item's validation error data from its raw stop data and returns it as a DataTable, or
 * null when the raw data holds no validation data. The raw data comes through the injected
 * provider, keyed by screen, item and stop id.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
	public class ValidationErrorProvider : ICacheDataProviderSlim<TransactionDataCacheKey, DataTable>
    {
		private readonly ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>> _rdcs;

		public ValidationErrorProvider(
			ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>> rdcs)
		{
			_rdcs = rdcs;
		}

		public async Task<DataTable> GetValue(TransactionDataCacheKey key, bool forceRefresh = false)
        {
            DataTable dataTable = null;
			var rawKey = new RawStopItemDataCacheKey(key.ScreenId, key.ItemId, key.StopId);
			var rawData = await _rdcs.GetValue(rawKey, false).ConfigureAwait(false);

			var rInterpreter = new TransInputFormReturnInterpreter();
			// The selection returned here is not used; the validation data is read from the same
			// raw list just after it.
			rInterpreter.GetItemSelection(rawData);
			var validationErrors = rInterpreter.GetValidationData(rawData);
			if (validationErrors != null)
			{
				dataTable = DataSetUtils.LoadDataTableFromResults(validationErrors);
				// AcceptChanges marks the loaded rows Unchanged, so only later edits show up as
				// pending changes.
				dataTable.AcceptChanges();
			}
			return dataTable;
		}

		#region IDisposable Support
		public void Dispose()
		{
		}
		#endregion
	}

}
