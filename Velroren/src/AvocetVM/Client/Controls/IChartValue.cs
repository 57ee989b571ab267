namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// A public interface used in chart value comparison.
	/// </summary>
	public interface IChartValue
	{
		/// <summary>
		/// Null when there is no value, so comparisons must handle a missing value.
		/// </summary>
		decimal? Value { get; }
	}
}
