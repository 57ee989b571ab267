using System.Collections.Generic;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// The interface for raw data cache provider, which provide raw data as the source of
	/// meta data (item properties and links) across item and link cache provider
	/// </summary>
	public interface IRawDataCacheProvider
	{
		/// <summary>
		/// Raw data here feeds both item and link caches, so a single load covers both.
		/// </summary>
		List<NameValuePair> GetRawData(string existingVer);

		List<NameValuePair> GetRawInUseData(string existingVer);

		/// <summary>
		/// Takes the pairs returned by GetRawData.
		/// </summary>
		void LoadTypesFromRawData(List<NameValuePair> dataArr);
	}
}
