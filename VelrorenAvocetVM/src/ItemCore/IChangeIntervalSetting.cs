using System;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Resolves the date range covered by a change interval
	/// </summary>
	public interface IChangeIntervalSetting
	{
		/// <summary>
		/// Both out values are always assigned, as C# requires for out parameters, even when the
		/// interval cannot be resolved.
		/// </summary>
		void TrySetFromAndToDate(string appId, string changeInterval, DateTime asof, out DateTime fromDate, out DateTime toDate);
	}
}
