/*
 * Builds a ValidationManager for an item from the validation config in its raw stop data. The raw
 * data comes from the injected raw-data provider, keyed by screen, item and stop id, and is always
 * fetched without a forced refresh. The config is read as XML into a DataSet and loaded into a
 * manager tied to the key's Host. No DataSet means a null result.
 */
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Validation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Xml.Linq;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.DataProviders
{
    public class ValidationDataProvider : ICacheDataProviderSlim<ValidationDataCacheKey, ValidationManager>
    {
		private readonly ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>> _rdcs;

		public ValidationDataProvider(
			ICacheDataProviderSlim<RawStopItemDataCacheKey, List<NameValuePair>> rdcs)
		{
			_rdcs = rdcs;
		}

		public async Task<ValidationManager> GetValue(ValidationDataCacheKey key, bool forceRefresh = false)
        {
            ValidationManager validationManager = null;
            try
            {
                var rawKey = new RawStopItemDataCacheKey(key.ScreenId, key.ItemId, key.StopId);
                var rawData = await _rdcs.GetValue(rawKey, false).ConfigureAwait(false);

                var interpreter = new BaseInputFormReturnInterpreter();
                // The config is passed on only as an XElement; any other type reaches
                // LoadDataSetFromXml as null.
                var dataSet = DataSetUtils.LoadDataSetFromXml(interpreter.GetValidationConfig(rawData) as XElement);
                if (dataSet != null)
                {
                    // A new manager is created on every call, so no validation state carries over
                    // between keys.
                    validationManager = new ValidationManager(key.Host);
                    validationManager.Load(dataSet);
                }
                else
                {
                    validationManager?.Clear();
                }
            }
            catch (Exception)
            {
                throw;	// don't swallow exceptions; we'll sort it out in the level up the call stack
            }
            return validationManager;
        }

		#region IDisposable Support
		/// <summary>
		/// The flag is only set, so calling Dispose more than once has no further effect.
		/// </summary>
		private bool disposedValue = false; // To detect redundant calls

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion
	}
}
